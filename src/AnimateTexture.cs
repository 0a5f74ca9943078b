/*
 * Swings the object along x every frame to sin(time) × intensite, keeping y and z unchanged.
 */
using UnityEngine;

[System.Serializable]
public class AnimateTexture : MonoBehaviour 
{
	public float scrollSpeed = 0.1f;
	public float intensite = 1;
	// Update is called once per frame
	public void Update () 
	{
		float offset = Mathf.Sin(Time.time)*intensite;

		transform.position =  new Vector3(offset, transform.position.y, transform.position.z);  
	}
}
