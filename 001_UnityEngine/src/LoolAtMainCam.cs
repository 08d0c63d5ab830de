using UnityEngine;

public class LoolAtMainCam : MonoBehaviour {

    private CameraNavigation nav;
    public GameObject labelReferenceObject;


    // Use this for initialization
    void Start () {
        nav = Camera.main.gameObject.GetComponent("CameraNavigation") as CameraNavigation;
    }
	
	// Update is called once per frame
	void Update () {

        // Copies the local angles of the main camera's parent, so the label keeps the navigation
        // rig's orientation instead of aiming at the camera itself.
        transform .localEulerAngles = Camera.main.transform.parent.localEulerAngles ;
	}


	}
