/*
 * Runs the scenes on the stub engine under xUnit and checks them through object state, saves and
 * printed lines. Each test class derives from GameTest, whose constructor clears the engine's
 * static lists, points saves at a new temporary folder, zeroes the gem counters and captures
 * console output for Count. Play starts the game and loads a scene in one frame. The tests then
 * advance time with Engine.Frame, Run and Click at 0.02 s a frame. Parallel runs are off because
 * all of this state is static.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected StringWriter log = new StringWriter();

	protected GameTest()
	{
		Engine.Reset();
		// A new folder per test, so saves written by one test never appear in another and Exists
		// starts false.
		ES2.folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		LevelManager.CollectedGems = LevelManager.GemsNumber = 0;
		Console.SetOut(log);
	}

	// Starts the game and loads the scene: its objects are built, not yet started.
	protected static GameManager Play(string scene)
	{
		GameManager gm = Scenes.StartGame();
		Application.LoadLevel(scene);
		Engine.Frame();
		return gm;
	}

	/// <summary>
	/// Searches every registered object, inactive ones included, unlike GameObject.Find.
	/// </summary>
	protected static GameObject Obj(string name) { return Engine.objects.Find(o => o.name == name); }
	protected static T Get<T>(string name) where T : Component { return (T)Obj(name).GetComponent(typeof(T)); }
	/// <summary>
	/// Counts occurrences in the captured output: splitting "a b a" on "a" gives three parts, so 2.
	/// </summary>
	protected int Count(string text) { return log.ToString().Split(text).Length - 1; }
}

public class HomeTests : GameTest
{
	[Fact]
	public void SplashFadesTheLogoInWithTheJingleThenLoadsHome()
	{
		Play("Splash");
		Engine.Run(2.9f);
		Assert.Equal(0, Get<MeshRenderer>("Logo").material.color.a);
		Assert.Equal(0, Count("Play Jingle"));
		Engine.Run(0.2f);
		Assert.Equal(1, Count("Play Jingle"));
		Assert.True(Get<MeshRenderer>("Logo").material.color.a > 0);
		Engine.Run(4);
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void HomeElementsDropAndRiseBackInTurnThenTheFlareShows()
	{
		Play("Home");
		Engine.Frame();
		Transform title = Obj("Title").transform, play = Obj("BtPlay").transform, multi = Obj("BtMulti").transform;
		Assert.Equal(-35, title.position.y);
		Engine.Run(3.85f);
		Assert.Equal(10, title.position.y);
		Assert.True(play.position.y < 0);
		Assert.False(Obj("Flare").activeSelf);
		Engine.Run(0.2f);
		Assert.True(Obj("Flare").activeSelf);
		Assert.Equal(0, play.position.y);
		Assert.Equal(-5, multi.position.y);
	}

	[Fact]
	public void PromoShowsTheDownloadedPictureAndAClickOnItOpensTheStore()
	{
		Play("Home");
		Engine.Frame();
		BtPromo promo = Get<BtPromo>("BtPromo");
		Assert.Same(AdManager.loadedtexture.texture, promo.mRend.material.mainTexture);
		// A miss: from the UI camera the ray at x 40 passes outside BtPromo's box, which spans x
		// 18 to 22.
		Engine.Click(new Vector3(40, 0, 0));
		Assert.Equal(0, Count("OpenURL"));
		Engine.Click(new Vector3(21, 1, 0));
		Assert.Equal(1, Count("OpenURL market://details?id=ball.game"));
		Assert.Equal(3.992f, promo.transform.localScale.x, 4);
		Engine.Run(0.5f);
		Assert.Equal(4, promo.transform.localScale.x, 4);
	}

	[Fact]
	public void PromoOfflineShowsTheDefaultPicture()
	{
		Scenes.StartGame();
		// A second AdManager on an unreadable file. Its Start runs in the next frames and
		// overwrites the static hasNetwork and loadedtexture left by the first one.
		new GameObject("Offline").AddComponent<AdManager>().promoPicUrl = "file:///missing/promo.png";
		Engine.Run(0.1f);
		Application.LoadLevel("Home");
		Engine.Run(0.1f);
		Assert.False(AdManager.hasNetwork);
		Assert.Equal("DefaultMoreGameTexture", Get<BtPromo>("BtPromo").mRend.material.mainTexture.name);
	}

	[Fact]
	public void LoadingShowsTheLevelThenLoadsItAfterTwoSeconds()
	{
		Play("Loading");
		Engine.Frame();
		// Level 1 of the totalLevel 2 that StartGame sets.
		Assert.Equal("Loading\nLevel:1/2", Get<TextMesh>("LoadingText").text);
		Engine.Run(1.9f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void AnalyticsTrackingStartsAtHomeAndLevelPagesAreSent()
	{
		Play("Home");
		Engine.Frame();
		Assert.Equal(1, Count("Analytics tracking started"));
		Application.LoadLevel("Level1");
		Engine.Run(0.1f);
		Assert.Equal(1, Count("Analytics view Single1 (UA-00000000-0)"));
	}

	[Fact]
	public void PlayButtonConnectsToGooglePlayAndTheEventLogs()
	{
		Play("Home");
		Engine.Frame();
		Engine.Click(new Vector3(50, 100, 0));
		Assert.Equal(1, Count("Player Connected Event received"));
	}

	[Fact]
	public void AdsInitOncePreloadThenShowOrStart()
	{
		GameManager gm = Scenes.StartGame();
		gm.AdCtlr.preloadBanner();
		// The stub controller prints a shown ad only while a load is pending and clears that flag
		// when showing, so the second Banner prints nothing.
		gm.AdCtlr.Banner();
		gm.AdCtlr.Banner();
		Assert.Equal(1, Count("Interstitial ad shown: interstitial-1"));
		gm.AdCtlr.ShowBanner();
		Assert.Equal(2, Count("Interstitial ad shown"));
		new GameObject("Ads").AddComponent<AdCtlr>().InterstitialUnityId = "interstitial-2";
		Engine.Frame();
		Assert.Equal(1, Count("AdMob init"));
		Assert.Equal("interstitial-2", AndroidAdMobController.instance.InterstisialUnitId);
	}

	[Fact]
	public void ProgressAndStarsComeBackFromTheSaves()
	{
		ES2.Save(2, "currentLevel");
		// Saved before StartGame, as GameManager.Awake reads currentLevel in its first frame. The
		// star count is the y of the stored Vector2.
		ES2.Save(new Vector2(1, 3), "currentLevelStars1");
		GameManager gm = Scenes.StartGame();
		Assert.Equal(2, gm.levelReached);
		gm.LoadCurrentLevelStarsSave();
		Assert.Equal(3, gm.currentLevelStars);
		gm.currentLevel = 2;
		gm.LoadCurrentLevelStarsSave();
		Assert.Equal(0, gm.currentLevelStars);
	}

	[Fact]
	public void HeldMouseDestroysTheObject()
	{
		GameObject target = new GameObject("Target");
		target.AddComponent<ClickToDestroy>();
		Engine.Run(0.1f);
		Assert.Contains(target, Engine.objects);
		Engine.Click(new Vector3(500, 500, 0));
		Assert.DoesNotContain(target, Engine.objects);
	}
}
