using UnityEngine;

public class FollowBall : MonoBehaviour {
	public Transform bollBase;
	public float xOffset, yOffset, zOffset, followSpeed;
	private Vector3 ballPos,goToPos;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		goToPos.x = bollBase.position.x + xOffset;
		goToPos.y = bollBase.position.y + yOffset;
		goToPos.z = bollBase.position.z + zOffset;
		
		// Moves a fraction followSpeed (clamped 0..1) of the remaining gap each frame. For
		// example, 0.1 closes 10%.
		transform.position = Vector3.Lerp(transform.position, goToPos, followSpeed);
	}
}
