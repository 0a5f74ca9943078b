/*
 * Persists across scene loads and forwards interstitial setup, loading and display to the AdMob
 * controller singleton.
 */
using UnityEngine;

public class AdCtlr : MonoBehaviour {

    public string InterstitialUnityId ;

    // Use this for initialization
    void Awake () {
        DontDestroyOnLoad(gameObject);
        // If the controller is already initialized, its interstitial unit id is replaced only when
        // it differs from this one; otherwise Init receives it.
        if(SA_Singleton<AndroidAdMobController>.instance.IsInited){
            if(!SA_Singleton<AndroidAdMobController>.instance.InterstisialUnitId.Equals(InterstitialUnityId)){
                SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(InterstitialUnityId);
            }
        }
        else{
            SA_Singleton<AndroidAdMobController>.instance.Init(InterstitialUnityId);
        }
        
    }

    void Start () {
        
    }

    public string sceneBannerId {
        get {
            // Joins the scene name and the object name with an underscore, so scene "Menu" and
            // object "Ads" give "Menu_Ads".
            return Application.loadedLevelName  + "_" + gameObject.name;
        }
    }

    public void preloadBanner(){
        // Asks the controller to load an interstitial, while Banner and ShowBanner call its show
        // and start methods instead.
        SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
        Debug.Log("PreloadBanner\nPreloadBanner\nPreloadBanner\nPreloadBanner\nPreloadBanner\n");
    }
    public void Banner(){
        SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
        Debug.Log("Banner\nBanner\nBanner\nBanner\nBanner\n");
    }

    public void ShowBanner(){
    Debug.Log("ShowBanner\nShowBanner\nShowBanner\nShowBanner\nShowBanner");
    SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
    }
}
