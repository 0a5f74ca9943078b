/*
 * Fades a logo in and then loads the Home scene. Start zeroes the material alpha, begins the
 * repeating fadeLogo after delay and plays the jingle at that same moment.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FadeLoog : MonoBehaviour 
{
	public float delay = 3;
	public Material shaderLogo;
	public AudioClip djingle;

	MeshRenderer LogoRenderer;


	public IEnumerator Start () 
	{
		LogoRenderer = gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		Color logoColor = LogoRenderer.material.color;
		logoColor.a = 0;
		LogoRenderer.material.color = logoColor;
		// Adds 0.01 alpha per call, so about 100 calls reach full opacity, with at most one call
		// per frame.
		InvokeRepeating("fadeLogo", delay, 0.01f);
		yield return new WaitForSeconds (delay);

		AudioSource.PlayClipAtPoint(djingle, new Vector3(0,0,0));
	}

	public void fadeLogo()
	{
		if(LogoRenderer.material.color.a < 1){
			Color logoColor = LogoRenderer.material.color;
			logoColor.a += 0.01f;
			LogoRenderer.material.color = logoColor;
		}else{
			// Stops the fade once alpha reaches 1, then waits delay again before loading, about 7
			// s in all with delay 3.
			CancelInvoke("fadeLogo");
			StartCoroutine(loadHome());
		}
	}


	public IEnumerator loadHome(){
		yield return new WaitForSeconds (delay);
		Debug.Log("Load Home Page");
		Application.LoadLevel("Home");
	}



}
