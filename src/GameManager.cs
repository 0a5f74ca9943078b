using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public int totalLevel;
	public int totalMultiLevel;
	public AdCtlr AdCtlr;

	public int currentLevel = 1;
	public int levelReached = 1;
	public int currentLevelStars;
	public string levelToLoad = "Level1";
	public bool isMulti;
	public int lastMultiLevel = 1;
	public int scoreP1;
	public int scoreP2;

	void Awake ()
	{
		// Kept across scene loads, so the progress and scores outlive each level.
		instance = this;
		DontDestroyOnLoad(gameObject);
		if(ES2.Exists("currentLevel")) levelReached = ES2.Load<int>("currentLevel");
	}

	public void LoadCurrentLevelStarsSave()
	{
		string key = "currentLevelStars" + currentLevel;
		currentLevelStars = ES2.Exists(key) ? (int)ES2.Load<Vector2>(key).y : 0;
	}

	public static void AdCache()
	{
		instance.AdCtlr.preloadBanner();
	}

	// "ok" shows the interstitial that AdCache loaded, "agr" starts a new one at once.
	public static IEnumerator ShowAd(string mode)
	{
		if(mode == "ok") instance.AdCtlr.Banner();
		else if(mode == "agr") instance.AdCtlr.ShowBanner();
		yield break;
	}

	public static void LogPage(string page)
	{
		AndroidGoogleAnalytics.instance.SendView(page);
	}
}
