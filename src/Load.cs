/*
 * Shows which level out of the total is loading, waits two seconds, then loads the scene named in
 * GameManager.levelToLoad.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class Load : MonoBehaviour
{
	public string levelToLoad;
	public TextMesh lvlText;
	// Use this for initialization
	IEnumerator Start ()
	{
		lvlText.text = "Loading\nLevel:" + GameManager.instance.currentLevel + "/" + GameManager.instance.totalLevel;
		yield return new WaitForSeconds(2f);
		Application.LoadLevel (GameManager.instance.levelToLoad);
	}
}
