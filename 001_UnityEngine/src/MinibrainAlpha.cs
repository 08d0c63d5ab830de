using UnityEngine;

//give the ability / control to show the minibrain in the ballpointer
public class MinibrainAlpha : MonoBehaviour {

	private GameObject root;
	private GameObject cameraTracker;

	public static bool show = false;
	public static bool activate = false;

	void Start () {
		root = GameObject.Find ("ConnectomeRoot");
		cameraTracker = GameObject.Find ("Navigation");
	}

	void Update () {
		// The static flag lets other scripts show or hide the minibrain without holding a
		// reference to it.
		GetComponent<Renderer>().enabled = show;
	}
}
