/*
 * Counts gems: each one adds to the static GemsNumber on Start, and on contact with a
 * Player-tagged collider it plays a sound, spawns an explosion, destroys itself and adds to
 * CollectedGems.
 */
using UnityEngine;


[System.Serializable]
public class Diamant : MonoBehaviour
{

	public LevelManager Manager;
	public GameObject Explosion;
	public AudioSource snd;


	// Use this for initialization
	public void Start () 
	{
		Manager = GameObject.Find ("LevelManager").GetComponent ("LevelManager") as LevelManager;
		LevelManager.GemsNumber ++;
	}

	public void OnTriggerEnter (Collider other) 
	{
		if (other.tag == "Player") 
		{
			snd.Play ();
			Instantiate (Explosion, transform.position, Quaternion.identity);
			Destroy (gameObject);
			// Still runs after Destroy, because Unity removes the object only at the end of the
			// frame.
			LevelManager.CollectedGems++;
		}
	}
}
