using UnityEngine;

public class ShowHideGameObject : MonoBehaviour
{
	/// <summary>
	/// Tracks the requested state; starts true, matching a visible object.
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
			gameObject.SetActive(active);
		}
	}
}
