/*
 * Checks the level scene built by Scenes.BuildLevel: the clock, winning and failing, scores and
 * saves, multiplayer results, navigation, gems, water and props. Open loads Level1 or
 * MultiplayerLevel1 and runs one more frame so the level's scripts get Awake and Start. Win then
 * sets TimeLeft and starts LevelManager.Finish directly, and Go starts a public parameterless
 * coroutine by name. BallState is attached to the ball to count the gameState messages it
 * receives.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class BallState : MonoBehaviour
{
	public int changes;
	/// <summary>
	/// Private is enough, as Engine.Call looks up non-public methods too.
	/// </summary>
	void gameState() { changes++; }
}

public class LevelTests : GameTest
{
	LevelManager lm;

	// Loads and starts the first level, multiplayer or not.
	GameManager Open(bool multi = false)
	{
		GameManager gm = Play(multi ? "MultiplayerLevel1" : "Level1");
		// Set between the load frame and the next one, which is still before any level script's
		// Awake or Start.
		gm.isMulti = multi;
		Engine.Frame();
		lm = Get<LevelManager>("LevelManager");
		return gm;
	}

	GameManager Win(int timeLeft, string mode = "", bool multi = false)
	{
		GameManager gm = Open(multi);
		lm.TimeLeft = timeLeft;
		lm.StartCoroutine(lm.Finish(mode));
		return gm;
	}

	/// <summary>
	/// GetMethod finds public methods only and the invoke passes no arguments, so the routine must
	/// be public and parameterless.
	/// </summary>
	void Go(string routine) { lm.StartCoroutine((IEnumerator)typeof(LevelManager).GetMethod(routine).Invoke(lm, null)); }

	[Fact]
	public void ClockCountsDownFromInspectorTimePlus25ThenFails()
	{
		Play("Level1");
		Get<LevelManager>("LevelManager").TimeLeft = 36;
		BallState ball = Obj("GolfBall").AddComponent<BallState>();
		Engine.Frame();
		Assert.Equal(-20, Obj("PowerBAR").transform.position.y);
		Assert.Equal(new Vector3(25, -3, -21).ToString(), Obj("Water(Clone)").transform.position.ToString());
		Assert.False(Obj("FailScreen").activeSelf);
		Assert.Equal("01:00", Get<TextMesh>("TimeText").text);
		Assert.Equal(1, Count("Analytics view Single1"));
		Engine.Run(59.9f);
		Assert.Equal("00:01", Get<TextMesh>("TimeText_shadow").text);
		Assert.Equal(0, ball.changes);
		Engine.Run(2);
		Assert.Equal("00:00", Get<TextMesh>("TimeText").text);
		Assert.True(Obj("FailScreen").activeSelf);
		Assert.False(Obj("InGameMenu").activeSelf);
		Assert.Equal(1, ball.changes);
	}

	[Fact]
	public void WinShowsFireworksResultsAndStarsAndSavesProgress()
	{
		GameManager gm = Win(28);
		// Collects Gem1 of the three gems, which the result text shows as 1 / 3.
		Scenes.Roll();
		Engine.Run(1);
		Assert.True(lm.winSound.isPlaying);
		Assert.Equal(2, Engine.objects.FindAll(o => o.name == "Firework(Clone)").Count);
		Assert.Equal(2, ES2.Load<int>("currentLevel"));
		Assert.False(Get<BoxCollider>("BtPlay").enabled);
		Engine.Run(5);
		Assert.Equal("28*10=280", lm.timeTXT.text);
		Assert.Equal("1 / 3*10=30", lm.gemsTXT.text);
		Assert.Equal("610", lm.scoreTXT.text);
		Assert.True(lm.stars3.activeSelf);
		Assert.Equal(3, ES2.Load<Vector2>("currentLevelStars1").y);
		Assert.Equal(3, gm.currentLevelStars);
		Assert.Equal(2, gm.levelReached);
		Assert.True(Get<BoxCollider>("BtPlay").enabled);
	}

	[Fact]
	public void FinishWithNoTimeLeftDoesNothing()
	{
		Win(0);
		Engine.Run(6);
		Assert.False(lm.winSound.isPlaying);
		Assert.False(lm.ResultScreen.activeSelf);
	}

	[Theory]
	[InlineData(2, 1)]
	[InlineData(1, 2)]
	public void EachStarOverItsThresholdAndOnlyProgressAndBetterStarsAreSaved(int level, int reached)
	{
		// 20 s left lies between timeFor2 15 and timeFor3 25 from BuildLevel, giving two stars.
		// That is fewer than the 3 already held, and the test expects no star key to be written.
		GameManager gm = Win(20);
		// The two rows put the level one past and one behind levelReached; in neither case is
		// progress saved.
		gm.currentLevel = level;
		gm.levelReached = reached;
		gm.currentLevelStars = 3;
		Engine.Run(6);
		Assert.Equal("380", lm.scoreTXT.text);
		Assert.True(lm.stars2.activeSelf);
		Assert.False(lm.stars3.activeSelf);
		Assert.False(ES2.Exists("currentLevel"));
		Assert.False(ES2.Exists("currentLevelStars" + level));
		Assert.Equal(reached, gm.levelReached);
	}

	[Theory]
	[InlineData("BallBase1", "ResultP1", "ResultP2", "ScoreP1")]
	[InlineData("BallBase2", "ResultP2", "ResultP1", "ScoreP2")]
	public void MultiplayerWinnerGetsThePoint(string mode, string winner, string loser, string score)
	{
		GameManager gm = Win(10, mode, true);
		Engine.Run(1);
		Assert.Equal(1, Count("Analytics view Mutli1"));
		lm.StartCoroutine(lm.Finish(mode));
		Engine.Run(1);
		Assert.True(Obj("ResultScreenMulti").activeSelf);
		Assert.Equal("YOU\nWIN", Get<TextMesh>(winner).text);
		Assert.Equal("  YOU\nLOOSE", Get<TextMesh>(loser).text);
		Assert.Equal("1", Get<TextMesh>(score).text);
		Assert.Equal(1, gm.scoreP1 + gm.scoreP2);
		Assert.False(lm.ResultScreen.activeSelf);
	}

	[Theory]
	[InlineData("nextLevel", false, "Loading")]
	[InlineData("nextLevelMulti", true, "MultiplayerLevel2")]
	[InlineData("Restart", true, "MultiplayerLevel1")]
	[InlineData("Home", true, "Home")]
	public void NavigationShowsAnAdThenLoadsTheScene(string routine, bool multi, string scene)
	{
		GameManager gm = Open(multi);
		Go(routine);
		Engine.Run(0.9f);
		Assert.Equal(1, Count("Interstitial ad shown"));
		Assert.Contains(lm.gameObject, Engine.objects);
		Engine.Run(0.2f);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.DoesNotContain(lm.gameObject, Engine.objects);
		Assert.Equal(multi && routine != "Home", gm.isMulti);
		if (routine == "nextLevel") Assert.Equal("Level2", gm.levelToLoad);
	}

	[Theory]
	[InlineData("nextLevel", "Home")]
	[InlineData("nextLevelMulti", "Home")]
	public void NavigationAfterTheLastLevelWrapsToTheFirst(string routine, string scene)
	{
		GameManager gm = Open();
		// 2 equals the totalLevel and totalMultiLevel set by StartGame, so both routines start
		// from their last level.
		gm.currentLevel = gm.lastMultiLevel = 2;
		Go(routine);
		Engine.Run(1.1f);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(1, routine == "nextLevel" ? gm.currentLevel : gm.lastMultiLevel);
	}

	[Fact]
	public void PlayerEnteringAGemCollectsIt()
	{
		Open();
		// Three Diamant objects were built, and GameTest zeroes GemsNumber before each test.
		Assert.Equal(3, LevelManager.GemsNumber);
		Scenes.Roll();
		Assert.True(Get<AudioSource>("Gem1").isPlaying);
		Assert.NotNull(Obj("Explosion(Clone)"));
		// Destroy takes effect at the end of a frame, so Gem1 stays listed until this Frame.
		Engine.Frame();
		Assert.Null(Obj("Gem1"));
		Assert.Equal(1, LevelManager.CollectedGems);
	}

	[Fact]
	public void PlayerEnteringTheWaterSplashesWhereItEntered()
	{
		Open();
		Scenes.Roll();
		// The ball was built at y 2, which is where it enters the water.
		Assert.Equal(2, Obj("Splash(Clone)").transform.position.y);
	}

	[Fact]
	public void OtherCollidersNeitherCollectNorSplash()
	{
		Open();
		Collider rock = new GameObject("Rock").AddComponent<BoxCollider>();
		Obj("Gem1").SendMessage("OnTriggerEnter", rock);
		Obj("WaterTrigger").SendMessage("OnTriggerEnter", rock);
		Engine.Frame();
		Assert.NotNull(Obj("Gem1"));
		Assert.Null(Obj("Splash(Clone)"));
		Assert.Equal(0, LevelManager.CollectedGems);
	}

	[Fact]
	public void PropsTurnBlinkAndSwing()
	{
		Play("Level1");
		Engine.Run(1);
		// Play's frame builds the level and Run(1) gives 50 frames, each running Update once: 50 ×
		// 0.02 s at speed 90 gives 90.
		Assert.Equal(90, Obj("Wheel").transform.eulerAngles.z, 2);
		Assert.Equal(-45, Obj("Tourniquet").transform.eulerAngles.x, 2);
		// Time.time already counts the frame after the last Update, so the expected offset uses
		// the time one deltaTime back, scaled by intensite 2.
		Assert.Equal(Mathf.Sin(Time.time - Time.deltaTime) * 2, Obj("Lava").transform.position.x, 4);
		Assert.True(Get<MeshRenderer>("Platform").enabled);
		Engine.Run(0.1f);
		Assert.False(Get<MeshRenderer>("Platform").enabled);
		Assert.False(Get<BoxCollider>("Platform").enabled);
		Engine.Run(5);
		Assert.True(Get<BoxCollider>("Platform").enabled);
	}

	[Fact]
	public void CameraClosesFollowSpeedOfTheGapToTheBall()
	{
		Open();
		Vector3 camera = Obj("Main Camera").transform.position;
		// One frame of following: a tenth of the gap from 0 to the ball's y 2 plus yOffset 5 gives
		// 0.7, and a tenth of zOffset -10 gives -1.
		Assert.Equal(0.7f, camera.y, 4);
		Assert.Equal(-1, camera.z, 4);
	}
}
