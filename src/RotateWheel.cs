using System;
using UnityEngine;

[Serializable]
public class RotateWheel : MonoBehaviour
{
	public float speed;
	// Update is called once per frame
	void  Update (){
		// Spins about the z axis at speed degrees per second, independent of frame rate.
		transform.Rotate(Vector3.forward * Time.deltaTime * speed);
	}
}
