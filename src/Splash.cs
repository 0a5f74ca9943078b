/*
 * Spawns the Splash prefab at the player's position the first time a Player-tagged collider enters
 * this trigger; later entries do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Splash : MonoBehaviour
{
	private bool splashCreated;
	void OnTriggerEnter (Collider other){
        if (other.tag == "Player" && !splashCreated)
        {
            Instantiate((GameObject)Resources.Load("Splash", typeof(GameObject)), other.transform.position, Quaternion.identity);
            splashCreated = true;
        }
	}
}
