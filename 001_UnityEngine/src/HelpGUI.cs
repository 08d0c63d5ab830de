/*
 * Shows a list of keyboard shortcuts while the H key has toggled it on. OnGUI stacks one label per
 * row, using a running row counter. Column width (a sixth of the screen) and row height (a
 * thirtieth of it) are measured once in Start. The font is sized again on every call. Extra
 * simulation and floor rows appear only when CompositionEngine reports the XIM display.
 */
using UnityEngine;

public class HelpGUI : MonoBehaviour {
	
	bool showGUI= false;
	
	float width, height;
	
	GUIStyle gs;
	
	CompositionEngine ce;
	
	int line = 1;
	
	public HelpGUI()
	{
	}
	
	// Use this for initialization
	void Start () {
		// These are fixed at start, so a later resolution change moves rows only through the font
		// size. A 1080-pixel-high screen gives 36-pixel rows.
		width = Screen.width/6;
		height = Screen.height / 30;
		gs = new GUIStyle();
		gs.normal.textColor = Color.white;
		if (GameObject.Find ("CE") != null) {
			ce = GameObject.Find ("CE").GetComponent ("CompositionEngine") as CompositionEngine;
		}
	}	
	
	// Update is called once per frame
	void Update () {
		// GetKeyUp fires once per release, so holding H toggles only once.
		if(Input.GetKeyUp (KeyCode.H))
		{
			showGUI = !showGUI;
		}
	}
	
	void OnGUI()
	{
		if(showGUI)
		{
			// On a 1080-pixel-high screen this is 21 points, which fits inside the 36-pixel rows.
			gs.fontSize = Screen.height / 50;
			// OnGUI can run several times per frame, so the counter must restart or rows would
			// drift downward.
			line = 1;
			// x starts one column width left of centre, so the labels end at the screen's middle.
			GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"Help",gs);
		    line++;
			GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"H - Show / Hides this help",gs);
		    line++;
			GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"ESC - Close the application",gs);
		    line++;
			GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"A,D,S,W - Constrols camera movement",gs);
		    line++;
			GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"1 - Keyboard control",gs);
		    line++;
			GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"2 - Interaction with Kinect",gs);
		    line++;
			GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"3 - Interaction with Leap",gs);
		    line++;
			GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"G - Hide / shows GUI elements",gs);
			line++;
			// The XIM rows continue from whatever row the general list ended on.
			if(ce.xim == CompositionEngine.DISPLAY_TYPE.XIM){
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"L - Switch connectome visualizations",gs);
				line++;
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"Space - Start / Stop simulation",gs);
				line++;
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"F1 - Load simulation noise1",gs);
				line++;
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"F2 - Load simulation noise2",gs);
				line++;
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"F3 - Load simulation noise3",gs);
				line++;
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"F4 - Load simulation stroke",gs);
				line++;
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"F5 - Load simulation tms",gs);
				line++;
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"X - Switch beteen visualization modes (XIM, DESKTOP, PXIM)",gs);
				line++;
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"F10 - Show floor occupation",gs);
				line++;
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"F11 - Show / Hides Floor camera",gs);
				line++;
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"F12 - Calibrates floor",gs);
				line++;
				// An empty label advances the counter without showing text.
				GUI.Label(new Rect(Screen.width/2 - width, height * line,width,height),"",gs);
				line++;
				
			}
		}
	}
}
