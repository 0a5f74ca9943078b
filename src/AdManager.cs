using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AdManager : MonoBehaviour
{
	public string promoPicUrl;
	public string marketUrl;

	public static string AutoPromoMarketUrl;
	public static WWW loadedtexture;
	public static bool hasNetwork;

	// Fetches the cross-promotion picture that BtPromo shows; without it BtPromo keeps its default one.
	IEnumerator Start ()
	{
		AutoPromoMarketUrl = marketUrl;
		WWW www = new WWW(promoPicUrl);
		yield return www;
		loadedtexture = www;
		hasNetwork = www.error == null;
	}
}
