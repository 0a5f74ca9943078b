/*
 * Raises a set of transforms into place from below on entry, then activates a flare object. Start
 * records each element's position, sends the element to y -35 and starts a HOTween back up, and
 * each tween starts later than the one before.
 */
using UnityEngine;
using Holoville.HOTween;

[System.Serializable]
public class AnimateHome : MonoBehaviour
{
	public Transform[] elements;
	public float baseDelay = 0.25f;

	public GameObject animflare;

	// Use this for initialization
	public void Start () 
	{
		for( var i = 0; i<elements.Length; i++ ){

		    elements[i].gameObject.SetActive(false);
			// The destination is read before the drop to y -35, so the tween returns the element
			// to where it was placed in the scene.
			tweenSomeBody(elements[i], elements[i].position, i);
			Vector3 pos = elements[i].position;
			pos.y = -35;
			elements[i].position = pos;

		}
	}

	public void Update () 
	{

	}

	public void tweenSomeBody( Transform ob, Vector3 dest, int num )
	{
		// Delays grow geometrically: from 0.25, the first call gets 0.3125 + 2 = 2.31 s and the
		// second 0.39 + 2 = 2.39 s.
		baseDelay *= 1.25f;
		ob.gameObject.SetActive(true);
		
		TweenParms tp = new TweenParms();
		tp.Prop("position", dest); 
		tp.Ease(EaseType.EaseOutQuart);
		tp.Delay(baseDelay+2);

		
		// The flare is started when the second-to-last element's tween completes.
		if( num == elements.Length-2 ) tp.OnComplete( launchFlare );
		
		HOTween.To( ob.transform, 1.5f, tp );
	}



	public void launchFlare()
	{
		animflare.SetActive(true);
	}

}
