/*
 * Gathers input from many external sensors and turns it into shared fields and static hand states
 * that drive the connectome scene: Kinect skeleton and gestures, eye tracker, Leap, gloves,
 * WiiMote, speech, iPad and activity text over UDP, and Matlab replies. Start looks up scene
 * objects and subscribes handlers to the listener events. The handlers mostly store the latest
 * data or raise a flag, and Update consumes and clears pending text messages once per frame, then
 * handles keys, display-mode switching and the scene state. Public Map methods turn the stored
 * sensor state into screen pointer positions or four navigation values. selectCircle runs a
 * two-ring, joystick-driven circular keyboard whose typed text feeds the Legend search field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One MonoBehaviour ties the sensor listeners to the scene. handStateSelection, handStateNav,
/// currentScene and MatlabMsg are static, so every instance and any code that reads them see the
/// same values.
/// </summary>
public class CompositionEngine : MonoBehaviour
{
	/// <summary>
	/// Update acts only on START and NEUROSCIENCE. Because currentScene is static and starts at 0,
	/// the first Update sees START, does the scene setup once and moves to NEUROSCIENCE.
	/// </summary>
	public enum SCENE_STATES
	{
		START = 0,
		INTRO,
		NEUROSCIENCE_INTRO,
		NEUROSCIENCE,
		GLOVE,
		EYETRACKER,
		RELEVANCE_FEEDBACK,
		DEMO,
	}
    /// <summary>
    /// These listeners are filled in Start from components on the "Sensors" object. Any of them may
    /// be null, and a handler is attached only when its listener is found.
    /// </summary>
    private KinectListener kinect;
	private GloveListener glove;
	private LeftGloveListener leftGlove;
    private EyeTrackerListener eyeTracker;
    private MatlabListener matlabIn;
    private MatlabListenerUDP matlabInUdp;
    private SpeechListener speechListener;
    private LeapListener leap;
    private UDPlistener iPadListener;
    private ActivityListener activityListener;
    private WiiMoteListener WiiListener;
    private CsaExperiment csa;
    /// <summary>
    /// Toggled by the Z key. True switches to desktop mode and false switches back to XIM mode.
    /// </summary>
    private bool desktopSwitch = false;
    private SpriteRenderer rende;
    /// <summary>
    /// Children of "NaturalKeyboard" that form the second keyboard ring. Each name matches an
    /// FCircleSelected value (12, 2, 3, 4, 6, 8, 9, 10) and is shown by showSecondKeyboard.
    /// </summary>
    private GameObject circle12p, circle2p , circle3p, circle4p, circle6p, circle8p, circle9p, circle10p;
    private GameObject NK, FC;
    private UnityEngine.UI.Text searchT;
    private Legend myLegend;

	/// <summary>
	/// Refreshed every frame from GrapherSignals.EDR_Value, but only while a right GloveListener
	/// exists.
	/// </summary>
	public float EDAvalue;
	public float leftEDAvalue;
	public float leftGloveRotation;
	public float rightGloveRotation;

    [HideInInspector]
	public float HRvalue;
	/// <summary>
	/// Set to 1 when the fourth element of a left-glove grab bottle is "Grabbed", and to 0 for any
	/// other text.
	/// </summary>
	private int leftGrabbedValue=0;

    /// <summary>
    /// Counts UDP fragments from Matlab. Four fragments are joined into one MatlabMsg, then the
    /// count starts again at zero.
    /// </summary>
    int MatlabMsgCtr = 0;
    SendEventsAndStreams sendEventsAndStreams;
    public bool touch = false;
    /// <summary>
    /// Time of the last Leap "R_UnGrabbed". LeapGestureHandler ignores a touch that comes within
    /// one second of it.
    /// </summary>
    private DateTime timeNavRelease;
    /// <summary>
    /// Last complete Matlab reply. Both matlabDataHandler and matlabDataHandlerUdp write it, and
    /// the later write wins.
    /// </summary>
    public static string MatlabMsg = string.Empty;
    private static string MatlabMsgTmp = string.Empty;
    /// <summary>
    /// Written by the Kinect, Leap and WiiMote handlers. Whichever handler runs last decides the
    /// state.
    /// </summary>
    public static HAND_STATES_SELECTION handStateSelection;
	public static HAND_STATES_NAV handStateNav;
	public static SCENE_STATES currentScene;
	[HideInInspector]
	public string gesture;

    /// <summary>
    /// Numbering starts at 3, so the X-key cycle in Update subtracts XIM before taking the modulo
    /// and adds it back afterwards.
    /// </summary>
    public enum DISPLAY_TYPE
    {
        XIM = 3,
        PXIM_QUAVENOR,
        DESKTOP,
    }

    public enum HAND_STATES_NAV
	{
		DEFAULT = 0,
		GRAB
	}

	public enum HAND_STATES_SELECTION
	{
		DEFAULT = 0,
		CUSTOM, 
		GRAB, 
		TOUCH, 
		TOUCH_RELEASE, 
		POINT
	}

    private Vector3 headRotation = Vector3.zero;
    public KinectSkeleton skeleton;
    /// <summary>
    /// Starts at DESKTOP and is replaced in Awake from configuration. The Z and X keys can change
    /// it later at runtime.
    /// </summary>
    [HideInInspector] public DISPLAY_TYPE xim = DISPLAY_TYPE.DESKTOP;
    public WiiMoteControlls WiiMote;
    private bool  gestureRecv;
    public int screenNumber;

    int[] testSalience = { 20};    
    public CameraNavigation cn;
    public GameObject cf;
    /// <summary>
    /// Assigned in the inspector, then replaced on the START frame with the controller from the
    /// "ConnectomeRoot" Connectome. Calls made before that frame use the inspector value.
    /// </summary>
    public GraphViewerController cc;
    public GameObject connectomeGO;
    public GameObject environmentGO;
    public GameObject environmentPximGO;
    public GameObject environmentDesktopGO;
    public GameObject guiGO;
    public GameObject canvasDesktop;
	public GameObject canvasXIM;
    private SpeechEngine speechEngine;
	private IqrSender iqr;
    private Selection selection;
	/// <summary>
	/// Flipped by the iPad "sonification:switch" command. It tells which of the two audio sets is
	/// playing: the per-area sources or the CsaAudioController.
	/// </summary>
	private bool sonificationOn = false;
	private float timer;
    private Sonification sonification;
	private CsaAudioController csaSonification;
	private bool init = false;
	/// <summary>
	/// Either "right" or "left". It forms object names such as "frontal_right_area" for playback
	/// and volume commands.
	/// </summary>
	private string hemisphere = "right";
	/// <summary>
	/// Written by eyeTrackerPosHandler and read by the eye-tracker map methods.
	/// </summary>
	public Vector2 eyeGaze = Vector2.zero;
	public Vector3 leapStreamHand = Vector3.zero;
	public Vector2 leapStreamPointer = Vector2.zero;
	private bool matlabReady = false;
	/// <summary>
	/// timeToCalcModularity and the two flags below delay the Matlab "M" request. A "0" reply sets
	/// calculateModularity. The next Update records the time and arms calculateModularity2, and
	/// once 0.2 s have passed Update calls CalculateModularity(true).
	/// </summary>
	private float timeToCalcModularity;
	private bool calculateModularity = false;
	private bool calculateModularity2 = false;
	private Vibrotactile haptic;

    /// <summary>
    /// Refreshed in Update whenever the skeleton handler has set kinectNewMsg. receivingKinect
    /// becomes false once more than 0.4 s pass without a skeleton, and this is checked only in
    /// Kinect pointing mode.
    /// </summary>
    private float lastKinectMsgTime;
	public bool receivingKinect;
	private bool kinectNewMsg;
	private bool initAtlas = false;
    private bool rfNotInit = true;
    private bool guiVisible = true;
	/// <summary>
	/// Set with speechCommand by SpeechListenerHandler. Nothing in this class sets it back to
	/// false.
	/// </summary>
	public bool speechCommandReceived = false;
	public string speechCommand = string.Empty;
	/// <summary>
	/// Pending messages stored by the UDP handlers and cleared by Update after processing. Only the
	/// last message that arrives between two frames is processed, because each new one overwrites
	/// the previous.
	/// </summary>
	private string ipadMessage = string.Empty;
	private string activityMessage = string.Empty;
	private string WiiMoteMessage = string.Empty;

    /// <summary>
    /// Grows by 998 values for each valid activity message. This class never clears it.
    /// </summary>
    public List<float> nodeActivity = new List<float>();
    /// <summary>
    /// Camera command taken from iPad remote commands: 0 stop, 1 rotationUP, 2 rotationDown, 3
    /// rotationLeft, 4 rotationRight.
    /// </summary>
    public int cameraInteract = 0;
    /// <summary>
    /// Clamp ranges and offsets used by MapNavigation. initSensorMappings replaces the limits and
    /// offsets from configuration, except kinectXOffset.
    /// </summary>
    public int kinectXLimit = 500;
	public int kinectXOffset = 50;
    private int kinectYLimit = 1500;
    private int kinectYoffset = 400;
    private int kinectZLimit = 500;
    private int kinectZoffset = 2100;
    private int kinectWLimit = 900;
    public float wiimoteX = 0.5f;
	/// <summary>
	/// Screen geometry for XIMScreenIntersection. rz is the depth of the screen plane, lx and rx
	/// bound the horizontal range, and top and bottom set the vertical span. acc is the tilt in
	/// degrees used by KinectOrientationCorrect.
	/// </summary>
	public float rz;
	public float lx;
    public float rx;
    public float wiimoteY;
    public float acc;
    public float top;
    public float bottom;
	/// <summary>
	/// Response curves, evaluated on signed values. For a negative input, the map methods negate
	/// the curve's value at that negative point.
	/// </summary>
	public AnimationCurve		xCorrect;
	public AnimationCurve		yCorrect;
	public AnimationCurve		zCorrect;
	public AnimationCurve		xCorrectLeap;
	public AnimationCurve		yCorrectLeap;
	public AnimationCurve		zCorrectLeap;
	public AnimationCurve		wCorrectLeap;
    /// <summary>
    /// A 1x1 red texture built in initSensorMappings and stretched by OnGUI into a warning bar.
    /// </summary>
    Texture2D textureWarningKinect;
    /// <summary>
    /// Keyboard state for selectCircle. circle1 means the first ring is active and circle2 the
    /// second. A selection of 0 means nothing is chosen, and texto collects the typed characters.
    /// </summary>
    private bool circle1 = true, circle2 = false;
    private int FCircleSelected = 0, SCircleSelected = 0;
    private string texto = string.Empty;
    /// <summary>
    /// Joystick thresholds for the first ring: max and min mark the far edges, and center_min to
    /// center_max is the middle band of the other axis.
    /// </summary>
    private float max = 0.85f, min = 0.15f, center_max = 0.6f, center_min = 0.4f;

    void StartAdapter()
    {

    }

    void UpdateAdapter()
    {
        
    }

    /// <summary>
    /// Reads "displayType" from configuration, and any value other than "XIM" or "PXIM_QUAVENOR"
    /// gives DESKTOP. Unity runs Awake before Start, so Start's canvas choice already sees this
    /// value.
    /// </summary>
    void Awake()
    {
        ConfigurationManager.Load();
        string displayType = ConfigurationManager.currentConfig.getSetting("displayType");
        switch (displayType)
        {
            case "XIM":
                xim = DISPLAY_TYPE.XIM;
                break;
            case "PXIM_QUAVENOR":
                xim = DISPLAY_TYPE.PXIM_QUAVENOR;
                break;
            default:
                xim = DISPLAY_TYPE.DESKTOP;
                break;
        }
        Debug.Log("DISPLAY TYPE: " + xim);
    }
 
	// Use this for initialization
    void Start()
    {
        // Start expects "NaturalKeyboard" and its eight circle children in the scene. If any are
        // missing, the transform access here throws before any listener is subscribed.
        NK = GameObject.Find("NaturalKeyboard");
        FC = GameObject.Find("First");
        circle12p = NK.transform.Find("circle12p").gameObject;
        circle2p = NK.transform.Find("circle2p").gameObject;
        circle3p = NK.transform.Find("circle3p").gameObject;
        circle4p = NK.transform.Find("circle4p").gameObject;
        circle6p = NK.transform.Find("circle6p").gameObject;
        circle8p = NK.transform.Find("circle8p").gameObject;
        circle9p = NK.transform.Find("circle9p").gameObject;
        circle10p = NK.transform.Find("circle10p").gameObject;
        GameObject gui = GameObject.Find("GUI");
        // The Legend on "GUI" receives the typed text and runs the search in selectCircle.
        myLegend = gui.GetComponent<Legend>();
        // Starting the release time now means a Leap touch in the first second after Start is
        // ignored.
        timeNavRelease = DateTime.Now;
        timeToCalcModularity = Time.time;
		timer = Time.time;
        skeleton = new KinectSkeleton();
        WiiMote = new WiiMoteControlls();
        headRotation = Vector3.zero;
        cn = GameObject.Find("XIM_TrackerCameraCenter").GetComponent<CameraNavigation>();
		speechEngine = GameObject.Find("Effectors").GetComponent ("SpeechEngine") as SpeechEngine;
		iqr = GameObject.Find("Effectors").GetComponent ("IqrSender") as IqrSender;
		selection = GameObject.Find ("Interaction").GetComponent<Selection> ();
        if (sonification == null)
        {
            sonification = GameObject.Find ("Sonification").GetComponent ("Sonification") as Sonification;
        }
		csaSonification = GameObject.Find ("CsaSoundControl").GetComponent ("CsaAudioController") as CsaAudioController;
		haptic = GameObject.Find("Effectors").GetComponent<Vibrotactile>();
		// All listeners live on "Sensors". GetComponent returns null for a component that is
		// absent, which is why each subscription below is guarded.
		kinect = GameObject.Find("Sensors").GetComponent ("KinectListener") as KinectListener;
        eyeTracker = GameObject.Find("Sensors").GetComponent("EyeTrackerListener") as EyeTrackerListener;
        matlabIn = GameObject.Find("Sensors").GetComponent("MatlabListener") as MatlabListener;
        matlabInUdp = GameObject.Find("Sensors").GetComponent("MatlabListenerUDP") as MatlabListenerUDP;
        speechListener = GameObject.Find("Sensors").GetComponent("SpeechListener") as SpeechListener;
        sendEventsAndStreams = GameObject.Find("Sensors").GetComponent<SendEventsAndStreams>();
        leap = GameObject.Find("Sensors").GetComponent("LeapListener") as LeapListener;
        iPadListener = GameObject.Find("Sensors").GetComponent<UDPlistener>();
        activityListener = GameObject.Find("Sensors").GetComponent<ActivityListener>();
        WiiListener = GameObject.Find("Sensors").GetComponent<WiiMoteListener>();
        glove = GameObject.Find("Sensors").GetComponent<GloveListener>();
        leftGlove = GameObject.Find("Sensors").GetComponent<LeftGloveListener>();
        TornenoListener torneno = GameObject.Find("Sensors").GetComponent<TornenoListener>();

        // Handlers are attached once in Start, and this class never removes them.
        if(kinect!=null)
		{
			kinect.kinectSkeletonData += new KinectEventHandler(KinectSkeletonDataHandler);
			kinect.kinectGestureEvent += new KinectEventHandler(KinectGestureEventHandler);
		}
		if(eyeTracker!=null)
		{
			eyeTracker.eyeTrackerPos += new EyeTrackertEventHandler(eyeTrackerPosHandler);
		}
        if(matlabIn!=null)
        {
            matlabIn.MatlabData += new MatlabEventHandler(matlabDataHandler);
        }
        if (matlabInUdp != null)
        {
            matlabInUdp.MatlabData += new MatlabEventHandlerUDP(matlabDataHandlerUdp);
        }
        
        if(speechListener!=null)
        {
            speechListener.speechCommand += new SpeechListenerEventHandler(SpeechListenerHandler);
        }
        if (leap != null)
        {
            leap.leapStreamHand += new LeapEventHandler(LeapStreamHandHandler);
            leap.leapStreamPointer += new LeapEventHandler(LeapStreamPointerHandler);
            leap.leapGesture += new LeapEventHandler(LeapGestureHandler);
        }
        if(iPadListener != null)
        {
            iPadListener.iPadData += new iPadControlEventHandlerUDP(iPadDataHandler);
        }
        if(activityListener != null)
        {
            activityListener.activityData += new ActivityListener.ActivityEventHandlerUDP(activityDataHandler);
        }
        if(WiiListener != null)
        {
            WiiListener.WiiMoteData += new WiiMoteControlEventHandlerUDP(WiiMoteDataHandler);
        }
        if (leftGlove != null)
        {
            leftGlove.gloveEventGsr += new LeftGloveEventGsrHandler(LeftGloveGsrHandler);
            leftGlove.gloveEventGrab += new LeftGloveEventGrabHandler(LeftGloveGrabHandler);
        }
        if (torneno != null)
        {
            torneno.TornenotEvent += TornenoEventHandler;
        }
        // Runs after the subscriptions. It reloads configuration and replaces the Kinect defaults
        // declared on the fields.
        initSensorMappings();

        lastKinectMsgTime = Time.time;
        // Only one of the two canvases is active, chosen from the display type set in Awake.
        if(xim== DISPLAY_TYPE.DESKTOP)
        {
            canvasDesktop.SetActive(true);
            canvasXIM.SetActive(false);
        }
        else
        {
            canvasDesktop.SetActive(false);
			canvasXIM.SetActive (true);
        }
    }

    /// <summary>
    /// These three UDP handlers only store the text. Parsing happens in Update, where the message
    /// is processed once and then cleared.
    /// </summary>
    void iPadDataHandler(string mesg)
    {
        ipadMessage = mesg;
    }

    void activityDataHandler(string mesg)
    {
        activityMessage = mesg;
    }

    void WiiMoteDataHandler(string mesg)
    {
        WiiMoteMessage = mesg;
    }

    /// <summary>
    /// Called only in the NEUROSCIENCE scene. F1 to F5 load simulations 0 to 4 and Space starts the
    /// simulation; these are the same calls as the iPad "simulation" commands. Keys 1 to 4 select
    /// keyboard, Kinect, Leap and WiiMote input through HCI_Hub.
    /// </summary>
    void KeyHandler()
    {
        if (Input.GetKeyUp(KeyCode.F1))
            cc.CurrentGV.gp.LoadSimulation(0);
        if (Input.GetKeyUp(KeyCode.F2))
            cc.CurrentGV.gp.LoadSimulation(1);
        if (Input.GetKeyUp(KeyCode.F3))
            cc.CurrentGV.gp.LoadSimulation(2);
        if (Input.GetKeyUp(KeyCode.F4))
            cc.CurrentGV.gp.LoadSimulation(3);
        if (Input.GetKeyUp(KeyCode.F5))
            cc.CurrentGV.gp.LoadSimulation(4);
        if (Input.GetKeyUp(KeyCode.Space))
            cc.CurrentGV.gp.StartSimulation();
        if (Input.GetKeyUp(KeyCode.Alpha4))
            HCI_Hub.Instance.SetWiiMote();
        if (Input.GetKeyUp(KeyCode.Alpha1))
            HCI_Hub.Instance.SetKeyboard();
        if (Input.GetKeyUp(KeyCode.Alpha2))
            HCI_Hub.Instance.SetKinect();
        if (Input.GetKeyUp(KeyCode.Alpha3))
            HCI_Hub.Instance.SetLeap();
    }

	// Update is called once per frame
	void Update()
    {
        // Runs every frame, but only when a right glove listener was found in Start.
        if (glove != null)
            EDAvalue = GrapherSignals.EDR_Value;
        // Parsed on the main thread, and cleared so the same WiiMote state is not applied again
        // next frame.
        if (WiiMoteMessage != string.Empty)
        {
            WiiMoteControllsHandler(WiiMoteMessage);
            WiiMoteMessage = string.Empty;
        }
        if (activityMessage != string.Empty)
        {
            // The activity message is a comma list. The first field is skipped and fields 1 to 998
            // are parsed, so at least 999 fields are needed. If any field fails to parse, the
            // whole message is dropped, so nodeActivity only ever grows by complete blocks of 998.
            string[] parsedStringActivity = activityMessage.Split(',');
            activityMessage = string.Empty;
            if (parsedStringActivity.Length > 998)
            {
                List<float> activityValues = new List<float>();
                for (int i = 1; i <= 998; i++)
                {
                    float value;
                    if (!float.TryParse(parsedStringActivity[i], out value))
                    {
                        activityValues = null;
                        break;
                    }
                    activityValues.Add(value);
                }
                if (activityValues != null)
                {
                    nodeActivity.AddRange(activityValues);
                }
            }
        }

        // iPad messages are colon separated. "…:on" or "…:off" turns Perlin noise on or off for
        // nodes 1 to 998 whatever the first field says; "noise:on" is an example.
        if(ipadMessage!=string.Empty)
        {
            string[] parsedStringIpad = ipadMessage.Split(':');
            if (parsedStringIpad.Length > 1 && parsedStringIpad[1] == "on")
            {
                Debug.Log("noise on");
                for (int i = 1; i <= 998; i++)
                {
                    cc.CurrentGV.gm.Nodes[i].AllowPerlin = true;
                }
                    
            }

            if (parsedStringIpad.Length > 1 && parsedStringIpad[1] == "off")
            {
                Debug.Log("noise off");
                for (int i = 1; i <= 998; i++)
                {
                    cc.CurrentGV.gm.Nodes[i].AllowPerlin = false;
                }
            }

            // Remote commands have the form "remoteCommand:<group>:<action>[:<value>]". The camera
            // actions are checked whatever the group is, so "remoteCommand:camera:rotationLeft"
            // sets cameraInteract to 3.
            if (parsedStringIpad.Length > 2 && parsedStringIpad[0] == "remoteCommand")
            {
                if (parsedStringIpad[2] == "rotationUP")
                    cameraInteract = 1;
                if (parsedStringIpad[2] == "rotationDown")
                    cameraInteract = 2;
                if (parsedStringIpad[2] == "rotationLeft")
                    cameraInteract = 3;
                if (parsedStringIpad[2] == "rotationRight")
                    cameraInteract = 4;
                if (parsedStringIpad[2] == "stop")
                    cameraInteract = 0;

                if(parsedStringIpad[1]=="controls")
                {
                    if(parsedStringIpad[2]=="kinect")
                    {
                        HCI_Hub.Instance.SetKinect();
                    }
                    if(parsedStringIpad[2]=="keyboard")
                    {
                        HCI_Hub.Instance.SetKeyboard();
                    }
                    if(parsedStringIpad[2]=="viz")
                    {
                    }
                    if(parsedStringIpad[2]=="complexity")
                    {
                        int level = 4;
                        if (parsedStringIpad.Length > 3 && Int32.TryParse(parsedStringIpad[3], out level))
                        {
                        }
                    }
                }

                if(parsedStringIpad[1]=="network")
                {
                    if(parsedStringIpad[2]=="send")
                    {
                    }
                    if(parsedStringIpad[2]=="receive")
                    {
                    }
                    if(parsedStringIpad[2]=="disconnect")
                    {
                    }
                }

                // noise1 to noise3 load simulations 0 to 2, stroke loads 3 and tms loads 4,
                // matching F1 to F5 in KeyHandler.
                if(parsedStringIpad[1]=="simulation")
                {
                    if(parsedStringIpad[2]=="switch")
                    {
                        cc.CurrentGV.gp.StartSimulation();
                    }
                    if(parsedStringIpad[2]=="noise1")
                    {
                        cc.CurrentGV.gp.LoadSimulation(0);
                    }
                    if (parsedStringIpad[2] == "noise2")
                    {
                        cc.CurrentGV.gp.LoadSimulation(1);
                    }
                    if (parsedStringIpad[2] == "noise3")
                    {
                        cc.CurrentGV.gp.LoadSimulation(2);
                    }
                    if (parsedStringIpad[2] == "stroke")
                    {
                        cc.CurrentGV.gp.LoadSimulation(3);
                    }
                    if (parsedStringIpad[2] == "tms")
                    {
                        cc.CurrentGV.gp.LoadSimulation(4);
                    }
                }

                if(parsedStringIpad[1] == "sonification")
                {
                    // Turning the switch on stops the CsaAudioController and plays the five area
                    // sources of the current hemisphere; turning it off does the reverse. Every
                    // named object must exist, or Find returns null and the call throws.
                    if(parsedStringIpad[2]== "switch")
                    {
                        if(!sonificationOn)
                        {
                            GameObject.Find("CsaSoundControl").GetComponent<CsaAudioController>().Stop();
                            GameObject.Find("frontal_"+hemisphere+"_area").GetComponent<AudioSource>().Play();
                            GameObject.Find("temporal_" + hemisphere + "_area").GetComponent<AudioSource>().Play();
                            GameObject.Find("parietal_" + hemisphere + "_area").GetComponent<AudioSource>().Play();
                            GameObject.Find("occipital_" + hemisphere + "_area").GetComponent<AudioSource>().Play();
                            GameObject.Find("cingulate_" + hemisphere + "_area").GetComponent<AudioSource>().Play();
                            sonificationOn = !sonificationOn;
                        }
                        else
                        {
                            GameObject.Find("CsaSoundControl").GetComponent<CsaAudioController>().Play();
                            GameObject.Find("frontal_" + hemisphere + "_area").GetComponent<AudioSource>().Stop();
                            GameObject.Find("temporal_" + hemisphere + "_area").GetComponent<AudioSource>().Stop();
                            GameObject.Find("parietal_" + hemisphere + "_area").GetComponent<AudioSource>().Stop();
                            GameObject.Find("occipital_" + hemisphere + "_area").GetComponent<AudioSource>().Stop();
                            GameObject.Find("cingulate_" + hemisphere + "_area").GetComponent<AudioSource>().Stop();
                            sonificationOn = !sonificationOn;
                        }
                    }
                    if(parsedStringIpad[2]== "left")
                    {
                        hemisphere = "left";
                    }
                    if(parsedStringIpad[2]== "right")
                    {
                        hemisphere = "right";
                    }
                    // The volume comes from the fourth field, so
                    // "remoteCommand:sonification:frontal:0.5" sets the frontal source of the
                    // current hemisphere to 0.5.
                    if(parsedStringIpad[2] == "frontal")
                    {
                        SetAreaVolume("frontal", parsedStringIpad);
                    }
                    if(parsedStringIpad[2] == "temporal")
                    {
                        SetAreaVolume("temporal", parsedStringIpad);
                    }
                    if(parsedStringIpad[2] == "parietal")
                    {
                        SetAreaVolume("parietal", parsedStringIpad);
                    }
                    if(parsedStringIpad[2] == "occipital")
                    {
                        SetAreaVolume("occipital", parsedStringIpad);
                    }
                    if(parsedStringIpad[2] == "cingulate")
                    {
                        SetAreaVolume("cingulate", parsedStringIpad);
                    }
                }
            }
            // Cleared only after all branches have run, so each iPad message is acted on in one
            // frame.
            ipadMessage = string.Empty;
        }

		if (lastKinectMsgTime > 2 && !initAtlas) 
		{
			initAtlas = true;
		}

		// GetKey is true for every frame the key is held, so holding Escape calls Quit repeatedly.
		if (Input.GetKey(KeyCode.Escape))
        {
			Application.Quit();
        }

        // Kinect liveness is tracked only in Kinect pointing mode. For example, with the last
        // skeleton at t=10.0, at t=10.5 the gap of 0.5 s is over 0.4, so receivingKinect becomes
        // false until the next skeleton arrives.
        if(HCI_Hub.Instance.hciMode == HCI_Hub.HCI_MODES.SSI_KINECT_POINTING)
        {
            if (kinectNewMsg)
            {
                lastKinectMsgTime = Time.time;
                kinectNewMsg = false;
            }

            if (((Time.time - lastKinectMsgTime) > 0.4f))
            {
                receivingKinect = false;
            }
            else
            {
                receivingKinect = true;
            }
        }

        // Z switches between desktop (camera mode 2) and XIM (camera mode 0). It does not change
        // environmentPximGO.
        if (Input.GetKeyUp(KeyCode.Z))
        {
            desktopSwitch = !desktopSwitch;
            if(desktopSwitch)
            {
                xim = DISPLAY_TYPE.DESKTOP;
                environmentGO.SetActive(false);
                environmentDesktopGO.SetActive(true);
                XIM_CameraSelector camera = GameObject.Find("Main").GetComponent<XIM_CameraSelector>();
                camera.switchXimMode(2);
                GameObject.Find("GUI").GetComponent<DisplayModeGUI>().ShowLabel();
            }
            else
            {
                xim = DISPLAY_TYPE.XIM;
                environmentGO.SetActive(true);
                environmentDesktopGO.SetActive(false);
                XIM_CameraSelector camera = GameObject.Find("Main").GetComponent<XIM_CameraSelector>();
                camera.switchXimMode(0);
                GameObject.Find("GUI").GetComponent<DisplayModeGUI>().ShowLabel();
            }
            guiGO.GetComponent<Legend>().enabled = true;
        }
        if (Input.GetKeyUp(KeyCode.X))
        {
            // X cycles through the three display types. XIM (3) gives (0+1)%3+3 = 4,
            // PXIM_QUAVENOR; 4 gives 5, DESKTOP; 5 gives (2+1)%3+3 = 3, back to XIM.
            xim = (DISPLAY_TYPE)(((int)xim - (int)DISPLAY_TYPE.XIM + 1) % 3 + (int)DISPLAY_TYPE.XIM);
            XIM_CameraSelector camera = GameObject.Find("Main").GetComponent<XIM_CameraSelector>();
            camera.switchXimMode(xim == DISPLAY_TYPE.XIM ? 0 : 2);
          
            GameObject.Find("GUI").GetComponent<DisplayModeGUI>().ShowLabel();

            // Exactly one environment object stays active, the one matching the new display type.
            environmentGO.SetActive(xim == DISPLAY_TYPE.XIM);
            environmentPximGO.SetActive(xim == DISPLAY_TYPE.PXIM_QUAVENOR);
            environmentDesktopGO.SetActive(xim == DISPLAY_TYPE.DESKTOP);

            guiGO.GetComponent<Legend>().enabled = true;
        }

        if (Input.GetKeyUp(KeyCode.F11))
            cf.SetActive(!cf.activeSelf);


        // One-time scene setup on the first frame. It activates the connectome, the environment
        // for the current display type, and the GUI and selection components. It also takes cc
        // from the Connectome.
        if (currentScene == SCENE_STATES.START)
        {
            timer = Time.time;
            currentScene = SCENE_STATES.NEUROSCIENCE;
            connectomeGO.SetActive(true);
            if(xim==DISPLAY_TYPE.XIM)
                environmentGO.SetActive(true);
            if (xim == DISPLAY_TYPE.PXIM_QUAVENOR)
                environmentPximGO.SetActive(true);
            if (xim == DISPLAY_TYPE.DESKTOP)
                environmentDesktopGO.SetActive(true);

            guiGO.GetComponent<Legend>().enabled = true;
            guiGO.GetComponent<PointerNeuroscience>().enabled = true;
            guiGO.GetComponent<FobiaGUI>().enabled = true;
            cc = GameObject.Find("ConnectomeRoot").GetComponent<Connectome>().cc;
            GameObject.Find("Interaction").GetComponent<Selection>().enabled = true;
        }

        if (currentScene == SCENE_STATES.NEUROSCIENCE)
        {
            if (!init)
                init = true;
            if (Input.GetKeyUp(KeyCode.G))
            {
                ShowHideGUI();
            }
            if (Input.GetKeyUp(KeyCode.I))
            {
                switchIpadVersion();
            }
            KeyHandler();
        }
		// First step of the modularity delay: it records the time and arms the second flag.
		if (calculateModularity) 
		{
			calculateModularity = false;
			timeToCalcModularity = Time.time;
			calculateModularity2 = true;
		}
		// Second step: 0.2 s after the "0" reply, the "M" command is sent and the flag is cleared.
		if (calculateModularity2 && Time.time - timeToCalcModularity > 0.2f) 
		{
			CalculateModularity(true);
			calculateModularity2 = false;
		}
	}	

    /// <summary>
    /// Sets the volume of one area source in the current hemisphere. If the fourth field is missing
    /// or not a float, the message is ignored.
    /// </summary>
    private void SetAreaVolume(string area, string[] parsed)
    {
        float volume;
        if (parsed.Length > 3 && float.TryParse(parsed[3], out volume))
        {
            GameObject.Find(area + "_" + hemisphere + "_area").GetComponent<AudioSource>().volume = volume;
        }
    }

	/// <summary>
	/// Delegates to Selection.Reset, then writes "Reset" to the log.
	/// </summary>
	public void RefocusHigh()
	{
		selection.Reset ();
        Debug.Log("Reset");
	}

	/// <summary>
	/// Flips GUI visibility. The legend and Selection.guiOn follow it, along with the one
	/// environment object that matches the current display type.
	/// </summary>
	public void ShowHideGUI()
	{
        guiVisible = !guiVisible;
		guiGO.GetComponent<Legend>().enabled = guiVisible;
		Selection.guiOn = guiVisible;
        if(xim==DISPLAY_TYPE.PXIM_QUAVENOR)
        {
            environmentPximGO.SetActive(guiVisible);
        }
        else
        {
            if(xim==DISPLAY_TYPE.DESKTOP)
            {
                environmentDesktopGO.SetActive(guiVisible);
            }
            else
            {
                environmentGO.SetActive(guiVisible);
            }
        }
	}

    /// <summary>
    /// Same as ShowHideGUI, except visibility is always forced to false.
    /// </summary>
    public void HideGUI()
    {
        guiVisible = false;
        guiGO.GetComponent<Legend>().enabled = guiVisible;
        Selection.guiOn = guiVisible;
        if (xim == DISPLAY_TYPE.PXIM_QUAVENOR)
        {
            environmentPximGO.SetActive(guiVisible);
        }
        else
        {
            if (xim == DISPLAY_TYPE.DESKTOP)
            {
                environmentDesktopGO.SetActive(guiVisible);
            }
            else
            {
                environmentGO.SetActive(guiVisible);
            }
        }
    }

    /// <summary>
    /// Sets the edge parameters before asking the controller to show the edges.
    /// </summary>
    public void displayEdges(){
        cc.SetEdgesParameters(0.06f, 0.092f, 0.03f);
        cc.DisplayEdges(true);
    }

    public void hideEdges()
    {
        cc.HideEdges();
    }

    /// <summary>
    /// These salience helpers pass straight through to the current graph view's model.
    /// </summary>
    public void ResetSalientArea()
    {
        cc.CurrentGV.gm.ResetSalientNodes();
    }

    public void MarkAreaAsLowSalient(List<int> nodeList)
    {
        cc.CurrentGV.gm.MarkNodeAsLowSalient(nodeList);
    }

    public void MarkAreaAsHighSalient(List<int> nodeList)
    {
        cc.CurrentGV.gm.MarkNodeAsHighSalient(nodeList);
    }

    public void OccludeInformation(int level)
    {
        guiGO.GetComponent<FobiaGUI>().Occlude(level);
    }

	public void Speak(string msg)
	{
		speechEngine.Speak (msg);
	}

	public void SetNavigationSpeed(HCI_Hub.EMBODIED_SPEED level)
	{
		HCI_Hub.Instance.SetEmbodiedNavSpeed (level);
	}

	public void SetPointerSpeed(HCI_Hub.POINTER_SPEED level)
	{
		HCI_Hub.Instance.SetPointerSpeed (level);
	}

	public void SetSonificationArousal(CsaAudioController.ArousalState level)
	{
		csaSonification.SetArousal (level);
	}

	public void SetSonificationLocation(CsaAudioController.Location loc)
	{
		csaSonification.SetLocation (loc);
	}

	public void SendActivityToSonification(float activity)
	{
        if (sonification != null)
        {
            sonification.SetSonificationController("activity", activity);
        }
	}

	public void SendMessageToIQR(float msg)
	{
		iqr.Send (msg);
	}

	/// <summary>
	/// Sends "A" to Matlab. When Matlab answers "0", matlabDataHandler sets calculateModularity,
	/// and Update then sends "M" after 0.2 s.
	/// </summary>
	public void PrepareMatlab()
	{		
		matlabReady = true;
		string prepareData = string.Empty; 		
		prepareData = "A";		
		MatlabListener.sendCommandToMatlab (prepareData, string.Empty);
		Debug.Log ("Preparing dataset in Matlab "+prepareData);
	}

	/// <summary>
	/// Called with false, it only prepares the data. Update calls it with true, which sends the "M"
	/// request.
	/// </summary>
	public void CalculateModularity(bool prepared)
	{
		if (!prepared) 
		{
			PrepareMatlab();
		} 
		else 
		{
			MatlabListener.sendCommandToMatlab ("M", string.Empty);
			Debug.Log ("Modularity");
		}
	}

	private void OnCsaMsg(Bottle bottle)
	{
	}

    /// <summary>
    /// The first bottle element is the reply. "0" starts the modularity request, and any other
    /// value becomes MatlabMsg.
    /// </summary>
    void matlabDataHandler(Bottle bottle)
    {
        Debug.Log(bottle.get(0).toString());
        if(bottle.get(0).toString()== "0")
        {
            calculateModularity = true;
        }
        if (bottle.get(0).toString() != "0")
        {
            MatlabMsg = bottle.get(0).toString();        
        }
    }

    /// <summary>
    /// Joins UDP fragments in arrival order. For example, "ab", "c", "d", "e" produce MatlabMsg
    /// "abcde" on the fourth call, and the buffer and counter are then cleared.
    /// </summary>
    void matlabDataHandlerUdp(string msg)
    {
        if (MatlabMsgCtr < 4)
        {
            MatlabMsgTmp += msg;
            MatlabMsgCtr++;
            if (MatlabMsgCtr == 4)
            {
                MatlabMsg = MatlabMsgTmp;
                MatlabMsgTmp = string.Empty;
                MatlabMsgCtr = 0;
            }
        }
    }

    /// <summary>
    /// Unlike the Leap handler, this one runs in any HCI mode. "R_Grabbed" sets both hand states to
    /// GRAB, "R_UnGrabbed" sets both back to DEFAULT, and any other gesture is ignored.
    /// </summary>
    void KinectGestureEventHandler(Bottle bottle)
    {
        string gesture;
        gesture = bottle.get(0).toString();        
        
        if (gesture == "R_Grabbed")
        {
            handStateSelection = HAND_STATES_SELECTION.GRAB;
            handStateNav = HAND_STATES_NAV.GRAB;
        }
        if (gesture == "R_UnGrabbed")
        {
            handStateSelection = HAND_STATES_SELECTION.DEFAULT;
            handStateNav = HAND_STATES_NAV.DEFAULT;
        }
    }
    /// <summary>
    /// Reads 60 doubles, three per joint for 20 joints, in the order written below, so the bottle
    /// must hold at least 60 values. It then raises kinectNewMsg so Update can refresh the liveness
    /// time.
    /// </summary>
    void KinectSkeletonDataHandler(Bottle bottle)
    {
        skeleton.HIP_CENTER = new Vector3((float)bottle.get(0).asDouble(), (float)bottle.get(1).asDouble(), (float)bottle.get(2).asDouble());
        skeleton.SPINE = new Vector3((float)bottle.get(3).asDouble(), (float)bottle.get(4).asDouble(), (float)bottle.get(5).asDouble());
        skeleton.SHOULDER_CENTER = new Vector3((float)bottle.get(6).asDouble(), (float)bottle.get(7).asDouble(), (float)bottle.get(8).asDouble());
        skeleton.HEAD = new Vector3((float)bottle.get(9).asDouble(), (float)bottle.get(10).asDouble(), (float)bottle.get(11).asDouble());
        skeleton.SHOULDER_LEFT = new Vector3((float)bottle.get(12).asDouble(), (float)bottle.get(13).asDouble(), (float)bottle.get(14).asDouble());
        skeleton.ELBOW_LEFT = new Vector3((float)bottle.get(15).asDouble(), (float)bottle.get(16).asDouble(), (float)bottle.get(17).asDouble());
        skeleton.WRIST_LEFT = new Vector3((float)bottle.get(18).asDouble(), (float)bottle.get(19).asDouble(), (float)bottle.get(20).asDouble());
        skeleton.HAND_LEFT = new Vector3((float)bottle.get(21).asDouble(), (float)bottle.get(22).asDouble(), (float)bottle.get(23).asDouble());
        skeleton.SHOULDER_RIGHT = new Vector3((float)bottle.get(24).asDouble(), (float)bottle.get(25).asDouble(), (float)bottle.get(26).asDouble());
        skeleton.ELBOW_RIGHT = new Vector3((float)bottle.get(27).asDouble(), (float)bottle.get(28).asDouble(), (float)bottle.get(29).asDouble());
        skeleton.WRIST_RIGHT = new Vector3((float)bottle.get(30).asDouble(), (float)bottle.get(31).asDouble(), (float)bottle.get(32).asDouble());
        skeleton.HAND_RIGHT = new Vector3((float)bottle.get(33).asDouble(), (float)bottle.get(34).asDouble(), (float)bottle.get(35).asDouble());
        skeleton.HIP_LEFT = new Vector3((float)bottle.get(36).asDouble(), (float)bottle.get(37).asDouble(), (float)bottle.get(38).asDouble());
        skeleton.KNEE_LEFT = new Vector3((float)bottle.get(39).asDouble(), (float)bottle.get(40).asDouble(), (float)bottle.get(41).asDouble());
        skeleton.ANKLE_LEFT = new Vector3((float)bottle.get(42).asDouble(), (float)bottle.get(43).asDouble(), (float)bottle.get(44).asDouble());
        skeleton.FOOT_LEFT = new Vector3((float)bottle.get(45).asDouble(), (float)bottle.get(46).asDouble(), (float)bottle.get(47).asDouble());
        skeleton.HIP_RIGHT = new Vector3((float)bottle.get(48).asDouble(), (float)bottle.get(49).asDouble(), (float)bottle.get(50).asDouble());
        skeleton.KNEE_RIGHT = new Vector3((float)bottle.get(51).asDouble(), (float)bottle.get(52).asDouble(), (float)bottle.get(53).asDouble());
        skeleton.ANKLE_RIGHT = new Vector3((float)bottle.get(54).asDouble(), (float)bottle.get(55).asDouble(), (float)bottle.get(56).asDouble());
        skeleton.FOOT_RIGHT = new Vector3((float)bottle.get(57).asDouble(), (float)bottle.get(58).asDouble(), (float)bottle.get(59).asDouble());
        kinectNewMsg = true;
    }

    /// <summary>
    /// The message has eight colon-separated fields: IR x, IR y, A, B, Z, joystick x, joystick y,
    /// C. If there are fewer fields or a needed number fails to parse, the whole message is
    /// ignored.
    /// </summary>
    void WiiMoteControllsHandler(string msg)
    {
        string[] parsed = msg.Split(':');
        float irX, irY, joyX, joyY;
        if (parsed.Length < 8
            || !float.TryParse(parsed[0], out irX)
            || !float.TryParse(parsed[1], out irY)
            || !float.TryParse(parsed[5], out joyX)
            || !float.TryParse(parsed[6], out joyY))
        {
            return;
        }
        WiiMote.IR_X = irX;
        WiiMote.IR_Y = irY;
        // Buttons are matched as the exact text "0.00" or "1.00"; any other text leaves the button
        // as it was. Releasing A resets both hand states to DEFAULT, which B and Z never do.
        if (parsed[2] == "0.00")
        {
            WiiMote.BUTTON_A = false;
            handStateSelection = HAND_STATES_SELECTION.DEFAULT;
            handStateNav = HAND_STATES_NAV.DEFAULT;
        }

        else if (parsed[2] == "1.00")
        {
            WiiMote.BUTTON_A = true;
            WiiMote.BUTTON_B = false;
            WiiMote.BUTTON_Z = false;
            handStateSelection = HAND_STATES_SELECTION.GRAB;
            handStateNav = HAND_STATES_NAV.GRAB;
            WiiMote.NUNCHUK_JOY_X = joyX;
            WiiMote.NUNCHUK_JOY_Y = joyY;
        }
        // B and Z are checked after A, so if a message reports several buttons, the last pressed
        // one wins. For example, "0.5:0.4:1.00:1.00:0.00:0.9:0.5:0.00" leaves B true and A false,
        // even though handStateSelection was already set to GRAB.
        if (parsed[3] == "0.00")
            WiiMote.BUTTON_B = false;
        else if (parsed[3] == "1.00")
        {
            WiiMote.BUTTON_B = true;
            WiiMote.BUTTON_Z = false;
            WiiMote.BUTTON_A = false;
            WiiMote.NUNCHUK_JOY_X = joyX;
            WiiMote.NUNCHUK_JOY_Y = joyY;
        }
        if (parsed[4] == "0.00")
            WiiMote.BUTTON_Z = false;
        else if (parsed[4] == "1.00")
        {
            WiiMote.BUTTON_Z = true;
            WiiMote.BUTTON_A = false;
            WiiMote.BUTTON_B = false;
            WiiMote.NUNCHUK_JOY_Y = joyY;
        }
        if (parsed[7] == "0.00")
            WiiMote.BUTTON_C = false;
        else if (parsed[7] == "1.00")
            WiiMote.BUTTON_C = true;
    }

    /// <summary>
    /// Three doubles give the hand position used by MapNavigationLeap.
    /// </summary>
    void LeapStreamHandHandler(Bottle bottle)
    {
        leapStreamHand.x = (float)bottle.get(0).asDouble();
        leapStreamHand.y = (float)bottle.get(1).asDouble();
        leapStreamHand.z = (float)bottle.get(2).asDouble();
    }
    /// <summary>
    /// Two doubles give the pointer position used by Map_R_Pointer_Leap.
    /// </summary>
    void LeapStreamPointerHandler(Bottle bottle)
    {
        leapStreamPointer.x = (float)bottle.get(0).asDouble();
        leapStreamPointer.y = (float)bottle.get(1).asDouble();
    }
    /// <summary>
    /// Runs only in LEAP mode. Grab and release set the navigation state, and a touch is accepted
    /// only when not grabbing and more than one second after the last release. For example, with a
    /// release at 10.0 s, a touch at 10.8 s is ignored and a touch at 11.2 s selects.
    /// </summary>
    void LeapGestureHandler(Bottle bottle)
    {
        if (HCI_Hub.Instance.hciMode == HCI_Hub.HCI_MODES.LEAP)
        {
            string gesture;
            gesture = bottle.get(0).toString();            
            if (gesture == "R_Grabbed")
            {
                handStateNav = HAND_STATES_NAV.GRAB;
            }
            if (gesture == "R_UnGrabbed")
            {
                handStateNav = HAND_STATES_NAV.DEFAULT;
                timeNavRelease = DateTime.Now;
            }
            if(handStateNav != HAND_STATES_NAV.GRAB)
            {
                if (gesture == "R_touch")
                {
                    if (DateTime.Now.Subtract(timeNavRelease).TotalSeconds > 1f)
                    {
                        handStateSelection = HAND_STATES_SELECTION.GRAB;
                        touch = true;
                    }
                }
                if (gesture == "R_untouch")
                {
                    handStateSelection = HAND_STATES_SELECTION.DEFAULT;
                    touch = false;
                }
            }
        }
    }
    /// <summary>
    /// Stores the first element of the bottle as HRvalue.
    /// </summary>
    void TornenoEventHandler(Bottle bottle)
    {
        HRvalue = (float)bottle.get(0).asDouble();
    }

    void LeftGloveGsrHandler(Bottle bottle)
    {
        leftEDAvalue = (float)bottle.get(0).asDouble();
    }

    void LeftGloveGrabHandler(Bottle bottle)
    {
        leftGrabbedValue = bottle.get(3).toString() == "Grabbed" ? 1 : 0;
    }

    /// <summary>
    /// A real tracker sends the screen number followed by x and y. A simulated one sends only x and
    /// y, and screenNumber keeps its last value.
    /// </summary>
    void eyeTrackerPosHandler(Bottle bottle)
    {
        if (!eyeTracker.isSimulated)
        {
            screenNumber = bottle.get(0).asInt();
            eyeGaze.x = (float)bottle.get(1).asDouble();
            eyeGaze.y = (float)bottle.get(2).asDouble();
        }
        else
        {
            eyeGaze.x = (float)bottle.get(0).asDouble();
            eyeGaze.y = (float)bottle.get(1).asDouble();
        }
    }

    /// <summary>
    /// Stores the first bottle element and raises speechCommandReceived.
    /// </summary>
    void SpeechListenerHandler(Bottle bottle)
    {
        speechCommand = bottle.get(0).toString();
        speechCommandReceived = true;
    }

    /// <summary>
    /// Toggles the legend's iPad layout and sets Selection.guiOn to false.
    /// </summary>
    public void switchIpadVersion()
    {
        Legend l = guiGO.GetComponent<Legend>();
        l.ipadVersion = !l.ipadVersion;
        Selection.guiOn = false;
    }

    /// <summary>
    /// int.Parse throws if a setting is missing or not an integer, which stops Start before the
    /// canvas is chosen.
    /// </summary>
    public void initSensorMappings()
    {
        ConfigurationManager.Load();

        kinectXLimit = int.Parse(ConfigurationManager.currentConfig.getSetting("kinectXLimit"));
        kinectYLimit = int.Parse(ConfigurationManager.currentConfig.getSetting("kinectYLimit"));
        kinectYoffset = int.Parse(ConfigurationManager.currentConfig.getSetting("kinectYoffset"));
        kinectZLimit = int.Parse(ConfigurationManager.currentConfig.getSetting("kinectZLimit"));
        kinectZoffset = int.Parse(ConfigurationManager.currentConfig.getSetting("kinectZoffset"));
        kinectWLimit = int.Parse(ConfigurationManager.currentConfig.getSetting("kinectWLimit"));

        // A 1x1 red pixel. It needs Apply before OnGUI can draw it.
        textureWarningKinect = new Texture2D(1, 1);
        textureWarningKinect.SetPixel(0, 0, Color.red);
        textureWarningKinect.Apply();
    }

    /// <summary>
    /// Casts a ray from the right elbow through the wrist and finds where it meets the screen
    /// plane. The pointer is active only when XIMScreenIntersection reports a hit, and that method
    /// applies the tilt correction itself.
    /// </summary>
    public void Map_R_Pointer(ref Vector2 _pointer, ref bool _pointer_active)
    {
        Vector3 pointingVector1 = skeleton.WRIST_RIGHT;
        Vector3 pointingVector2 = skeleton.ELBOW_RIGHT;
        Vector3 pos = skeleton.HIP_CENTER;
        KinectOrientationCorrect(ref pointingVector1);
        KinectOrientationCorrect(ref pointingVector2);
        KinectOrientationCorrect(ref pos);
        _pointer_active = false;
        if (XIMScreenIntersection(pointingVector1, pointingVector2, ref _pointer))
        {
            _pointer_active = true;
        }
    }

    /// <summary>
    /// Desktop fallback: the mouse position is the pointer, and it is always active.
    /// </summary>
    public void Map_R_Pointer_Standalone(ref Vector2 _pointer, ref bool _pointer_active)
    {
        _pointer = Input.mousePosition;
        _pointer_active = true;
    }

    /// <summary>
    /// Left-arm version of Map_R_Pointer, using the left wrist and elbow.
    /// </summary>
    public void Map_L_Pointer(ref Vector2 _pointer, ref bool _pointer_active)
    {
        Vector3 pointingVector1 = skeleton.WRIST_LEFT;
        Vector3 pointingVector2 = skeleton.ELBOW_LEFT;
        Vector3 pos = skeleton.HIP_CENTER;
        KinectOrientationCorrect(ref pointingVector1);
        KinectOrientationCorrect(ref pointingVector2);
        KinectOrientationCorrect(ref pos);

        _pointer_active = false;
        if (XIMScreenIntersection(pointingVector1, pointingVector2, ref _pointer))
        {
            _pointer_active = true;
        }
    }

    /// <summary>
    /// Turns raw skeleton values into four values shaped by the curves. Each input has a dead zone
    /// or fallback and is then clamped to ±limit and divided, giving a value from -1 to 1.
    /// </summary>
    public void MapNavigation(ref float x, ref float y, ref float z, ref float w)
    {
        // Hip x counts only beyond ±0.5 and only while Kinect data is arriving; otherwise it is 0.
        if ((skeleton.HIP_CENTER.x > 0.5f || skeleton.HIP_CENTER.x < -0.5f) && receivingKinect)
        {
            x = skeleton.HIP_CENTER.x;
		}
		else
		{
			x = 0;;
		}

        // Without hip depth, z falls back to kinectZoffset, which becomes 0 after the offset is
        // subtracted below.
        if (skeleton.HIP_CENTER.z > 0.5f && receivingKinect)
        {
            z = skeleton.HIP_CENTER.z;
        }
        else
        {
            z = kinectZoffset;
        }

        if (skeleton.WRIST_RIGHT.y > 0.5f && receivingKinect)
        {
            y = skeleton.WRIST_RIGHT.y;
        }
        else
        {
            y = 0;
        }

		// The wrist's sideways offset from the hip. It is not gated by receivingKinect.
		w = skeleton.WRIST_RIGHT.x - skeleton.HIP_CENTER.x;
        float fTmp = 0;
		// For example, x = 250 with a limit of 500 gives 0.5 and then xCorrect(0.5). An x of 800
		// clamps to 500 and gives 1.
		fTmp = UnityEngine.Mathf.Min(UnityEngine.Mathf.Max(x, -kinectXLimit), kinectXLimit) / kinectXLimit;

		if (fTmp >= 0) 
		{
			x = xCorrect.Evaluate (fTmp);
		} 
		else 
		{
			x = -xCorrect.Evaluate(fTmp);
		}

		// The offset is subtracted before clamping, and the sign is inverted for y and z. For
		// example, y = 1150 with an offset of 400 and a limit of 1500 gives 0.5 and then
		// -yCorrect(0.5).
		fTmp = UnityEngine.Mathf.Min(UnityEngine.Mathf.Max(y - kinectYoffset, -kinectYLimit), kinectYLimit) / kinectYLimit;
		if (fTmp >= 0) 
		{
			y = -yCorrect.Evaluate (fTmp);
		} 
		else 
		{
			y = yCorrect.Evaluate(fTmp);
		}

		fTmp = UnityEngine.Mathf.Min(UnityEngine.Mathf.Max(z - kinectZoffset, -kinectZLimit), kinectZLimit) / kinectZLimit;
		if (fTmp >= 0) 
		{
			z = -zCorrect.Evaluate (fTmp);
		} 
		else 
		{
			z = zCorrect.Evaluate(fTmp);
		}

		// The w value is shaped by zCorrect, not by a curve of its own.
		fTmp = UnityEngine.Mathf.Min(UnityEngine.Mathf.Max(w, -kinectWLimit), kinectWLimit) / kinectWLimit;
		if (fTmp >= 0) 
		{
			w = zCorrect.Evaluate (fTmp);
		} 
		else 
		{
			w = -zCorrect.Evaluate(fTmp);
		}
    }

    /// <summary>
    /// In Kinect pointing mode, a red bar 1/30 of the screen tall is drawn along the bottom while
    /// no user depth is seen or no skeleton is arriving. On a 1080-pixel screen the bar is 36
    /// pixels high.
    /// </summary>
    void OnGUI()
    {
        if(HCI_Hub.Instance.hciMode == HCI_Hub.HCI_MODES.SSI_KINECT_POINTING)
        {
            if (skeleton.HIP_CENTER.z < 0.5f || !receivingKinect)
                GUI.DrawTexture(new Rect(0, Screen.height - Screen.height / 30, Screen.width, Screen.height / 30), textureWarningKinect);
        }
    }

    /// <summary>
    /// "Pan" and "Zoom" must be defined in the Input Manager, or GetAxis throws. The y and w values
    /// are mouse fractions from 0 to 1.
    /// </summary>
    public void MapNavigationStandalone(ref float x, ref float y, ref float z, ref float w)
    {
        x = Input.GetAxis("Pan");
        y = Input.mousePosition.y / Screen.height;
        z = Input.GetAxis("Zoom");
        w = Input.mousePosition.x / Screen.width;
    }

    /// <summary>
    /// Nudges the caller's values by 0.2 per call, so repeated calls add up. While Z is held,
    /// joystick Y changes z. Otherwise x takes priority over y, and only one axis moves per call.
    /// The w value is never touched.
    /// </summary>
    public void MapNavigationWii(ref float x, ref float y, ref float z, ref float w)
    {
        if(WiiMote.BUTTON_Z)
        {
            if(WiiMote.NUNCHUK_JOY_Y>=0.85f)
            {
                z = z + 0.2f;
            }
            else if (WiiMote.NUNCHUK_JOY_Y <= 0.15f)
            {
                z = z - 0.2f;
            }
        }
        else
        {
            if (WiiMote.NUNCHUK_JOY_X >= 0.85f)
            {
                x = x + 0.2f;
            }
            else if (WiiMote.NUNCHUK_JOY_X <= 0.15f)
            {
                x = x - 0.2f;
            }
            else if (WiiMote.NUNCHUK_JOY_Y >= 0.85f)
            {
                y = y + 0.2f;
            }
            else if (WiiMote.NUNCHUK_JOY_Y <= 0.15f)
            {
                y = y - 0.2f;
            }
        }
    }

    /// <summary>
    /// The x value comes from the "Pan" axis. The y, z and w values come from the hand's y, z and x
    /// through the Leap curves, negated for negative input.
    /// </summary>
    public void MapNavigationLeap(ref float x, ref float y, ref float z, ref float w)
    {
        float fTmp = 0;
		x = Input.GetAxis("Pan");
		fTmp = leapStreamHand.y;

		if (fTmp >= 0)
		{
			y = yCorrectLeap.Evaluate(fTmp);
		}
		else
		{
			y = -yCorrectLeap.Evaluate(fTmp);
		}

		fTmp = leapStreamHand.z;
		if (fTmp >= 0)
		{
			z = zCorrectLeap.Evaluate(fTmp);
		}
		else
		{
			z = -zCorrectLeap.Evaluate(fTmp);
		}

		fTmp = leapStreamHand.x;
        if (fTmp >= 0)
        {
            w = wCorrectLeap.Evaluate(fTmp);
        }
        else
        {
            w = -wCorrectLeap.Evaluate(fTmp);
        }
    }

    /// <summary>
    /// Each screen is a quarter of the width, with screen 2 as the first quarter. For example, with
    /// a width of 4000, screen 3 and gaze x 0.5 give 1000 × 1 + 1000 × 0.5 = 1500. Screen.width / 4
    /// is integer division.
    /// </summary>
    public void MapPisaEyetracker(ref Vector2 _gaze, ref bool _pointer_active) 
    {
        _gaze.x = ((Screen.width / 4) * (screenNumber - 2) + (Screen.width / 4) * eyeGaze.x);
        _gaze.y = Screen.height * eyeGaze.y;
        _pointer_active = true;
    }

    // The Leap pointer, the WiiMote's IR point and the Tobii gaze arrive as 0 to 1 screen fractions.
    public void Map_R_Pointer_Leap(ref Vector2 _pointer, ref bool _pointer_active)
    {
        // For example, a pointer of (0.25, 0.5) on 1920x1080 gives (480, 540).
        _pointer.x = Screen.width * leapStreamPointer.x;
        _pointer.y = Screen.height * leapStreamPointer.y;
        _pointer_active = true;
    }

    public void Map_R_Pointer_WiiMote(ref Vector2 _pointer, ref bool _pointer_active)
    {
        // Uses the IR position stored by WiiMoteControllsHandler, scaled the same way.
        _pointer.x = Screen.width * WiiMote.IR_X;
        _pointer.y = Screen.height * WiiMote.IR_Y;
        _pointer_active = true;
    }

    public void MapTobiiEyetracker(ref Vector2 _gaze, ref bool _pointer_active)
    {
        // Uses gaze fractions across the full screen, with no per-screen offset.
        _gaze.x = Screen.width * eyeGaze.x;
        _gaze.y = Screen.height * eyeGaze.y;
        _pointer_active = true;
    }

    public void MapSimEyetracker( ref Vector2 _gaze, ref bool _pointer_active)
    {
        // Simulates gaze with the mouse position, which is always active.
        _gaze = Input.mousePosition;
        _pointer_active = true;
    }

	/// <summary>
	/// Rotates a point about the x axis by acc degrees and returns it; the ref argument itself is
	/// not changed. The locals rx and ry hide the field rx. For example, acc = 90 turns (x, y, z)
	/// into (x, -z, y).
	/// </summary>
	private Vector3 KinectOrientationCorrect(ref Vector3 _in)
	{
		//rotation on the x axis	
		float rx = Mathf.Cos(acc * Mathf.Deg2Rad);
		float ry = Mathf.Sin(acc * Mathf.Deg2Rad);
		return new Vector3(_in.x, _in.y * rx - _in.z * ry, _in.y * ry + _in.z * rx);
	}

	/// <summary>
	/// Extends the line from p2 through p1 to the plane z = rz. If p1.z equals p2.z, the float
	/// division gives an infinite or NaN value rather than an exception.
	/// </summary>
	private bool XIMScreenIntersection(Vector3 p1, Vector3 p2, ref Vector2 _pointer) 
	{
		p1 = KinectOrientationCorrect (ref p1);
		p2 = KinectOrientationCorrect (ref p2);
		float x = ((rz - p2.z) / (p1.z - p2.z)) * (p1.x - p2.x) + p2.x;
		float y = ((rz - p2.z) / (p1.z - p2.z)) * (p1.y - p2.y) + p2.y;

		// The vertical position is clamped to the screen. For example, with top = 2, bottom = 1
		// and y = 2.5, tmp = 1 + (1 - 2.5) / 3 = 0.5, so pointer.y is half the screen height.
		float tmp = Mathf.Clamp01(1.0f + (bottom - y) / (top + bottom));
		_pointer.y =  Screen.height * (1.0f - tmp);

		// Within half the side extents, the mapping is linear. Beyond them, the slope is cut to a
		// quarter, and tmp is not clamped. For example, with rx = 2 and lx = -2, x = 0.5 gives
		// 0.625 and x = 2 gives (1 + 0.25) / 4 + 0.5 = 0.8125.
		if (x < rx / 2.0f && x > lx / 2.0f) 
		{
			tmp = (x / (rx + Mathf.Abs (lx))) + 0.5f;
		} 
		else if (x >= (rx / 2.0f)) 
		{
			tmp = ((rx/2.0f) + ((x-(rx/2.0f))*0.25f)) / (rx + Mathf.Abs (lx)) + 0.5f;
		}
		else if (x <= (lx / 2.0f)) 
		{
			tmp = ((lx/2.0f) + ((x-(lx/2.0f))*0.25f)) / (rx + Mathf.Abs (lx)) + 0.5f;
		}
		else 
		{
			_pointer = Vector2.zero;
			return false;
		}

		_pointer.x =  tmp * Screen.width;
		return true;
	}

    /// <summary>
    /// Each call advances the keyboard from the WiiMote state. While B is held, the keyboard is
    /// shown: the joystick picks one of eight first-ring sectors, then one of four keys in that
    /// sector's ring, and returning to the centre confirms each step. Releasing B hides everything
    /// and hands the typed text to the search field.
    /// </summary>
    public void selectCircle()
    {
        if (WiiMote.BUTTON_B)
        {
            if (WiiMote.BUTTON_C)
            {
                // Deletion runs on every call while B and C are held, so holding them removes one
                // character per call.
                if (circle1)
                {
                    if (texto != string.Empty)
                    {
                        texto = texto.Substring(0, texto.Length - 1);
                        Debug.Log(texto);
                        myLegend.stringToEdit = texto;
                    }
                }
                if (circle2)
                {
                    circle1 = true;
                    circle2 = false;
                    FC.SetActive(true);
                    circle12p.SetActive(false); ;
                    circle2p.SetActive(false);
                    circle3p.SetActive(false);
                    circle4p.SetActive(false);
                    circle6p.SetActive(false);
                    circle8p.SetActive(false);
                    circle9p.SetActive(false);
                    circle10p.SetActive(false);
                    FCircleSelected = 0;
                    SCircleSelected = 0;
                }
            }
            // If the first ring is confirmed, circle2 becomes true, so the second-ring block below
            // runs in the same call.
            if (circle1)
            {
                NK.SetActive(true);
                FC.SetActive(true);
                // All keys are reset to the plain colour before the current sector is highlighted,
                // so only one key stays red.
                paintKeyboardGray(FC);
                // Straight directions use max or min with the centre band, while diagonals use 0.8
                // to 0.9 and 0.1 to 0.2 windows. For example, a joystick at (0.85, 0.85) fails the
                // upward test because X is above 0.6, and matches sector 2, child 1.
                if (WiiMote.NUNCHUK_JOY_Y >= max && WiiMote.NUNCHUK_JOY_X >= center_min && WiiMote.NUNCHUK_JOY_X <= center_max)
                {
                    paintRed(FC, 0);
                    FCircleSelected = 12;
                }
                else if (WiiMote.NUNCHUK_JOY_Y <= 0.9f && WiiMote.NUNCHUK_JOY_Y >= 0.8f && WiiMote.NUNCHUK_JOY_X <= 0.9f && WiiMote.NUNCHUK_JOY_X >= 0.8f)
                {
                    paintRed(FC, 1);
                    FCircleSelected = 2;
                }
                else if (WiiMote.NUNCHUK_JOY_X >= max && WiiMote.NUNCHUK_JOY_Y >= center_min && WiiMote.NUNCHUK_JOY_Y <= center_max)
                {
                    paintRed(FC, 2);
                    FCircleSelected = 3;
                }

                else if (WiiMote.NUNCHUK_JOY_Y <= 0.2f && WiiMote.NUNCHUK_JOY_Y >= 0.1f && WiiMote.NUNCHUK_JOY_X <= 0.9f && WiiMote.NUNCHUK_JOY_X >= 0.8f)
                {
                    paintRed(FC, 3);
                    FCircleSelected = 4;
                }
                else if (WiiMote.NUNCHUK_JOY_Y <= min && WiiMote.NUNCHUK_JOY_X >= center_min && WiiMote.NUNCHUK_JOY_X <= center_max)
                {
                    paintRed(FC, 4);
                    FCircleSelected = 6;
                }

                else if (WiiMote.NUNCHUK_JOY_Y <= 0.2f && WiiMote.NUNCHUK_JOY_Y >= 0.1f && WiiMote.NUNCHUK_JOY_X <= 0.2f && WiiMote.NUNCHUK_JOY_X >= 0.1f)
                {
                    paintRed(FC, 5);
                    FCircleSelected = 8;
                }
                else if (WiiMote.NUNCHUK_JOY_X <= min && WiiMote.NUNCHUK_JOY_Y >= center_min && WiiMote.NUNCHUK_JOY_Y <= center_max)
                {
                    paintRed(FC, 6);
                    FCircleSelected = 9;
                }
                else if (WiiMote.NUNCHUK_JOY_Y <= 0.9f && WiiMote.NUNCHUK_JOY_Y >= 0.8f && WiiMote.NUNCHUK_JOY_X <= 0.2f && WiiMote.NUNCHUK_JOY_X >= 0.1f)
                {
                    paintRed(FC, 7);
                    FCircleSelected = 10;
                }
                // The joystick back in the middle confirms the sector, but only once one has been
                // chosen.
                if (WiiMote.NUNCHUK_JOY_Y >= 0.4f && WiiMote.NUNCHUK_JOY_Y <= 0.6f && WiiMote.NUNCHUK_JOY_X >= 0.4f && WiiMote.NUNCHUK_JOY_X <= 0.6f && FCircleSelected != 0)
                {
                    circle1 = false;
                    circle2 = true;
                }
            }

            if (circle2)
            {
                // Hides the first ring and shows the ring for the chosen sector.
                FC.SetActive(false);
                showSecondKeyboard(FCircleSelected);
                // Second-ring keys: up is child 0 (value 12), right is child 1 (3), down is child
                // 2 (6), left is child 3 (9).
                if (WiiMote.NUNCHUK_JOY_Y >= 0.85f && WiiMote.NUNCHUK_JOY_X <= 0.7f && WiiMote.NUNCHUK_JOY_X >= 0.3f)
                {
                    if (FCircleSelected == 12)
                    {
                        paintRed(circle12p, 0);
                        SCircleSelected = 12;
                    }
                    else if (FCircleSelected == 2)
                    {
                        paintRed(circle2p, 0);
                        SCircleSelected = 12;
                    }
                    else if (FCircleSelected == 3)
                    {
                        paintRed(circle3p, 0);
                        SCircleSelected = 12;
                    }
                    else if (FCircleSelected == 4)
                    {
                        paintRed(circle4p, 0);
                        SCircleSelected = 12;
                    }
                    else if (FCircleSelected == 6)
                    {
                        paintRed(circle6p, 0);
                        SCircleSelected = 12;
                    }
                    else if (FCircleSelected == 8)
                    {
                        paintRed(circle8p, 0);
                        SCircleSelected = 12;
                    }
                    else if (FCircleSelected == 9)
                    {
                        paintRed(circle9p, 0);
                        SCircleSelected = 12;
                    }
                    else if (FCircleSelected == 10)
                    {
                        paintRed(circle10p, 0);
                        SCircleSelected = 12;
                    }
                }
                if (WiiMote.NUNCHUK_JOY_X >= 0.85f && WiiMote.NUNCHUK_JOY_Y <= 0.7f && WiiMote.NUNCHUK_JOY_Y >= 0.3f)
                {
                    if (FCircleSelected == 12)
                    {
                        paintRed(circle12p, 1);
                        SCircleSelected = 3;
                    }
                    else if (FCircleSelected == 2)
                    {
                        paintRed(circle2p, 1);
                        SCircleSelected = 3;
                    }
                    else if (FCircleSelected == 3)
                    {
                        paintRed(circle3p, 1);
                        SCircleSelected = 3;
                    }
                    else if (FCircleSelected == 4)
                    {
                        paintRed(circle4p, 1);
                        SCircleSelected = 3;
                    }
                    else if (FCircleSelected == 6)
                    {
                        paintRed(circle6p, 1);
                        SCircleSelected = 3;
                    }
                    else if (FCircleSelected == 8)
                    {
                        paintRed(circle8p, 1);
                        SCircleSelected = 3;
                    }
                    else if (FCircleSelected == 9)
                    {
                        paintRed(circle9p, 1);
                        SCircleSelected = 3;
                    }
                    else if (FCircleSelected == 10)
                    {
                        paintRed(circle10p, 1);
                        SCircleSelected = 3;
                    }
                }
                if (WiiMote.NUNCHUK_JOY_Y <= 0.15f && WiiMote.NUNCHUK_JOY_X <= 0.7f && WiiMote.NUNCHUK_JOY_X >= 0.3f)
                {
                    if (FCircleSelected == 12)
                    {
                        paintRed(circle12p, 2);
                        SCircleSelected = 6;
                    }
                    else if (FCircleSelected == 2)
                    {
                        paintRed(circle2p, 2);
                        SCircleSelected = 6;
                    }
                    else if (FCircleSelected == 3)
                    {
                        paintRed(circle3p, 2);
                        SCircleSelected = 6;
                    }
                    else if (FCircleSelected == 4)
                    {
                        paintRed(circle4p, 2);
                        SCircleSelected = 6;
                    }
                    else if (FCircleSelected == 6)
                    {
                        paintRed(circle6p, 2);
                        SCircleSelected = 6;
                    }
                    else if (FCircleSelected == 8)
                    {
                        paintRed(circle8p, 2);
                        SCircleSelected = 6;
                    }
                    else if (FCircleSelected == 9)
                    {
                        paintRed(circle9p, 2);
                        SCircleSelected = 6;
                    }
                    else if (FCircleSelected == 10)
                    {
                        paintRed(circle10p, 2);
                        SCircleSelected = 6;
                    }
                }
                if (WiiMote.NUNCHUK_JOY_X <= 0.15f && WiiMote.NUNCHUK_JOY_Y <= 0.7f && WiiMote.NUNCHUK_JOY_Y >= 0.3f)
                {
                    if (FCircleSelected == 12)
                    {
                        paintRed(circle12p, 3);
                        SCircleSelected = 9;
                    }
                    else if (FCircleSelected == 2)
                    {
                        paintRed(circle2p, 3);
                        SCircleSelected = 9;
                    }
                    else if (FCircleSelected == 3)
                    {
                        paintRed(circle3p, 3);
                        SCircleSelected = 9;
                    }
                    else if (FCircleSelected == 4)
                    {
                        paintRed(circle4p, 3);
                        SCircleSelected = 9;
                    }
                    else if (FCircleSelected == 6)
                    {
                        paintRed(circle6p, 3);
                        SCircleSelected = 9;
                    }
                    else if (FCircleSelected == 8)
                    {
                        paintRed(circle8p, 3);
                        SCircleSelected = 9;
                    }
                    else if (FCircleSelected == 9)
                    {
                        paintRed(circle9p, 3);
                        SCircleSelected = 9;
                    }
                    else if (FCircleSelected == 10)
                    {
                        paintRed(circle10p, 3);
                        SCircleSelected = 9;
                    }
                }
                // Centring confirms the key, and the character comes from the sector and key. For
                // example, sector 6 (down) and key 3 (right) append "h".
                if (WiiMote.NUNCHUK_JOY_Y >= 0.4f && WiiMote.NUNCHUK_JOY_Y <= 0.6f && WiiMote.NUNCHUK_JOY_X >= 0.4f && WiiMote.NUNCHUK_JOY_X <= 0.6f && SCircleSelected != 0)
                {
                    switch (FCircleSelected)
                    {
                        case 12:
                            {
                                if (SCircleSelected == 12)
                                {
                                    texto = texto + "e";
                                }
                                else if (SCircleSelected == 3)
                                {
                                    texto = texto + "o";
                                }
                                else if (SCircleSelected == 6)
                                {
                                    texto = texto + "t";
                                }
                                else if (SCircleSelected == 9)
                                {
                                    texto = texto + "a";
                                }
                                break;
                            }
                        case 2:
                            {
                                if (SCircleSelected == 12)
                                {
                                    texto = texto + "v";
                                }
                                else if (SCircleSelected == 3)
                                {
                                    texto = texto + "x";
                                }
                                else if (SCircleSelected == 6)
                                {
                                    texto = texto + "k";
                                }
                                else if (SCircleSelected == 9)
                                {
                                    texto = texto + "j";
                                }
                                break;
                            }
                        case 3:
                            {
                                if (SCircleSelected == 12)
                                {
                                    texto = texto + "r";
                                }
                                else if (SCircleSelected == 3)
                                {
                                    texto = texto + "c";
                                }
                                else if (SCircleSelected == 6)
                                {
                                    texto = texto + "d";
                                }
                                else if (SCircleSelected == 9)
                                {
                                    texto = texto + "l";
                                }
                                break;
                            }
                        case 4:
                            {
                                if (SCircleSelected == 12)
                                {
                                    texto = texto + "q";
                                }
                                else if (SCircleSelected == 3)
                                {
                                    texto = texto + ".";
                                }
                                else if (SCircleSelected == 6)
                                {
                                    texto = texto + "z";
                                }
                                else if (SCircleSelected == 9)
                                {
                                    texto = texto + "!";
                                }
                                break;
                            }
                        case 6:
                            {
                                if (SCircleSelected == 12)
                                {
                                    texto = texto + "i";
                                }
                                else if (SCircleSelected == 3)
                                {
                                    texto = texto + "h";
                                }
                                else if (SCircleSelected == 6)
                                {
                                    texto = texto + "n";
                                }
                                else if (SCircleSelected == 9)
                                {
                                    texto = texto + "s";
                                }
                                break;
                            }
                        case 8:
                            {
                                if (SCircleSelected == 12)
                                {
                                    texto = texto + "@";
                                }
                                else if (SCircleSelected == 3)
                                {
                                    texto = texto + "?";
                                }
                                else if (SCircleSelected == 6)
                                {
                                    texto = texto + "#";
                                }
                                else if (SCircleSelected == 9)
                                {
                                    texto = texto + "d";
                                }
                                break;
                            }
                        case 9:
                            {
                                if (SCircleSelected == 12)
                                {
                                    texto = texto + "u";
                                }
                                else if (SCircleSelected == 3)
                                {
                                    texto = texto + "f";
                                }
                                else if (SCircleSelected == 6)
                                {
                                    texto = texto + "m";
                                }
                                else if (SCircleSelected == 9)
                                {
                                    texto = texto + "w";
                                }
                                break;
                            }
                        case 10:
                            {
                                if (SCircleSelected == 12)
                                {
                                    texto = texto + "g";
                                }
                                else if (SCircleSelected == 3)
                                {
                                    texto = texto + "b";
                                }
                                else if (SCircleSelected == 6)
                                {
                                    texto = texto + "y";
                                }
                                else if (SCircleSelected == 9)
                                {
                                    texto = texto + "p";
                                }
                                break;
                            }
                    }
                    // After a character is typed, the legend leaves the iPad layout, shows the
                    // text, and the keyboard returns to the first ring with no selection.
                    myLegend.ipadVersion = false;

                    if (texto != string.Empty)
                    {
                        myLegend.stringToEdit = texto;
                    }
                    circle1 = true;
                    circle2 = false;
                    FC.SetActive(true);
                    circle12p.SetActive(false); ;
                    circle2p.SetActive(false);
                    circle3p.SetActive(false);
                    circle4p.SetActive(false);
                    circle6p.SetActive(false);
                    circle8p.SetActive(false);
                    circle9p.SetActive(false);
                    circle10p.SetActive(false);
                    FCircleSelected = 0;
                    SCircleSelected = 0;
                }
            }
        }
        else
        {
            // With B released, both rings are hidden and the state is reset.
            NK.SetActive(false);
            circle12p.SetActive(false); ;
            circle2p.SetActive(false);
            circle3p.SetActive(false);
            circle4p.SetActive(false);
            circle6p.SetActive(false);
            circle8p.SetActive(false);
            circle9p.SetActive(false);
            circle10p.SetActive(false);
            FC.SetActive(false);
            circle1 = true;
            circle2 = false;
            FCircleSelected = 0;
            SCircleSelected = 0;
            // Pending text is written to "SearchInputField" and searched once. The legend prompt
            // is then restored and texto is emptied.
            if (texto != string.Empty)
            {
                GameObject.Find("SearchInputField").GetComponent<UnityEngine.UI.InputField>().text = texto;
                texto = string.Empty;
                myLegend.doTheSearch();
                myLegend.stringToEdit = "Query brain functions or diseases";
            }
            // Pressing C without B clears all stored queries, but only when there are some.
            if (WiiMote.BUTTON_C)
            {
                if (myLegend.allQueries.Count > 0)
                {
                    myLegend.oneQuery.cleanAllQueries();
                }
            }
        }
    }

    /// <summary>
    /// Shows the second ring that matches a first-ring value and resets its colours. Values other
    /// than the eight ring numbers do nothing.
    /// </summary>
    public void showSecondKeyboard(int kb)
    {
        switch (kb)
        {
            case 12:
                {
                    circle12p.SetActive(true);
                    paintKeyboardGray(circle12p);
                    break;
                }
            case 2:
                {
                    circle2p.SetActive(true);
                    paintKeyboardGray(circle2p);
                    break;
                }
            case 3:
                {
                    circle3p.SetActive(true);
                    paintKeyboardGray(circle3p);
                    break;
                }
            case 4:
                {
                    circle4p.SetActive(true);
                    paintKeyboardGray(circle4p);
                    break;
                }
            case 6:
                {
                    circle6p.SetActive(true);
                    paintKeyboardGray(circle6p);
                    break;
                }
            case 8:
                {
                    circle8p.SetActive(true);
                    paintKeyboardGray(circle8p);
                    break;
                }
            case 9:
                {
                    circle9p.SetActive(true);
                    paintKeyboardGray(circle9p);
                    break;
                }
            case 10:
                {
                    circle10p.SetActive(true);
                    paintKeyboardGray(circle10p);
                    break;
                }
        }
    }

    /// <summary>
    /// Expects each child of the ring to be a key whose first child holds the SpriteRenderer. Every
    /// key is reset to the same un-highlighted colour.
    /// </summary>
    public void paintKeyboardGray(GameObject keyboard1)
    {
        Transform ike;
        for (int i = keyboard1.transform.childCount - 1; i >= 0; i--)
        {
            ike = keyboard1.transform.GetChild(i).transform.GetChild(0);
            rende = ike.GetComponent<SpriteRenderer>();
            rende.color = new Color(255, 255, 255, 1);
        }
    }

    /// <summary>
    /// Highlights key x of the ring through its first child's SpriteRenderer. An index beyond the
    /// ring's children throws.
    /// </summary>
    public void paintRed(GameObject circle, int x)
    {
        Transform a = circle.transform.GetChild(x).transform.GetChild(0);
        SpriteRenderer rende = a.GetComponent<SpriteRenderer>();
        rende.color = new Color(255, 0, 0, 1);
    }
}
