// Stand-in of the Google Play plug-in's Unity-side receiver: answers a connect as the Java side would.
using UnityEngine;

public class PlayServiceReceiver : MonoBehaviour
{
	void ConnectToPlaySertivce()
	{
		Debug.Log("Connecting to Google Play");
		gameObject.SendMessage("PlayerConnectd");
	}
}
