/*
This script manages the graphical objects of CEEDS and the CSPECS logos. 
Script to link with an empty game object called CameraManager that will contain all logos and frames in the game space. 
To manage the position of the logo on the screen, it sets the left and top variables according to the screen percentage in which the logo is to be found.
*/

using UnityEngine;

/// <summary>
/// Draws two logos at screen-relative positions and optionally a fullscreen frame.
/// </summary>
public class EventLogos : MonoBehaviour {

    //the texture we will show on GUI
    public Texture2D frames;
    public Texture2D logoSpecs;
    public Texture2D logoCeeds;

    public float leftSpecs;
    public float leftCeeds;
    public bool show;
    
    public float topSpecs = 30;
    public float offsetSpecs = 1;

    public float topCeeds = 30;
    public float offsetCeeds = 1;

	// Start is called before the first frame update
    void Start () {
	}

	// Update is called once per frame
    void Update () {

	}

    void OnGUI () {
        // Left and top are divisors of the screen size, e.g. 4 puts the logo a quarter across;
        // zero leaves it off screen.
        GUI.DrawTexture(new Rect( Screen.width/leftSpecs, Screen.height/topSpecs, logoSpecs.width*offsetSpecs, logoSpecs.height*offsetSpecs ), logoSpecs);
        GUI.DrawTexture(new Rect( Screen.width/leftCeeds, Screen.height/topCeeds, logoCeeds.width*offsetCeeds, logoCeeds.height*offsetCeeds ), logoCeeds);
        if (show) {
            // Drawn last so the frame lies over both logos.
            GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), frames);       
        }
    }
}
