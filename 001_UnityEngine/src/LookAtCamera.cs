/*
 * Turns this object each frame to face the tracker camera centre, if present.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {


	private GameObject tracker;
	
	void Start () {
		tracker = GameObject.Find ("XIM_TrackerCameraCenter");
	}
	
	void Update () {
		if (tracker!= null) 
			transform.LookAt (tracker.transform);
	
	}
}
