/*
 * Blinks an object every five seconds, starting one second after Start, and switches its mesh
 * renderer and box collider together so it is never visible but passable.
 */
using UnityEngine;


[System.Serializable]
public class DisparaitTempo : MonoBehaviour 
{
	/// <summary>
	/// Each call flips this first, so leaving it true means the first toggle hides the object.
	/// </summary>
	public bool mode = true;

	MeshRenderer Tmesh;
	BoxCollider Tcollider;



	// Use this for initialization
	public void Start()
	{
		Tmesh  = (MeshRenderer)GetComponent(typeof(MeshRenderer));		
		Tcollider = (BoxCollider)GetComponent(typeof(BoxCollider));
		InvokeRepeating("HideUnhide", 1, 5);
	}

	public void HideUnhide()
	{
		if (mode){
			mode = false;
			Tmesh.enabled = mode;
			Tcollider.enabled = mode;
		} else {
			mode = true;
			Tmesh.enabled = mode;
			Tcollider.enabled = mode;
		}
	}
}
