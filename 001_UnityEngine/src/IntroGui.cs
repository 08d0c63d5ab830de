using UnityEngine;

/// <summary>
/// Draws the texture centred on screen every GUI pass; text must be assigned or OnGUI throws.
/// </summary>
public class IntroGui : MonoBehaviour {

	public Texture text;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI () {
		// Integer halves: a 101-pixel texture on a 1920-wide screen starts at x = 960 - 50 = 910.
		GUI.DrawTexture(new Rect(Screen.width/2 - text.width/2, Screen.height/2 - text.height/2, text.width, text.height), text);
	}
}
