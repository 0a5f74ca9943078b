using System;
using UnityEngine;

[Serializable]
public class RotateTourniquet : MonoBehaviour
{
	public float speed;
	// Update is called once per frame
	void  Update (){
		// Spins about the negative x axis at speed degrees per second, independent of frame rate.
		transform.Rotate(Vector3.left * Time.deltaTime * speed);
	}
}
