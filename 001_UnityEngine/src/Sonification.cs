/*
 * Streams navigation and selection state to a sound engine over OSC. Start builds a table from
 * short keys to OSC paths, initialises OSCHandler and finds the Connectome's controller. Each
 * SetSonificationController overload looks up a key and sends a value to the client named "PD".
 * Update waits until ConnectomeRoot is found. From then on, each frame it derives input activity,
 * camera distance and spherical camera coordinates. Unless local is set, it sends these along with
 * the observed area and hemisphere, and SendEventsAndStreams, when present, gets the same
 * coordinates.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sonification : MonoBehaviour
{
	public AudioClip drone;
	Dictionary<string, sonificationAddress> sonificationAddressSpace = new Dictionary<string, sonificationAddress>();

	public bool local;
	[HideInInspector]
	public float zoom, rot;
	[HideInInspector]
	public static float dist;
	CompositionEngine ce;
	
	public bool sendCoordinates;

	/// <summary>
	/// One table entry: an OSC path, the last numeric amount sent, and an AudioSource found by
	/// game-object name. That source stays null when no object has the name, as with "-".
	/// </summary>
	public class sonificationAddress
	{
		public AudioSource localAs;
		public AudioClip localAc;
		public string OSCAddress;
		public float amount;
		public string previousArea;

		public sonificationAddress(string slocalAs, string _OSCAddress, string slocalAc = null, float _amount = 0f)
		{
			localAs = getSonificationAudioSource(slocalAs);
			OSCAddress = _OSCAddress;
			amount = _amount;
		}
	}

	static AudioSource getSonificationAudioSource(string name)
	{
		GameObject obj = GameObject.Find(name);
		if(obj == null)
			return null;
		else
		{
			return obj.GetComponent("AudioSource") as AudioSource;
		}
	}

	GameObject root;
	GameObject cameraTracker;
	GraphViewerController gv;
	SendEventsAndStreams sendEventsAndStreams;

	void Start ()
	{
        ce = GameObject.Find("CE").GetComponent("CompositionEngine") as CompositionEngine;
        // Several keys share a path. showconnections and hideconnections both use
        // /visibility/connections, with starting amounts 0 and 1, and simulatelession and
        // recoverlession likewise share one path.
        sonificationAddressSpace.Add("datasetloaded" , new sonificationAddress("datasetchanged"		, "/model/dataset/changed"));
		sonificationAddressSpace.Add("atlasloaded"   , new sonificationAddress("atlaschanged"		, "/model/atlas/changed"));
		sonificationAddressSpace.Add("showconnections"  , new sonificationAddress("connectionsvisibility", "/visibility/connections"));
		sonificationAddressSpace.Add("hideconnections"  , new sonificationAddress("connectionsvisibility", "/visibility/connections"    , null , 1));
		sonificationAddressSpace.Add("simulatelession"  , new sonificationAddress("lession", "/simulator/lession/true"    , null , 1));
		sonificationAddressSpace.Add("recoverlession"   , new sonificationAddress("lession", "/simulator/lession/true"));
		sonificationAddressSpace.Add("regionnodecount"  , new sonificationAddress("-"      , "/nodes"));
		sonificationAddressSpace.Add("regionconnectioncount"  , new sonificationAddress("-", "/connections"));
		sonificationAddressSpace.Add("regionavgstrenght"      , new sonificationAddress("-", "/strength"));
		sonificationAddressSpace.Add("currentarea"      , new sonificationAddress("-"      , "/current/area"));
		sonificationAddressSpace.Add("currenthemisphere", new sonificationAddress("-"      , "/current/hemisphere"));
		sonificationAddressSpace.Add("rho"              , new sonificationAddress("-"      , "/ratio"));
		sonificationAddressSpace.Add("phi"              , new sonificationAddress("-"      , "/phi"));
		sonificationAddressSpace.Add("theta"            , new sonificationAddress("-"      , "/theta"));
		sonificationAddressSpace.Add("x"                , new sonificationAddress("-"      , "/x"));
		sonificationAddressSpace.Add("y"                , new sonificationAddress("-"      , "/y"));
		sonificationAddressSpace.Add("z"                , new sonificationAddress("-"      , "/z"));
		sonificationAddressSpace.Add("state"            , new sonificationAddress("-"      , "/state"));
		sonificationAddressSpace.Add("activity"         , new sonificationAddress("-"      , "/activity"));
		sonificationAddressSpace.Add("beep"             , new sonificationAddress("-"      , "/beep"));



		// Must be initialised before any message goes out; the call just below already sends one.
		OSCHandler.Instance.Init ();

        Connectome connectome  = GameObject.Find("ConnectomeRoot").GetComponent<Connectome> ();
        if (connectome != null)
			gv = connectome.cc;


        SetSonificationController("currentarea", "navigation");

        sendEventsAndStreams = GameObject.Find("Sensors").GetComponent<SendEventsAndStreams>();
    }

	float initRho, initTheta, initPhi;
	bool initSpherical = false;
    
	void Update()
    {
        // Nothing is sent until ConnectomeRoot exists. The camera tracker is looked up in the same
        // frame and assumed present from then on.
        if (root == null)
        {
		    root = GameObject.Find("ConnectomeRoot");
		    cameraTracker = GameObject.Find("XIM_TrackerCameraCenter");
            return;
        }
        
        if (Input.GetKeyDown(KeyCode.J))
        {
            SetSonificationController("beep", 1);
            if (sendEventsAndStreams != null)
                sendEventsAndStreams.sendEvent("beep");
        }

		// The summed axes can cancel out: Tilt 0.5 with Pan -0.5 gives 0.
		rot   = Mathf.Abs(Input.GetAxis("Tilt") + Input.GetAxis("Pan") + Input.GetAxis("Rot"));
		zoom  = Mathf.Abs(Input.GetAxis("Zoom"));
        
		dist  = Vector3.Distance(cameraTracker.transform.position , root.transform.position);
		// Maps distances of 130..180 to 0..1: 155 gives 0.5, and anything past 180 gives 1.
		dist  = (Mathf.Clamp(dist, 130f, 180f) - 130f) / 50f;



		float rho;
		float theta;
		float phi;

		// The position is taken relative to the camera's navigation target, not relative to the
		// root.
		CartesianToSpherical(cameraTracker.transform.position - cameraTracker.GetComponent<CameraNavigation>().GetTarget(), out rho, out theta, out phi);
		
		if (initSpherical == false)
		{
			initRho = rho;
			initTheta = theta;
			initPhi = phi;
			initSpherical = true;
		}




		if(local == false)
        {
			// newPhi falls from 1 at elevation 0 to 0.5 at an elevation of magnitude 1 or more;
			// elevation 0.5 gives 0.75.
			float newPhi   = 1f - Mathf.Clamp01(Mathf.Abs(phi))/2;
			// newTheta folds the polar angle into 0..1: theta -1.5 gives 1, and theta π-1.5 (about
			// 1.64) gives 0.
			float newTheta = 2*Mathf.Abs(Mathf.Clamp01 (Mathf.Abs(theta + 1.5f)/(2*Mathf.PI)) - 0.5f);
			

			if (InteractionGUI.navigation_level != 0 || sendCoordinates) {
				SetSonificationController("rho", rho);
				SetSonificationController("theta", newTheta);
				SetSonificationController("phi", newPhi);
				if (sendEventsAndStreams != null) 
				{
					sendEventsAndStreams.rho = rho;
					sendEventsAndStreams.theta = newTheta;
					sendEventsAndStreams.phi = newPhi;
				}
			} else {
				// At navigation level 0 without sendCoordinates, fixed neutral values are sent
				// instead of the camera's position.
				SetSonificationController("rho", 150.6f);
				SetSonificationController("theta", 0.5f);
				SetSonificationController("phi", 0.7f);
				if (sendEventsAndStreams != null) 
				{
					sendEventsAndStreams.rho = 150.6f;
					sendEventsAndStreams.theta = 0.5f;
					sendEventsAndStreams.phi = 0.7f;
				}
			}


			if (Singleton<HCI_Hub>.Instance.hciMode == HCI_Hub.HCI_MODES.WIIMOTE)
			{
				SetSonificationController ("x" , Singleton<HCI_Hub>.Instance.controllers.x_axis);
				SetSonificationController ("y" , Singleton<HCI_Hub>.Instance.controllers.y_axis);
				SetSonificationController ("z" , Singleton<HCI_Hub>.Instance.controllers.z_axis);
			}

			string newArea = "--";
			// newArea is overwritten by the call; "--" stands for no named area.
			bool isBeingObserved = gv.CurrentSelectionInfo(out newArea);

			if (isBeingObserved)
            {
				  if (newArea != "--") 
                  {
						// Names are expected in the form area_hemisphere: "frontal_left" sends
						// area "frontal" and hemisphere "left".
						char[] charSeparators = new char[] { '_' };
						string[] areaInfo = newArea.Split (charSeparators);
						string area = areaInfo [0];
                        if (InteractionGUI.navigation_level == 0) 
						{
							SetSonificationController("currentarea", area);
							string hemisphere = areaInfo [1];
							SetSonificationController("currenthemisphere", hemisphere);      
						}
                  } 
                  else
                  {
                        // With no named area, a running simulation sends the model's average
                        // activity; otherwise, at level 0, the sound falls back to navigation.
                        if(GraphModel.SimulationRunning)
                        {
                            SetSonificationController("currentarea", "activity");
							ce.SendActivityToSonification(ce.cc.CurrentGV.gm.avgActivity);
                        }
                        else
                        {
                           if (InteractionGUI.navigation_level == 0) 
                            {
                                SetSonificationController("currentarea", "navigation");
                                sendEventsAndStreams.sendEvent("navigation");
                            }
                        }
                  }
            }
        }
        
	}

	/// <summary>
	/// Looks the key up in the table and records the amount before sending it. An unknown key
	/// throws from the dictionary indexer.
	/// </summary>
	public void SetSonificationController(string address, float _amount)
	{
		sonificationAddress add = sonificationAddressSpace[address];

		if(add != null)
		{
			add.amount = _amount;
            OSCHandler.Instance.SendMessageToClient("PD", add.OSCAddress, add.amount);
		}
	}


	/// <summary>
	/// Integer literals such as 1 pick this overload; the value is stored as a float but sent as an
	/// int.
	/// </summary>
	public void SetSonificationController(string address, int _amount)
	{
		sonificationAddress add = sonificationAddressSpace[address];
		
		
		if(add != null)
		{
			add.amount = _amount;
            OSCHandler.Instance.SendMessageToClient("PD", add.OSCAddress, _amount);
		}
	}

	/// <summary>
	/// Sends the text unchanged and leaves the stored amount as it was.
	/// </summary>
	public void SetSonificationController(string address, string parameter)
	{
		sonificationAddress add = sonificationAddressSpace[address];
		if(add != null)
            OSCHandler.Instance.SendMessageToClient("PD", add.OSCAddress, parameter);
	}

	public static void CartesianToSpherical (Vector3 cartCoords, out float outRadius, out float outPolar, out float outElevation)
    {
		// Replacing x = 0 with Epsilon avoids a division by zero. Example: (1, 0, 1) gives radius
		// about 1.414, polar π/4 and elevation 0.
		if (cartCoords.x == 0)
			cartCoords.x = Mathf.Epsilon;
		outRadius = Mathf.Sqrt((cartCoords.x*cartCoords.x)+(cartCoords.y*cartCoords.y)+(cartCoords.z*cartCoords.z));
		outPolar = Mathf.Atan(cartCoords.z/cartCoords.x);
		// Atan covers only -π/2..π/2, so π is added for negative x, which gives a polar range of
		// -π/2..3π/2.
		if (cartCoords.x < 0)
			outPolar = outPolar + Mathf.PI;
		outElevation = Mathf.Asin(cartCoords.y/outRadius);
	}
}
