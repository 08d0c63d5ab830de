using UnityEngine;

public class ShowHideGameObject : MonoBehaviour
{
	/// <summary>
	/// Tracks the requested state; starts true, matching a visible object. Hiding turns off the
	/// object's renderers rather than the object, so that this script still sees F8 to show it.
	/// </summary>
	bool active = true;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Fires once per key release, so holding F8 toggles only once.
		if(Input.GetKeyUp(KeyCode.F8))
		{
			active = !active;
			foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
				r.enabled = active;
		}
	}
}
