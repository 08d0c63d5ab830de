/*
 * Gathers input from whichever device mode is active into one shared CONTROLLERS value that other
 * components read through HCI_Hub.Instance.controllers. Each Update first turns mouse buttons into
 * CompositionEngine's static hand states, then switches on hciMode to one Map method that fills
 * axes, pointer and gaze, mostly by asking the CompositionEngine found under the name "CE" in
 * Start. The Set methods change the mode and also record it in prevHciMode, which RevertHCIMode
 * restores. HEAD_TRACKER, TEST and STANDALONE all reach the default branch and run MapStandalone.
 */
using UnityEngine;

public class HCI_Hub : Singleton<HCI_Hub>
{
	public enum HCI_MODES {
		SSI_KINECT_POINTING = 0,
		SSI_HEAD_TRACKER_POINTING,
		SSI_EYE_TRACKER_POINTING,
		LEAP,
		WIIMOTE,
		SLAVE,
        TEST,
        STANDALONE
	}
		
	public enum POINTER_SPEED {
		DIRECT = 0,
		LOW,
		MEDIUM,
		HIGH
	}
	
	public enum EMBODIED_SPEED {
		DEFAULT = 0,
		LOW,
		HIGH
	}
	
	/// <summary>
	/// Value type held in a field, so the Map methods can pass its members by ref to
	/// CompositionEngine and have them written in place.
	/// </summary>
	public struct CONTROLLERS
	{
		public float x_axis;
		public float y_axis;
		public float z_axis;
		public float w_axis;
		public Vector2 pointer_select;
		public Vector2 gaze;
        public bool gazePointerValid;
		public bool pointer_select_active;
		public bool pointer_handle_active;
		public float HR;
		public float GSR;
		public float breath;
		public bool show_menu;
		public bool show_GUI;
		public bool action;
	}

	public CONTROLLERS controllers;
	
	
	public enum NAV_STATUS {
		NAV,
		SELECT
	}
	
	public static NAV_STATUS navStatus = NAV_STATUS.SELECT;
	
	CompositionEngine ce;
	
	/// <summary>
	/// The mode RevertHCIMode goes back to; every Set method writes it together with hciMode.
	/// </summary>
	HCI_MODES prevHciMode = HCI_MODES.STANDALONE;
	
	
	public HCI_MODES hciMode = HCI_MODES.STANDALONE;
	private float timer;
	public Vector2 NetworkedPointer;
	public float pointerDelay = 1f;
	public float embodiedNavSpeed = 2f;

	/// <summary>
	/// Undoes only a direct write to the public hciMode, because the Set methods keep both fields
	/// equal.
	/// </summary>
	public void RevertHCIMode()
	{
		hciMode = prevHciMode;
	}

	// Called by Unity before Start()
	void Awake ()
	{
		controllers = new CONTROLLERS ();
		// Time.deltaTime is read once, here, so the delay keeps that frame's value until
		// SetPointerSpeed runs again.
		SetPointerSpeed (POINTER_SPEED.MEDIUM);
	}

	// Use this for initialization
	void Start () {
		// If no "CE" object exists, ce stays null and the Kinect, Leap and Wii mappings return
		// early, leaving the controllers unchanged.
		if (GameObject.Find ("CE") != null) {
			ce = GameObject.Find ("CE").GetComponent ("CompositionEngine") as CompositionEngine;
		}
		timer = Time.time;
	}
	
	
	// Update is called once per frame
	void Update () {
		
		//Detect possible inputs from the keyboard
		DetectKeyInputs ();
		
		// Mouse handling has already run, so every mode sees this frame's grab states.
		switch (hciMode) {
		case HCI_MODES.SSI_KINECT_POINTING:
			{
				MapKinectSSI ();
				break;
			}
		case HCI_MODES.SSI_EYE_TRACKER_POINTING:
			{
				MapSSIEyetrackerTest ();
				break;
			}
		case HCI_MODES.LEAP: 
			{
				MapLeap ();
				break;
			}
		case HCI_MODES.WIIMOTE: 
			{
				MapWii ();
				break;			
			}
		case HCI_MODES.SLAVE: 
			{
				MapSlave ();
				break;
			}	
		default: 
			{
				MapStandalone ();
				break;
			}				
		}
	}
	
	public void SetKeyboard()		
	{
		hciMode = HCI_MODES.STANDALONE;
		prevHciMode = HCI_MODES.STANDALONE;
		Debug.Log("HCI Mode: Keyboard");
        timer = Time.time;
		
		// Have to ensure these are reset otherwise HCI_Hub will detect them as previously in use and not work correctly
		CompositionEngine.handStateSelection = CompositionEngine.HAND_STATES_SELECTION.DEFAULT;
		CompositionEngine.handStateNav = CompositionEngine.HAND_STATES_NAV.DEFAULT;
	}
	
	public void SetKinect()            
	{
		hciMode = HCI_MODES.SSI_KINECT_POINTING;
		prevHciMode =  HCI_MODES.SSI_KINECT_POINTING;
		Debug.Log("HCI Mode: Kinect");
        timer = Time.time;
		// Resets the delay, although only MapWii reads pointerDelay; the Kinect path smooths with
		// its own factor.
		SetPointerSpeed (POINTER_SPEED.MEDIUM);
		
	}
	
	public void SetLeap()
	{
		hciMode= HCI_MODES.LEAP;
		prevHciMode = HCI_MODES.LEAP;
		Debug.Log("HCI Mode: LEAP");
        timer = Time.time;
	}
	
	public void SetWiiMote()
	{
		hciMode= HCI_MODES.WIIMOTE;
		prevHciMode = HCI_MODES.WIIMOTE;
		Debug.Log("HCI Mode: WIIMOTE");
        timer = Time.time;
	}
	
	/// <summary>
	/// The left button drives the selection grab and the right button drives the navigation grab. A
	/// release only resets a state that is currently GRAB, so any other value stays as it was.
	/// </summary>
	void DetectKeyInputs()
	{
	
		// Handle HANDSELECTION.GRAB
		if(Input.GetMouseButtonDown(0))
		{
			if(CompositionEngine.handStateSelection !=  CompositionEngine.HAND_STATES_SELECTION.GRAB)
			{
				CompositionEngine.handStateSelection = CompositionEngine.HAND_STATES_SELECTION.GRAB;
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			if(CompositionEngine.handStateSelection ==  CompositionEngine.HAND_STATES_SELECTION.GRAB)
			{
				CompositionEngine.handStateSelection = CompositionEngine.HAND_STATES_SELECTION.DEFAULT;
			}
		}
		
		
		// Handle HANDSTATENAV.GRAB
		if(Input.GetMouseButtonDown(1))
		{
			if(CompositionEngine.handStateNav !=  CompositionEngine.HAND_STATES_NAV.GRAB)
			{
				CompositionEngine.handStateNav = CompositionEngine.HAND_STATES_NAV.GRAB;
			}
		}
		
		if(Input.GetMouseButtonUp(1))
		{
			if(CompositionEngine.handStateNav ==  CompositionEngine.HAND_STATES_NAV.GRAB)
			{
				CompositionEngine.handStateNav = CompositionEngine.HAND_STATES_NAV.DEFAULT;
			}
		}
	}
	
	/// <summary>
	/// LOW gives 2, DEFAULT 5 and HIGH 10; before any call the field keeps its initial 2.
	/// </summary>
	public void SetEmbodiedNavSpeed(EMBODIED_SPEED level)
	{
		if(level == EMBODIED_SPEED.LOW)
		{
			embodiedNavSpeed = 2f;
		}
		
		if(level == EMBODIED_SPEED.DEFAULT)
		{
			embodiedNavSpeed = 5f;
		}
		
		if(level == EMBODIED_SPEED.HIGH)
		{
			embodiedNavSpeed = 10f;
		}
	}
	
	
	/// <summary>
	/// pointerDelay is the Lerp factor in MapWii. DIRECT moves the pointer 80% of the way to the
	/// new position per frame. At 60 fps the others give about 0.017, 0.033 and 0.05.
	/// </summary>
	public void SetPointerSpeed(POINTER_SPEED pointerDelayMode)
	{
		switch(pointerDelayMode)
		{
		case POINTER_SPEED.DIRECT:pointerDelay = 0.8f; 
			break;
		case POINTER_SPEED.LOW:pointerDelay = Time.deltaTime; 
			break;
		case POINTER_SPEED.MEDIUM:pointerDelay = Time.deltaTime*2;
			break;
		case POINTER_SPEED.HIGH:pointerDelay = Time.deltaTime*3; 
			break;
		}
		
		
	}
	
	void MapKinectSSI()
	{
		if (ce == null)
			return;
		Vector2 R_pointer = Vector2.zero;
		bool R_pointer_status = false;		
		Vector2 previous_rpointer = controllers.pointer_select;
		
		float dx = 0, dy = 0, dz = 0, dw = 0;
		
		ce.Map_R_Pointer (ref R_pointer, ref R_pointer_status);
		
		// Exponential smoothing toward the new reading. Previous x 100, new x 400 and deltaTime
		// 0.02 give t = 0.04 and x = 112.
		R_pointer.x = Mathf.Lerp( previous_rpointer.x, R_pointer.x, Time.deltaTime * 2);
		R_pointer.y = Mathf.Lerp( previous_rpointer.y, R_pointer.y, Time.deltaTime * 2);
		
		controllers.pointer_select = R_pointer;
		controllers.pointer_select_active = R_pointer_status;
		
		ce.MapNavigation (ref dx, ref dy, ref dz, ref dw);
		
		controllers.x_axis = dx;
		controllers.y_axis = dy;
		controllers.z_axis = dz;
		controllers.w_axis = dw;

        ce.MapPisaEyetracker (ref controllers.gaze, ref controllers.gazePointerValid);
    }

    void MapSlave() {
        // NetworkedPointer is in viewport units (0 to 1), which are converted to pixels. Only the
        // pointer is updated; the other fields keep their last values.
        controllers.pointer_select = Camera.main.ViewportToScreenPoint( NetworkedPointer );
    }

    void MapStandalone() {
        controllers.pointer_handle_active = true;
        controllers.pointer_select_active = true;
        float dx = 0, dy = 0, dz = 0, dw = 0;

        // Maps the keyboard inputs to the HCI_Hub controller values
        ce.MapNavigationStandalone(ref dx, ref dy, ref dz, ref dw);       
        controllers.x_axis = dx;
        // The vertical axis is inverted for keyboard navigation only.
        controllers.y_axis = dy*-1;
        controllers.z_axis = dz;
        controllers.w_axis = dw;

        // Maps the mouse inputs to the HCI_Hub controller values
        ce.Map_R_Pointer_Standalone(ref controllers.pointer_select, ref controllers.pointer_select_active);

        // Maps sim eyetracker in standalone mode
        ce.MapSimEyetracker(ref controllers.gaze, ref controllers.gazePointerValid);
    }
	
	void MapLeap()
	{
		if (ce == null)
			return;
		ce.Map_R_Pointer_Leap (ref controllers.pointer_select, ref controllers.pointer_select_active);
		ce.MapNavigationLeap(ref controllers.x_axis, ref controllers.y_axis, ref controllers.z_axis, ref controllers.w_axis);
	}
	
	void MapWii()
	{
		if (ce == null)
			return;
		Vector2 R_pointer = Vector2.zero;			
		Vector2 previous_rpointer = controllers.pointer_select;
		
		ce.Map_R_Pointer_WiiMote (ref R_pointer, ref controllers.pointer_select_active);
		
		float dx = 0, dy = 0, dz = 0, dw = 0;
		
		// Same smoothing as the Kinect path, but with the configurable pointerDelay.
		R_pointer.x = Mathf.Lerp( previous_rpointer.x, R_pointer.x, pointerDelay);
		R_pointer.y = Mathf.Lerp( previous_rpointer.y, R_pointer.y, pointerDelay);
		controllers.pointer_select = R_pointer;
		
		ce.MapNavigationWii(ref dx, ref dy, ref dz, ref dw);
		
		controllers.y_axis = dy;
		controllers.z_axis = dz;
		// The Wii's x delta drives the w axis, and dw is not copied.
		controllers.w_axis = dx;
		
        ce.selectCircle();
		
	} 
	
	void MapSSIEyetrackerTest()
	{			
        controllers.pointer_handle_active = true;
        controllers.pointer_select_active = true;
       
        // The axes are read before the ce check, so keyboard navigation still works without a
        // CompositionEngine.
        controllers.x_axis = Input.GetAxis ("Pan");
        controllers.y_axis = Input.GetAxis ("Tilt");
        controllers.z_axis = Input.GetAxis ("Zoom");
        controllers.w_axis = Input.GetAxis ("Rot");
		
		if(ce==null)
			return;
		
		Vector2 pointer = Vector2.zero;
		bool  pointerStatus = false;
		
		// The returned status is discarded; selection stays forced active above.
		ce.MapTobiiEyetracker(ref pointer, ref pointerStatus );
		controllers.pointer_select = pointer;
	}

	
	
	void OnGUI()
	{
	}


}
