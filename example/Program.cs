// The host's part: builds the objects that each scene would hold, with the fields the Inspector would set,
// loads a scene and runs its frames. Usage: dotnet run --project example -- [scene] [seconds]
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Frame number at which Main calls Roll; -1 never matches because Engine.frame counts up from
	/// 0, so nothing rolls until BuildLevel sets it.
	/// </summary>
	public static int rollFrame = -1;

	/// <summary>
	/// The GameObject constructor registers the object with Engine and gives it a Transform first,
	/// so the position can be set right away.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	static T Make<T>(string name) where T : Component, new() { return Make(name).AddComponent<T>(); }

	// The kept GameManager object that the game's first scene holds; it runs a moment before any scene loads.
	public static GameManager StartGame()
	{
		GameObject o = Make("GameManager");
		// GameManager, AdCtlr and AdManager share one object, so the DontDestroyOnLoad that
		// GameManager.Awake applies keeps all three across scene loads.
		GameManager gm = o.AddComponent<GameManager>();
		gm.totalLevel = 2;
		gm.totalMultiLevel = 2;
		gm.AdCtlr = o.AddComponent<AdCtlr>();
		gm.AdCtlr.InterstitialUnityId = "interstitial-1";
		AdManager promo = o.AddComponent<AdManager>();
		promo.promoPicUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "Resources", "DefaultMoreGameTexture.png")).AbsoluteUri;
		promo.marketUrl = "market://details?id=ball.game";
		// Engine calls Build with the scene name each time a load takes effect, after the objects
		// not kept have been removed.
		Engine.Build = Build;
		// 0.1 s is 5 frames of 0.02 s. That gives the three components their Awake and Start,
		// which read the saves and fetch the promo picture, before Main or a test loads a scene.
		Engine.Run(0.1f);
		return gm;
	}

	public static void Build(string scene)
	{
		// Names are tested in order. Any name containing Level, such as Level2 or
		// MultiplayerLevel1, gets the same level, and a name matching no branch builds nothing.
		if (scene == "Splash")
		{
			FadeLoog logo = Make("Logo").AddComponent<FadeLoog>();
			logo.gameObject.AddComponent<MeshRenderer>();
			logo.djingle = new AudioClip { name = "Jingle" };
		}
		else if (scene == "Home")
		{
			AnimateHome home = Make<AnimateHome>("Home");
			home.elements = new Transform[] { Make("Title", 0, 10).transform, Make("BtPlay", 0, 0).transform, Make("BtMulti", 0, -5).transform };
			home.animflare = Make("Flare");
			home.animflare.SetActive(false);
			// The stub camera starts a click's ray at its own position plus the screen point and
			// sends it along +z. A click at (21, 1) starts at (21, 1, -10) and meets BtPromo's
			// box, which spans x 18 to 22 and y -2 to 2 at scale 4.
			Make<Camera>("UiCamera").transform.position = new Vector3(0, 0, -10);
			BtPromo promo = Make<BtPromo>("BtPromo");
			promo.transform.position = new Vector3(20, 0, 0);
			promo.transform.localScale = new Vector3(4, 4, 1);
			promo.mRend = promo.gameObject.AddComponent<MeshRenderer>();
			promo.gameObject.AddComponent<BoxCollider>();
			Make<AnalyticsUseExample>("Analytics");
			JSUseExample play = Make<JSUseExample>("PlayServices");
			// PlayServiceReceiver sends its PlayerConnectd reply to its own GameObject, so only
			// components on this object can receive it.
			play.gameObject.AddComponent<PlayServiceReceiver>();
		}
		else if (scene == "Loading")
			Make<Load>("Loading").lvlText = Make<TextMesh>("LoadingText");
		else if (scene.Contains("Level"))
			BuildLevel();
	}

	static void BuildLevel()
	{
		LevelManager lm = Make<LevelManager>("LevelManager");
		lm.TimeLeft = 5;
		lm.timeFor1 = 5;
		lm.timeFor2 = 15;
		lm.timeFor3 = 25;
		lm.stars1 = Make("Star1");
		lm.stars2 = Make("Star2");
		lm.stars3 = Make("Star3");
		lm.fireWorks = new Transform[] { Make("Firework", 0, -100).transform, Make("Firework", 0, -100).transform };
		lm.arrow = Make("Arrow", 0, 8).transform;
		lm.gamesInfo = Make("GamesInfo");
		lm.ResultScreen = Make("ResultScreen");
		lm.gemsTXT = Make<TextMesh>("GemsText");
		lm.timeTXT = Make<TextMesh>("TimeScoreText");
		lm.scoreTXT = Make<TextMesh>("ScoreText");
		lm.winSound = Make<AudioSource>("WinSound");
		lm.dingSound = Make<AudioSource>("DingSound");
		// Plain named objects. The tests and Main look several of them up by name, such as
		// FailScreen, InGameMenu and TimeText.
		foreach (string name in new[] { "PowerBAR", "FailScreen", "InGameMenu", "ResultScreenMulti" }) Make(name);
		foreach (string name in new[] { "TimeText", "TimeText_shadow", "ResultP1", "ResultP2", "ScoreP1", "ScoreP2" }) Make<TextMesh>(name);
		foreach (string name in new[] { "BtHome", "BtRest", "BtPlay" }) Make<BoxCollider>(name);
		GameObject ball = Make("GolfBall", 0, 2);
		ball.tag = "Player";
		// Roll fetches this collider by type to pass to the triggers; without it Roll would send
		// null.
		ball.AddComponent<BoxCollider>();
		for (int i = 1; i <= 3; i++)
		{
			Diamant gem = Make<Diamant>("Gem" + i);
			gem.snd = gem.gameObject.AddComponent<AudioSource>();
			gem.Explosion = Make("Explosion", 0, -100);
		}
		Make<Splash>("WaterTrigger");
		Make<RotateWheel>("Wheel").speed = 90;
		Make<RotateTourniquet>("Tourniquet").speed = 45;
		DisparaitTempo platform = Make<DisparaitTempo>("Platform");
		platform.gameObject.AddComponent<MeshRenderer>();
		platform.gameObject.AddComponent<BoxCollider>();
		Make<AnimateTexture>("Lava").intensite = 2;
		FollowBall follow = Make<FollowBall>("Main Camera");
		follow.gameObject.AddComponent<Camera>();
		follow.bollBase = ball.transform;
		follow.yOffset = 5;
		follow.zOffset = -10;
		follow.followSpeed = 0.1f;
		// Build runs inside Engine.Frame before frame is incremented, so with 0.02 s frames Roll
		// fires about 50 frames, one second, after the level is built.
		rollFrame = Engine.frame + 50;
	}

	// The host's physics, a second into a level: the ball enters one gem and the water.
	public static void Roll()
	{
		// SendMessage calls each component's one-parameter OnTriggerEnter with this collider.
		// GolfBall, Gem1 and WaterTrigger must be active in the loaded scene.
		Collider ball = (Collider)GameObject.Find("GolfBall").GetComponent(typeof(Collider));
		GameObject.Find("Gem1").SendMessage("OnTriggerEnter", ball);
		GameObject.Find("WaterTrigger").SendMessage("OnTriggerEnter", ball);
	}

	public static void Main(string[] args)
	{
		StartGame();
		Application.LoadLevel(args.Length > 0 ? args[0] : "Loading");
		// The frame count is the seconds over Time.deltaTime, truncated: the default 35 s gives
		// 1750 frames.
		for (int n = (int)((args.Length > 1 ? float.Parse(args[1]) : 35) / Time.deltaTime); n > 0; n--)
		{
			Engine.Frame();
			if (Engine.frame == rollFrame) Roll();
		}
		GameObject timer = GameObject.Find("TimeText");
		if (timer != null) Console.WriteLine("Timer: " + ((TextMesh)timer.GetComponent(typeof(TextMesh))).text + ", gems: " + LevelManager.CollectedGems + "/" + LevelManager.GemsNumber);
		// Matches FailScreen, ResultScreen and InGameMenu; ResultScreenMulti does not end in
		// Screen and is not printed.
		foreach (GameObject o in Engine.objects)
			if (o.name.EndsWith("Screen") || o.name == "InGameMenu") Console.WriteLine(o.name + (o.activeSelf ? " open" : " closed"));
	}
}
