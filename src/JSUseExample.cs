using UnityEngine;


[System.Serializable]
public class JSUseExample : MonoBehaviour 
{
	// Use this for initialization
	public void Start () 
	{
	}

	
	/////////////////////////////////////////
	/////// A simple example of calling on the 
	/////// plugion using gui buttons
	public void OnGUI()
	{
		if (GUI.Button(new Rect(10, 70, 200, 70), "Click") )
		{
            // SendMessage needs a component on this same object with a ConnectToPlaySertivce
            // method, otherwise Unity logs an error.
            gameObject.SendMessage("ConnectToPlaySertivce");
		}
	}

	/////////////////////////////////////////////
	/// Handling interesting Google Play Events here
	/// from Java side
	/////////////////////////////////////////////
	public void PlayerConnectd()
	{
		Debug.Log("Player Connected Event received");
	}


	public void PlayerDisconected()
	{
		Debug.Log("Player Disconected Event received");
	}
	
}
