/*
 * Drives one level round: a one-second clock counts down, and the round ends either through Finish
 * (win) or through NoMoreTime (time ran out). The shared finished flag lets only one of these end
 * the round. A single-player win runs showResults, which reveals time, gem and star scores in
 * timed steps and keeps the best star count. A multiplayer win credits the winning side. The other
 * coroutines show an ad, wait one second and then load the next, the same or the Home scene; their
 * 50-unit slide-in and scale-from-zero tweens use HOTween.
 */
using System;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

[Serializable]
public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Start adds 25 to this, so the default of 30 becomes 55, and Clock's immediate first tick
	/// shows 00:54. A star is earned when the remaining time is strictly greater than the matching
	/// timeFor value.
	/// </summary>
	public int TimeLeft = 30;
	public int timeFor3 = 0;
	public int timeFor2 = 0;
	public int timeFor1 = 0;

	public GameObject stars1;
	public GameObject stars2;
	public GameObject stars3;

	public GameObject pb;
	public GameObject waterPREF;
	public Transform[] fireWorks;
	public Transform arrow;
	/// <summary>
	/// Set by Finish and checked by NoMoreTime, so a round that has been won cannot also show the
	/// fail screen.
	/// </summary>
	bool finished;

	public GameObject gamesInfo;

	public GameObject ResultScreen;

	public TextMesh gemsTXT;
	public TextMesh timeTXT;
	public TextMesh scoreTXT;
	public AudioSource winSound;
	public AudioSource dingSound;
	public GameObject TimerScreen;

	public GameObject Water;


	private TextMesh TimerTxt;
	private TextMesh TimerTxtSh;
	private bool isLevelFinished;
	private GameObject FailScreen;
	private GameObject InGameMenu;

    /// <summary>
    /// Static, so these counts are shared by every instance and last across scene loads.
    /// </summary>
    [NonSerialized]
    public static int CollectedGems;

    [NonSerialized]
	public static int GemsNumber;

	public bool showWin;

	private GameObject ResultP1;
	private GameObject ResultP2;

	private GameObject ResultScreenMulti;
	private GameObject ScoreP1;
	private GameObject ScoreP2;

    public IEnumerator Finish(string mode)
    {
        // A win only counts with at least one second left, so a goal on the same tick the clock
        // hits zero is ignored.
        if (!finished && TimeLeft >= 1)
        {
            finished = true;
            CancelInvoke("Clock");
            gamesInfo.gameObject.SetActive(false);
            InGameMenu.SetActive(false);
            winSound.Play();
            for (var i = 0; i < fireWorks.Length; i++)
            {
                var fireWorkPos = arrow.position;
                // The int overload of Random.Range excludes its upper bound, so each firework
                // starts 0, 1 or 2 units below the arrow, and the next one follows 0.25 s later.
                fireWorkPos.y = fireWorkPos.y - UnityEngine.Random.Range(0, 3);
                yield return new WaitForSeconds(0.25f);
                Instantiate(fireWorks[i], fireWorkPos, Quaternion.identity);
            }

            if (!GameManager.instance.isMulti)
            {
                // Progress is saved only when the next level exists and has not been reached
                // before; replaying an earlier level does not touch the saved progress.
                if (GameManager.instance.currentLevel + 1 <= GameManager.instance.totalLevel && GameManager.instance.currentLevel + 1 > GameManager.instance.levelReached)
                {
                    ES2.Save(GameManager.instance.currentLevel + 1, "currentLevel");
                    GameManager.instance.levelReached = GameManager.instance.levelReached + 1;
                }
                StartCoroutine(showResults());
            }
            else
            {
                // The base name tells which player won. Any other mode shows the result screen
                // without changing either score.
                if (mode == "BallBase1")
                {
                    ((TextMesh)ResultP1.GetComponent(typeof(TextMesh))).text = "YOU\nWIN";
                    ((TextMesh)ResultP2.GetComponent(typeof(TextMesh))).text = "  YOU\nLOOSE";
                    GameManager.instance.scoreP1++;
                    ((TextMesh)ScoreP1.GetComponent(typeof(TextMesh))).text = "" + GameManager.instance.scoreP1;
                }
                else if (mode == "BallBase2")
                {
                    ((TextMesh)ResultP2.GetComponent(typeof(TextMesh))).text = "YOU\nWIN";
                    ((TextMesh)ResultP1.GetComponent(typeof(TextMesh))).text = "  YOU\nLOOSE";
                    GameManager.instance.scoreP2++;
                    ((TextMesh)ScoreP2.GetComponent(typeof(TextMesh))).text = "" + GameManager.instance.scoreP2;
                }
                ResultScreenMulti.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Both texts and stars are hidden first and then revealed one step at a time. The three
    /// buttons' colliders stay off until the star count has been saved, so they cannot be clicked
    /// during the reveal.
    /// </summary>
    public IEnumerator showResults()
	{
        ResultScreen.gameObject.SetActive(true);
		tweenToDefaultPos(ResultScreen.transform,ResultScreen.transform.localPosition);
		gamesInfo.gameObject.SetActive(false);

		// GameObject.Find only returns active objects, so this must come after ResultScreen has
		// been activated above.
		GameObject btHome = GameObject.Find("BtHome");
		GameObject btRest = GameObject.Find("BtRest");
		GameObject btPlay = GameObject.Find("BtPlay");


		((BoxCollider)btRest.GetComponent(typeof(BoxCollider))).enabled = false;
		((BoxCollider)btHome.GetComponent(typeof(BoxCollider))).enabled = false;
		((BoxCollider)btPlay.GetComponent(typeof(BoxCollider))).enabled = false;

		// Ten points for each second left and for each entry counted in GemsNumber; for example,
		// 20 s and 5 gems give 200 + 50 = 250.
		int TimeScore = TimeLeft * 10;
		int gemScore = GemsNumber * 10;
		int nbStars = 0;

		stars1.gameObject.SetActive(false);
		stars2.gameObject.SetActive(false);
		stars3.gameObject.SetActive(false);

		
		timeTXT.gameObject.SetActive(false);
		gemsTXT.gameObject.SetActive(false);
		scoreTXT.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(2f);
		

		yield return new WaitForSeconds(0.75f);
		
		dingSound.Play();
		timeTXT.gameObject.SetActive(true);
        timeTXT.text = TimeLeft + "*10=" + TimeScore;
		yield return new WaitForSeconds(0.5f);
		
		
		dingSound.Play();
		gemsTXT.gameObject.SetActive(true);
		gemsTXT.text = CollectedGems + " / " + GemsNumber + "*10=" + gemScore;
		yield return new WaitForSeconds(0.25f);
		
		
		dingSound.Play();
		scoreTXT.gameObject.SetActive(true);
		int totalScore = TimeScore + gemScore;
		scoreTXT.text = "" + totalScore;
		// With TimeLeft 20 and thresholds of 5, 15 and 25, stars 1 and 2 are awarded, and the
		// total becomes 250 + 50 + 100 = 400 with two stars.
		if (TimeLeft > timeFor1) {
			totalScore += 50;
			ScaleUp(stars1.transform,stars1.transform.localScale);
			dingSound.Play();
			scoreTXT.text = "" + totalScore;
			nbStars += 1;
		}
		yield return new WaitForSeconds(0.25f);
		if (TimeLeft > timeFor2) {
			totalScore += 100;
			ScaleUp(stars2.transform,stars2.transform.localScale);
			dingSound.Play();
			scoreTXT.text = "" + totalScore;
			nbStars += 1;
		}
		yield return new WaitForSeconds(0.25f);
		if (TimeLeft > timeFor3) {
			totalScore += 150;
			ScaleUp(stars3.transform,stars3.transform.localScale);
			dingSound.Play();
			scoreTXT.text = "" + totalScore;
			nbStars += 1;
		}
		yield return new WaitForSeconds(0.25f);



		// The star count is saved, keyed by level number, only when it beats the stored count, so
		// a weaker replay never lowers it.
		if(GameManager.instance.currentLevelStars < nbStars){
			
			ES2.Save(new Vector2(GameManager.instance.currentLevel,nbStars),"currentLevelStars"+GameManager.instance.currentLevel);
			
			GameManager.instance.currentLevelStars = nbStars;
		}
		
		
		((BoxCollider)btRest.GetComponent(typeof(BoxCollider))).enabled = true;
		((BoxCollider)btHome.GetComponent(typeof(BoxCollider))).enabled = true;
		((BoxCollider)btPlay.GetComponent(typeof(BoxCollider))).enabled = true;
	}


	public IEnumerator nextLevel()
	{	
		StartCoroutine(GameManager.ShowAd("ok"));
		
		yield return new WaitForSeconds(1);
		
		// After the last level, the current level goes back to 1 and the Home scene loads,
		// skipping the Loading scene.
		if(GameManager.instance.currentLevel < GameManager.instance.totalLevel){
			GameManager.instance.currentLevel = GameManager.instance.currentLevel+1;
		}else{
            GameManager.instance.currentLevel = 1;
            Application.LoadLevel("Home");
            yield break;
        }
		
		GameManager.instance.levelToLoad = "Level" + GameManager.instance.currentLevel;
		GameManager.instance.LoadCurrentLevelStarsSave();
		Application.LoadLevel("Loading");
		
	}

	/// <summary>
	/// This works like nextLevel but uses the multiplayer counter and loads the level scene
	/// directly, without the Loading scene.
	/// </summary>
	public IEnumerator nextLevelMulti()
	{
		

		StartCoroutine(GameManager.ShowAd("ok"));
		
		yield return new WaitForSeconds(1);
		
		if(GameManager.instance.lastMultiLevel < GameManager.instance.totalMultiLevel){
			GameManager.instance.lastMultiLevel = GameManager.instance.lastMultiLevel+1;
		}else{
			GameManager.instance.lastMultiLevel = 1;
			
			Application.LoadLevel("Home");
			yield break;
		}
		
		GameManager.instance.levelToLoad = "MultiplayerLevel" + GameManager.instance.lastMultiLevel;

		Application.LoadLevel(GameManager.instance.levelToLoad);
		
		
	}

	/// <summary>
	/// The named objects must be active when this runs, because GameObject.Find cannot see inactive
	/// ones. Each screen is looked up first and hidden afterwards.
	/// </summary>
	void Start ()
	{
        Instantiate((GameObject)Resources.Load("Water", typeof(GameObject)), new Vector3(25, -3, -21), Quaternion.identity);
		pb = GameObject.Find ("PowerBAR");
		// This moves the power bar out of view at y = -20.
		pb.transform.position = new Vector3 (pb.transform.position.x, -20, pb.transform.position.z);
		
		
		ResultScreen.gameObject.SetActive(false);
		

		TimerTxt = GameObject.Find("TimeText").GetComponent(typeof(TextMesh)) as TextMesh;
		TimerTxtSh = GameObject.Find("TimeText_shadow").GetComponent(typeof(TextMesh)) as TextMesh;
		FailScreen = GameObject.Find("FailScreen");
		FailScreen.gameObject.SetActive(false);
		InGameMenu = GameObject.Find("InGameMenu");


		// Calls Clock at once and then every second.
		InvokeRepeating("Clock" , 0 , 1);

        GameManager.AdCache();
        if (GameManager.instance.isMulti)
        {
            ResultScreenMulti = GameObject.Find("ResultScreenMulti");
            ResultP1 = GameObject.Find("ResultP1");
            ResultP2 = GameObject.Find("ResultP2");
            ScoreP1 = GameObject.Find("ScoreP1");
            ScoreP2 = GameObject.Find("ScoreP2");
            ((TextMesh)ScoreP1.GetComponent(typeof(TextMesh))).text = "" + GameManager.instance.scoreP1;
            ((TextMesh)ScoreP2.GetComponent(typeof(TextMesh))).text = "" + GameManager.instance.scoreP2;
            ResultScreenMulti.SetActive(false);
            GameManager.LogPage("Mutli" + GameManager.instance.currentLevel);
        }
        else
        {
            GameManager.LogPage("Single" + GameManager.instance.currentLevel);
        }
        // This runs after the first Clock call has already happened, so the shown time and
        // TimeLeft differ until the next tick.
        TimeLeft = TimeLeft + 25;
	}

	public IEnumerator NoMoreTime()
    {
        if (finished)
            yield break;
        // The ball object must exist and be named GolfBall; SendMessage asks it to run its
        // gameState method.
        GameObject.Find("GolfBall").SendMessage("gameState");
        InGameMenu.SetActive(false);
        gamesInfo.SetActive(false);
		FailScreen.gameObject.SetActive(true);
		tweenToDefaultPos(FailScreen.transform,FailScreen.transform.localPosition);
		yield return new WaitForSeconds(2f);
     }

    /// <summary>
    /// Runs once a second; the timer text and its shadow copy always show the same string.
    /// </summary>
    public void Clock()
    {
        TimeLeft--;
        string TMtext = formatTime(TimeLeft);
        TimerTxt.text = TMtext;
        TimerTxtSh.text = TMtext;

        // The repeating call is cancelled here, so time-out is triggered only once.
        if (TimeLeft <= 0 && !isLevelFinished)
        {
            StartCoroutine(NoMoreTime());
            CancelInvoke("Clock");
        }
    }

    public IEnumerator Restart()
	{
		StartCoroutine(GameManager.ShowAd("agr"));
		
		yield return new WaitForSeconds(1);
		
		Application.LoadLevel(Application.loadedLevel);
		
	}

	public IEnumerator Home()
	{
		StartCoroutine(GameManager.ShowAd("agr"));
		
		yield return new WaitForSeconds(1);
        GameManager.instance.isMulti = false;
        Application.LoadLevel ("Home");
	}

	/// <summary>
	/// Moves the object up 50 local units and tweens it back to dest after a one-second delay.
	/// Callers pass the current local position, so the panel slides down into its placed spot.
	/// </summary>
	public void tweenToDefaultPos(Transform ob, Vector3 dest)
	{
		Vector3 startPos = ob.transform.localPosition;
		startPos.y = startPos.y + 50;
		ob.transform.localPosition = startPos;
		ob.gameObject.SetActive(true);
		TweenParms parms = new TweenParms().Prop("localPosition", dest).Ease(EaseType.EaseOutQuart).Delay(1);
		HOTween.To(ob.transform, 1.5f, parms);
	}

	/// <summary>
	/// Sets the scale to zero and springs it back to dest with an elastic ease. Callers pass the
	/// current scale, so the star pops in at its editor size.
	/// </summary>
	public void ScaleUp(Transform ob, Vector3 dest)
	{
		Vector3 startScale = ob.transform.localScale;
		startScale.x = 0;
		startScale.y = 0;
		startScale.z = 0;
		ob.transform.localScale = startScale;
		ob.gameObject.SetActive(true);
		TweenParms parms = new TweenParms().Prop("localScale", dest).Ease(EaseType.EaseOutElastic).Delay(0.1f);
		HOTween.To(ob.transform, 0.75f, parms);
	}

	/// <summary>
	/// Splits whole seconds into zero-padded minutes and seconds, so 75 becomes "01:15".
	/// </summary>
	string formatTime(int tm)
	{
		minutes = tm/60;
		seconds = tm%60;
		
		theTime = string.Format("{0:00}:{1:00}",minutes,seconds);
		return theTime;
	}
	private int minutes   = 0;
	private int seconds   = 0;
	private string theTime;
}
