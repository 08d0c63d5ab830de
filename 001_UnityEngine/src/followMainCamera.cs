using UnityEngine;

/// <summary>
/// Copies the tracker camera's pose every frame; it does nothing if that object is absent at Start.
/// </summary>
public class followMainCamera : MonoBehaviour {

	GameObject cam=null;

	// Use this for initialization
	void Start () {  
		cam= GameObject.Find("XIM_TrackerCameraCenter");     
	}
	
	// Update is called once per frame
	void Update () {
		if (cam != null) {
			gameObject.transform.position = cam.transform.position;
			gameObject.transform.rotation = cam.transform.rotation;
		}
	}
}
