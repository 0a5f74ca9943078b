using UnityEngine;

public class AnalyticsUseExample : MonoBehaviour 
{
	/// <summary>
	/// Awake runs before any Start, so tracking begins first.
	/// </summary>
	void Awake() 
    {
		//Starting Analytics service
		AndroidGoogleAnalytics.instance.StartTracking();

		//Setting tacking id
		AndroidGoogleAnalytics.instance.SetTrackerID("UA-00000000-0");
	}
	void Start() 
    {
		
	}
}
