/*
 * Shows a promo picture on a mesh and opens a market URL when that mesh is clicked. Start picks
 * the camera and texture. Update raycasts each mouse release, and OpenPromo shrinks the button
 * while the rescale coroutine restores it half a second later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BtPromo : MonoBehaviour 
{
	/// <summary>
	/// Set by OpenPromo and cleared only at the end of rescale, so clicks in that half second open
	/// nothing.
	/// </summary>
	bool hasClicked = false;

	public string urlmarket;
	public bool MainCam = false;

	public MeshRenderer mRend;
	public Camera cam;


	// Use this for initialization
	public void Start () 
	{
		urlmarket = AdManager.AutoPromoMarketUrl;
		// The camera used for the raycast must match the camera that renders this button, or
		// clicks will miss it.
		if(MainCam)	cam =  GameObject.Find("Main Camera").GetComponent(typeof(Camera)) as Camera;
		else cam =  GameObject.Find("UiCamera").GetComponent(typeof(Camera)) as Camera;

		// Uses the downloaded texture only when a network was found, and otherwise the bundled
		// DefaultMoreGameTexture resource.
		if(AdManager.hasNetwork){
			mRend.material.mainTexture = AdManager.loadedtexture.texture;
			Debug.Log("Network Loading External promo pic");
		}else{
			mRend.material.mainTexture = Resources.Load("DefaultMoreGameTexture") as Texture;
			Debug.Log("No Network assignin default promo pic");
		}

	}

	public void Update () 
	{
		if (Input.GetMouseButtonUp(0)==true){ // on click 
			Debug.Log("Click");
			RaycastHit hit = new RaycastHit();
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 400)){
                // A hit counts when the struck object has this object's name, and the ray reaches
                // at most 400 units.
                if(hit.collider.gameObject.name == name){
                    OpenPromo();
                }
            }
		
			
			
		}
	}

	public IEnumerator rescale(){
		yield return new WaitForSeconds(0.5f);
		Vector3 scale = transform.localScale;
		// Adds back exactly the 0.008 taken off x and z in OpenPromo, so each click leaves the
		// scale where it was.
		scale.x   = scale.x + 0.008f;
		scale.z   = scale.z + 0.008f;
		transform.localScale = scale;
		
		hasClicked = false;			
	}

	public void OpenPromo(){
		if(hasClicked == false){
			Vector3 scale = transform.localScale;
			scale.x   = scale.x - 0.008f;
			scale.z   = scale.z - 0.008f;
			transform.localScale = scale;
			
			Debug.Log("Ouverture de :" + urlmarket);
			Application.OpenURL(urlmarket);
			StartCoroutine(rescale());
			hasClicked = true;	
		}

	}
}
