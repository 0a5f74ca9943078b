// Stand-ins of the Android ad and analytics plug-in: no ad or analytics service is reached, each call is printed.
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null || !_instance.gameObject.inScene)
			{
				GameObject holder = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(holder);
				_instance = holder.AddComponent<T>();
			}
			return _instance;
		}
	}
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public bool IsInited;
	public string InterstisialUnitId;
	bool loaded;

	public void Init(string unitId) { IsInited = true; InterstisialUnitId = unitId; Debug.Log("AdMob init " + unitId); }
	public void SetInterstisialsUnitID(string unitId) { InterstisialUnitId = unitId; Debug.Log("AdMob unit " + unitId); }
	public void LoadInterstitialAd() { loaded = true; }

	public void ShowInterstitialAd()
	{
		if (!loaded) return;
		loaded = false;
		Debug.Log("Interstitial ad shown: " + InterstisialUnitId);
	}

	public void StartInterstitialAd() { LoadInterstitialAd(); ShowInterstitialAd(); }
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	string trackerId;

	public void StartTracking() { Debug.Log("Analytics tracking started"); }
	public void SetTrackerID(string id) { trackerId = id; }
	public void SendView(string page) { Debug.Log("Analytics view " + page + " (" + trackerId + ")"); }
}
