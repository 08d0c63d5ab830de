using UnityEngine;

/// <summary>
/// Switches the cameras of "Main" between the XIM room's screens (mode 0) and the desktop
/// (mode 2): the cameras under xim are on in mode 0, the desktop camera in the others.
/// </summary>
public class XIM_CameraSelector : MonoBehaviour {
	public GameObject xim;
	public Camera desktop;
	public int mode = 2;

	public void switchXimMode(int _mode) {
		mode = _mode;
		if (xim != null) xim.SetActive(mode == 0);
		if (desktop != null) desktop.enabled = mode != 0;
	}
}
