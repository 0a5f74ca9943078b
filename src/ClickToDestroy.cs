using UnityEngine;

public class ClickToDestroy : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // True on every frame the button or touch is held, anywhere on screen.
        if (Input.GetMouseButton(0))
        {
            Destroy(transform.gameObject);
        }
	}
}
