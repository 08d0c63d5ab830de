using UnityEngine;

/// <summary>
/// Placeholder behaviour with empty Start and Update; it holds no state and reads no input.
/// </summary>
public class NeuroscienceGui : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
