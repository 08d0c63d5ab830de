/*
 * Draws the connectome as colored node spheres and draws each node's outgoing connections as
 * Vectrosity lines, then plays back simulation CSV files over them. Start finds the scene objects,
 * colors nodes by region around a color wheel, and precomputes the cluster-view positions and
 * every node's edge line points. Update calls Render each frame to move, tint and outline the
 * nodes, applies activity colors sent by the composition engine, and runs remote or spoken
 * commands. FixedUpdate reads one CSV row at a time while playback is on, recoloring nodes and
 * recording the time series that the GUI plot helpers draw. Nodes in gm.Nodes are keyed from 1,
 * while CSV columns and per-node arrays are indexed from 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Vectrosity;
using System;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// This geometry provider displays the nodes of the connectome and the connections of the edges with lines,
/// and plays back simulated activity over them.
/// </summary>
public partial class NeuroscienceOldGeometryProvider : MonoBehaviour, IGeometryProvider
{
    /// <summary>
    /// These values act only as integer codes compared with cameraRotate in Update: 1 rotates up, 2
    /// down, 3 left, 4 right, 5 zooms in and 6 zooms out. The member names don't describe those
    /// actions. A code of 0 (weight) has no case and leaves the camera still.
    /// </summary>
    private enum Controlers
    {
        weight, thickness, plot, clusterAnatomical, kinect, keyboard, clean
    }
    //GUI STYLES
    GUIStyle myStyleProgress = new GUIStyle();
    GUIStyle myStyleSymmetry = new GUIStyle();
    GUIStyle myStylePlot = new GUIStyle();
    GUIStyle myStyleTick = new GUIStyle();
    GUIStyle myStyleTitle = new GUIStyle();
    GUIStyle myStyleLegend = new GUIStyle();

    /// <summary>
    /// Found by name in Start rather than assigned here, so the named scene objects must exist when
    /// Start runs.
    /// </summary>
    [Header("Attached objects")]
    public atlasType currentAtlas;
    public Connectome cnme;
    public bool DisplayNodeClusters = false;

    public Texture2D boxTexture;
    public GUISkin standartSkin;
    private GUIStyle sliderStyle = new GUIStyle();

    public Font myFont;
    public static bool render_guard = false;
    private GraphModel gm;
    private GraphMLView gv;
    public bool activateEdges = false;
    public bool destroyEdges = false;
    /// <summary>
    /// Together with supWeightTh, stores the strength range passed to ShowEdges(at, min, max,
    /// thickness, destroy) or SetEdgesParameters. ResetEdgesParameters restores 0 and 1.
    /// </summary>
    public float infWeightTh = 0f;
    public float supWeightTh = 1f;
    private float smoothTime = 0;
    /// <summary>
    /// Threshold on a node's totalWeight (or, in the dictionary overloads, on the dataset edge
    /// weight) that an edge must reach or exceed to be drawn. Render sets it to 50 when electrode
    /// playback starts and to 5 when it stops. play_button sets it to half of maxNodeWeight.
    /// </summary>
    public float hSliderValue = 35;
    private float changeSlider = 5;
    private bool sliderMoved = false;
    /// <summary>
    /// Multiplies the weight-based line width in the per-node RecalculateEdges overloads. The phase
    /// and sign overloads use it directly as the width, and the min/max overload uses it as a lower
    /// bound on the mapped bucket.
    /// </summary>
    public float lineThickness = 1f;
    public float value;
    public float value2;

    private bool textInfo = false;
    public Vector3 localVelocity = new Vector3(0.5f, 0.5f, 0.5f);

    public Font newFont;

    /// <summary>
    /// Holds one value per node from the current CSV row: activity for most files, or a phase angle
    /// in radians for the epileptic ones. readingPoints reallocates it with nNodes entries on every
    /// row.
    /// </summary>
    public float[] timeStamp = new float[998];
    public float[] sync = new float[998];

    public bool isActiveByHand;
    private bool runPhases = false;
    public bool showConnections = true;
    /// <summary>
    /// Row index into linesInFile. forward and FixedUpdate add step after drawing a row, and
    /// backward subtracts it.
    /// </summary>
    public int dataLineCounter;
    public Texture2D colorSample;

    public Texture2D colorWheel;
    public Texture2D colorWheel_2;
    public float connection_threshold = 3.2f;

    Vector3 velocity = Vector3.zero;
    private int generalCounter;
    private int phaseCounter;
    float averageAngle;
    float myPhase;

    /// <summary>
    /// LoadSimulation(int) indexes this list, and GetTimeStampPath turns each name into a CSV file
    /// in the timeStamp data folder.
    /// </summary>
    public List<string> allFiles = new List<string>
    {
        "Healthy_brain_resting_state",
        "Healthy-Schizophrenia",
        "Healthy-Stroke_left_parsopercularis_and_parstriangularis",
        "Healthy-Stroke_left_postcentral_gyrus",
        "Healthy-Stroke_right_precentral_gyrus",
        "Schizophrenia_resting_state",
        "Stroke_left_parsopercularis_and_parstriangularis",
        "Stroke_left_postcentral_gyrus"
    };
    /// <summary>
    /// Maps each region name to its rank by first appearance among the nodes. paintAllRegions
    /// rebuilds it and uses the rank to pick the region's hue.
    /// </summary>
    public Dictionary<string, int> theBrainRegions = new Dictionary<string, int>();

    // MODIFIED PANEL
    Rect backward_pos, play_pos, forward_pos;
    /// <summary>
    /// LoadSimulation(string) sets this and loading_sim to true after a file is loaded through the
    /// remote path.
    /// </summary>
    public bool sim_panel = false;
    bool dontRecalculate = false;

    public int fileCounter;
    public string[] linesInFile;
    public string[] linesInPhase;

    private string[] sim998, h_s, S_r_precentral,S_l_postcentral,S_l_parsYpars;
    private string[] H_S_r_precentral, H_S_l_postcentral, H_S_l_parsYpars;
    private string[] rs_healthy_10s;
    private string[] healthy_minus_F_x_T, avg_healthy, avg_f_x_t, avg_stroke24, avg_stroke51, avg_stroke55;
    private float[] activityDiff;
    private float[] activityDiff_perc;
    private float[] activityDiff_stroke_Right_Precentral;
    private float[] activityDiff_stroke_Left_Parsopercularis_Parstriangularis;
    private float[] activityDiff_stroke_Left_Postcentral_Gyrus;
    /// <summary>
    /// Eight slots each, filled by minMaxs with the 1-based node indices of the lowest values
    /// (hypo) and the highest values (hyper), ordered from the most extreme.
    /// </summary>
    private int[] hypoactiveNodes = new int[8];
    private int[] hyperactiveNodes = new int[8];

    public int nSteps;
    public int nPhaseSteps;
    public bool playTimeStamp;
    /// <summary>
    /// Rows advanced per playback tick. Start sets it to longStep, so every step skips 20 rows.
    /// </summary>
    private int step;
    private int shortStep = 2;
    private int longStep = 20;

    /// <summary>
    /// Name of the loaded simulation. Update sets epilepticCase when it is "sim998" or
    /// "epiPert2_998", which switches FixedUpdate to phase coloring and the plot to synchrony.
    /// </summary>
    private string lastSim = null;

    public CameraNavigation myCamera;

    //vector variables
    public List<VectorLine> myLine = new List<VectorLine>();
    public List<VectorLine> myLine_copy = new List<VectorLine>();
    public List<VectorLine> graph = new List<VectorLine>();
    public List<VectorLine> axis = new List<VectorLine>();
    public List<VectorLine> plotBackground = new List<VectorLine>();

    Rect slider1_pos, tag1_pos,
         slider2_pos, tag2_pos,
         sym_pos1, sym_pos2;

    private int dmn_con;
    private float elapsed;

    private string simEnded;
    private bool endOfSim;

    Rect simProgress_pos, symmetry_button, Abnormal_act_pos;

    public bool loading_sim = false;
    private Legend myLegend;
    private Selection selection;

    List<Vector2> pointList = new List<Vector2>();
    public bool showPlot = false;
    private bool drawBackroundOnce = true;
    /// <summary>
    /// Maps each region name to the 1-based indices of its nodes. It is built once by
    /// makeListRegionNodes and read by calculateSymmetry and map_regions_66to7.
    /// </summary>
    private Dictionary<string, List<int>> regionNodes = new Dictionary<string, List<int>>();
    private Dictionary<string, float> regionActivity = new Dictionary<string, float>();
    private Dictionary<string, float> healthy_symmetry = new Dictionary<string, float>();
    private Dictionary<string, float> f_x_t_symmetry = new Dictionary<string, float>();
    public bool showAbnormal = false;
    public bool showSymmetry = false;
    public bool showLesion = false;
    public bool firstDisplay = true;
    private bool recalculateOnce = false;
    private GameObject brainMesh;
    private GameObject cameraAnatomical3D;
    private float offset;
    private float topeLeft;
    private float topeRight;
    /// <summary>
    /// Cluster-view target position per node key. It is built once in Start with random jitter, so
    /// the layout differs from run to run.
    /// </summary>
    private Dictionary<int, Vector3> getPositionFromWeight;
    /// <summary>
    /// Per node, the world-space start and end points of each outgoing edge, taken in pairs. It is
    /// computed once in Start, so drawn edges follow node coordinates as they were at that time.
    /// </summary>
    public Dictionary<int, List<Vector3>> nodeLines;

    private static Texture2D nodePlot;
    public Texture2D pnodePlot;
    /// <summary>
    /// For each node key, the (row, activity clamped at 0) points collected during playback.
    /// maxActivityOfNodes keeps the largest value per node to scale the plot. resetPlotStructures
    /// clears both.
    /// </summary>
    private Dictionary<int, List<Vector2>> nodesTimeSeries = new Dictionary<int, List<Vector2>>();
    private Dictionary<int, float> maxActivityOfNodes = new Dictionary<int, float>();
    /// <summary>
    /// Size of every per-row array, so each CSV row must hold at most this many values.
    /// </summary>
    private int nNodes = 998;
    private CompositionEngine ce;
    private Dictionary<int, Dictionary<string, float>> previousColors = new Dictionary<int, Dictionary<string, float>>();
    public float maxNodeWeight;
    
    //GUI plot limits
    private float xminPlot;
    private float xmaxPlot;
    private float yminPlot;
    private float ymaxPlot;
    private float tickOffset;
    private float backgroundOffsetLeft;
    private float yAxisLabelOffset;
    private float maxValuePlot;
    //mouse over node:
    public int nodeID = -1;
    private int lastNodeID = -1;
    public bool simulationRunning;
    public bool simulationPaused;
    private int simulated_time = 0;
    private bool drawPlotOnce = false;
    private bool drawPlotFrameOnce = false;
    private Dictionary<string, string> regions_66to7 = new Dictionary<string, string>();
    /// <summary>
    /// A small pair type nested in this class. Inside the class it shadows System.Tuple, and its
    /// constructor is internal, so outside code builds instances through Tuple.New.
    /// </summary>
    public class Tuple<T1, T2>
    {
        internal Tuple(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; private set; }
        public T2 Second { get; private set; }
    }

    /// <summary>
    /// Factory whose type arguments are inferred from its two values.
    /// </summary>
    public static class Tuple
    {
        public static Tuple<T1, T2> New<T1, T2>(T1 first, T2 second)
        {
            return new Tuple<T1, T2>(first, second);
        }
    }
    /// <summary>
    /// Node totals per seven-region group, accumulated by map_regions_66to7 from regionNodes.
    /// </summary>
    private Dictionary<string, int> nodeCount_7_regions;
    /// <summary>
    /// Both histories are keyed by group name and then by CSV row. The CosSin one stores summed
    /// cosines and sines, and the MOD one stores the synchrony magnitude that doPlotPhase draws on
    /// a 0..1 axis.
    /// </summary>
    Dictionary<string, Dictionary<int, Tuple<float, float>>> phaseHistory_7_regions_CosSin;
    Dictionary<string, Dictionary<int, float>> phaseHistory_7_regions_MOD;
    /// <summary>
    /// readingPoints walks these names to add a row entry to both phase histories, so each name
    /// must be a key in those dictionaries.
    /// </summary>
    private List<string> regions_7_names = new List<string> { "Lparietal", "Rparietal", "Ltemporo-occipital", "Rtemporo-occipital", "Lfrontal", "Rfrontal", "medial frontal-parietal", "whole brain" };
    //colors saved
    private List<List<VectorLine>> allPlotLines = new List<List<VectorLine>>();
    private int lastNodeOver = -1;
    private List<int> nodesWithSamePhase;
    private  bool epilepticCase = false;
    /// <summary>
    /// Render passes these states to ApplyVisualState, and AssignVisualStateByRegion maps region
    /// strings to the region members at the end.
    /// </summary>
    public enum NodeVisualStates
    {
        //The first ten indeces are reserved
        NORMAL = 0, OVER_AREA = 1, OVER_AREA2, OVER_NODE, SELECTED_REGION, SOURCE, SEARCH, HIGHLIGHT, SINK, HIGH_SALIENCY, LOW_SALIENCY, PATH, IGNORE,
        CLICKED, HIDE, VISIBLE, frontal_right, frontal_left, parietal_right, parietal_left, occipital_right, occipital_left, cingulate_right, cingulate_left, temporal_right,
        temporal_left
    }
    /// <summary>
    /// Repeats the field initializers and also fills fields declared further down, such as the
    /// message strings, the tick size, maxPixel and the saccade and detection lists, so every
    /// collection is non-null before Start. Unity applies serialized inspector values after
    /// construction, so those values can still override what is set here.
    /// </summary>
    public NeuroscienceOldGeometryProvider() {
        supWeightTh = 1.0f;
        hSliderValue = 35f;
        changeSlider = 5f;
        lineThickness = 1f;
        localVelocity = new Vector3(0.5f, 0.5f, 0.5f);
        timeStamp = new float[nNodes];
        sync = new float[nNodes];
        showConnections = true;
        connection_threshold = 3.2f;
        velocity = Vector3.zero;
        allFiles = new List<string>
        {
            "Healthy_brain_resting_state",
            "Healthy-Schizophrenia",
            "Healthy-Stroke_left_parsopercularis_and_parstriangularis",
            "Healthy-Stroke_left_postcentral_gyrus",
            "Healthy-Stroke_right_precentral_gyrus",
            "Schizophrenia_resting_state",
            "Stroke_left_parsopercularis_and_parstriangularis",
            "Stroke_left_postcentral_gyrus"
        };
        theBrainRegions = new Dictionary<string, int>();
        hypoactiveNodes = new int[8];
        hyperactiveNodes = new int[8];
        shortStep = 2;
        longStep = 20;
        lastSim = null;
        myLine = new List<VectorLine>();
        myLine_copy = new List<VectorLine>();
        graph = new List<VectorLine>();
        axis = new List<VectorLine>();
        plotBackground = new List<VectorLine>();
        pointList = new List<Vector2>();
        drawBackroundOnce = true;
        regionNodes = new Dictionary<string, List<int>>();
        regionActivity = new Dictionary<string, float>();
        healthy_symmetry = new Dictionary<string, float>();
        f_x_t_symmetry = new Dictionary<string, float>();
        firstDisplay = true;
        nNodes = 998;
        nodesTimeSeries = new Dictionary<int, List<Vector2>>();
        maxActivityOfNodes = new Dictionary<int, float>();
        previousColors = new Dictionary<int, Dictionary<string, float>>();
        nodeLines = new Dictionary<int, List<Vector3>>();
        nodeID = -1;
        lastNodeID = -1;
        regions_66to7 = new Dictionary<string, string>();
        regions_7_names = new List<string> { "Lparietal", "Rparietal", "Ltemporo-occipital", "Rtemporo-occipital", "Lfrontal", "Rfrontal", "medial frontal-parietal", "whole brain" };
        allPlotLines = new List<List<VectorLine>>();
        ipadMessage = string.Empty;
        activityMessage = string.Empty;
        j_level = 0;
        j_key = string.Empty;
        j_nodeList = new List<int>();
        BA_label_levels = new Dictionary<string, int>();
        changeColor = true;
        changePrevColor = true;
        nodeActivity = new List<float>();
        tickSize = 16;
        maxPixel = 1024;
        interactionData = new List<string[]>();
        selectedNodes = new System.Collections.ArrayList();
        nodeLanguage = new List<int>();
        expressSaccades = new string[] { "Pastriangularis Right", "Superioirfrontal Left", "Medialorbitofrontal Left" };
        regularSaccades = new string[] { "Middletemporal Left", "Superioirfrontal Left", "Superioirfrontal Right", "Rostralanteriorcingulate Left" };
        explicitDetection = new string[] { "Brodmann area 11 Left", "Brodmann area 11 Right" };
    }

    /// <summary>
    /// Order matters here. gm must be taken from GraphMLView before AddWeights, paintAllRegions,
    /// makeListRegionNodes, calcNodesPositionsFromWeight and getNodeLines run, because all of them
    /// walk gm.Nodes. topeLeft and topeRight must be set before the cluster positions are computed.
    /// </summary>
    void Start()
    {

        // colorSample is the vertical color ramp that playback reads at column 16 and that the
        // edge buckets read at column 1.
        colorSample = (Texture2D)Resources.Load("colorRange", typeof(Texture2D));
        colorWheel = (Texture2D)Resources.Load("color-wheel_ii", typeof(Texture2D));
        colorWheel_2 = (Texture2D)Resources.Load("color-wheel_ii", typeof(Texture2D));
        // THIS IS FOR TESTING
        if (GameObject.Find("fmriSlider") != null)
        {
            myFmriSlider = GameObject.Find("fmriSlider").GetComponent<Slider>();
        }
        if (GameObject.Find("timer") != null)
        {
            timerSlider = GameObject.Find("timer").GetComponent<Slider>();
        }
        GameObject gui = GameObject.Find("GUI");
        myLegend = gui.GetComponent<Legend>();
        GameObject mesh = GameObject.Find("Complete_Mesh");

        showAbnormal = false;
        showSymmetry = false;
        boxTexture = Resources.Load("grey", typeof(Texture2D)) as Texture2D;
        standartSkin = Resources.Load("New GUISkin", typeof(GUISkin)) as GUISkin;

        myFont = Resources.Load("avenir", typeof(Font)) as Font;
        GameObject engine = GameObject.Find("CE");
        GameObject camara = GameObject.Find("XIM_TrackerCameraCenter");
        myCamera = camara.GetComponent("CameraNavigation") as CameraNavigation;
        dA = GameObject.Find("Datasets").GetComponent("DatasetAnalysis") as DatasetAnalysis;
        if (engine != null)
            ce = engine.GetComponent<CompositionEngine>();
        nodePlot = pnodePlot;
        // The cluster view spreads nodes between these two bounds. With offset at its default of
        // 0, topeRight is -90 and topeLeft is 65.
        topeRight = offset - 90f;
        topeLeft = offset + 65f;
        brainMesh = GameObject.Find("BrainII");
        cameraAnatomical3D = GameObject.Find("Camera3D");
        newFont = Resources.Load("Arial", typeof(Font)) as Font;
        selection = GameObject.Find("Interaction").GetComponent<Selection>();
        gv = this.gameObject.GetComponent("GraphMLView") as GraphMLView;
        gm = gv.gm;
        cnme = GameObject.Find("ConnectomeRoot").GetComponent("Connectome") as Connectome;
        // Runs after cnme is found, because it reads the connectome's current atlas.
        AddWeights();
        paintAllRegions();
        myStyleProgress.normal.textColor = Color.white;
        myStyleProgress.fontSize = 20;
        myStyleSymmetry.normal.textColor = Color.white;
        myStyleSymmetry.fontSize = 20;
        makeListRegionNodes();
        calcNodesPositionsFromWeight();
        nodeLines = getNodeLines();
        // Creates an empty per-row history for each of the eight group names. resetPlotStructures
        // rebuilds the same shape whenever a simulation is loaded.
        phaseHistory_7_regions_CosSin = (new Dictionary<string, Dictionary<int, Tuple<float, float>>> { { "Lparietal", new Dictionary<int, Tuple<float, float>>() },{ "Rparietal", new Dictionary<int, Tuple<float, float>>()}, 
            { "Ltemporo-occipital", new Dictionary<int, Tuple<float, float>>() },{ "Rtemporo-occipital", new Dictionary<int, Tuple<float, float>>() },
            { "Lfrontal", new Dictionary<int, Tuple<float, float>>()},{ "Rfrontal", new Dictionary<int, Tuple<float, float>>() },{ "medial frontal-parietal", new Dictionary<int, Tuple<float, float>>()},
            { "whole brain", new Dictionary<int, Tuple<float, float>>()} });
        phaseHistory_7_regions_MOD = (new Dictionary<string, Dictionary<int, float>> { { "Lparietal", new Dictionary<int, float>() },{ "Rparietal", new Dictionary<int, float>()},
            { "Ltemporo-occipital", new Dictionary<int, float>()},{ "Rtemporo-occipital", new Dictionary<int, float>()},{ "Lfrontal", new Dictionary<int, float>()},
            { "Rfrontal", new Dictionary<int, float>()},{ "medial frontal-parietal", new Dictionary<int, float>() },{ "whole brain", new Dictionary<int, float>()}});
        // From now on Render eases nodes toward CalculateNodePosition instead of snapping them to
        // anatomical coordinates. LoadSimulation(int) turns snapping back on.
        firstDisplay = false;
        step = longStep;

        // ce is used here and in every Update without a null check, so the CE object with a
        // CompositionEngine must be present.
        nodeActivity = ce.nodeActivity;
        // Each message from the UDP listener is stored in ipadMessage and handled by the next
        // Update, which then clears it. A message that arrives before that is handled overwrites
        // the earlier one.
        GameObject.Find("Sensors").GetComponent<UDPlistener>().iPadData += delegate(string msg) { ipadMessage = msg; };
    }

    /// <summary>
    /// this function gets all nodes that belong to a predefined group of region (Wernicke), then it colors 
    /// all the edges from those nodos if rendered
    /// </summary>
    public void checkGroupRegions()
    {

        // Hides every node and clears its network flag, so only the nodes matched below are shown
        // and get white edges.
        for (int i = 1; i <= gm.Nodes.Count; i++)
        {
            gm.Nodes[i].iShowMyNetwork = false;
            gm.Nodes[i].isVisible = false;
        }

        //all edges to the node
        for (int i = 0; i < explicitDetection.Count(); i++)
        {
            // The split is only logged. For "Brodmann area 11 Left" it prints "Brodmann area".
            string[] result = explicitDetection[i].Split(new char[] { ' ', ',' });
            Debug.Log("result: " + result[0] + " " + result[1]);

            for (int j = 1; j <= gm.Nodes.Count; j++)
            {

                // A node matches when its Talairach label or its Brodmann label equals the entry
                // exactly, with case counted. Both checks set the same three flags.
                if (gm.Nodes[j].regionTalairach == (explicitDetection[i]))
                {
                    gm.Nodes[j].iShowMyNetwork = true;
                    gm.Nodes[j].isRegion = true;
                    gm.Nodes[j].isVisible = true;
                }


                if (gm.Nodes[j].regionBrodmannAreas == explicitDetection[i])
                {
                    gm.Nodes[j].iShowMyNetwork = true;
                    gm.Nodes[j].isRegion = true;
                    gm.Nodes[j].isVisible = true;
                }
            }
        }
        // The overload without arguments draws the marked nodes' edges white at full width,
        // besides those of the nodes at or above hSliderValue.
        RecalculateEdges();
    }

    /// <summary>
    /// This function controlls multimodal data or keyboard buttons
    /// </summary>
    public void Update()
    {
        // epilepticCase is recomputed every frame from lastSim and keeps its last value while
        // lastSim is null.
        if (lastSim != null)
        {
            if (lastSim == "sim998" || lastSim == "epiPert2_998")
            {
                epilepticCase = true;
            }
            else
            {
                epilepticCase = false;
            }
        }

        // Render runs before the engine's colors are applied below, so those colors first appear
        // on the next frame.
        Render();
        // Each value is a fraction of a full turn on the color wheel for node i+1. The list is
        // then replaced with an empty one, so each batch is applied only once.
        if (ce.nodeActivity.Count > 0)
        {
            for (int i = 0; i < ce.nodeActivity.Count; i++)
            {
                gm.Nodes[i + 1].myColor = readColorWheelActivity(ce.nodeActivity[i]);
                gm.Nodes[i + 1].iShowMyNetwork = false;
            }
            ce.nodeActivity = new List<float>();
        }
        // Read every frame, so a code that stays set keeps moving the camera on every frame.
        cameraRotate = ce.cameraInteract;
        // A spoken command takes the remote command's path below.
        if (ce.speechCommandReceived)
        {
            ipadMessage = ce.speechCommand;
            ce.speechCommandReceived = false;
        }

        switch (cameraRotate)
        {
            case (int)Controlers.thickness:
                myCamera.rotateUp();
                break;
            case (int)Controlers.plot:
                myCamera.rotateDown();
                break;
            case (int)Controlers.clusterAnatomical:
                myCamera.rotateLeft();
                break;
            case (int)Controlers.kinect:
                myCamera.rotateRight();
                break;
            case (int)Controlers.keyboard:
                myCamera.zoomIn();
                break;
            case (int)Controlers.clean:
                myCamera.zoomOut();
                break;
        }
        if (activityMessage != string.Empty)
            Debug.Log("activity: " + activityMessage);
        if (ipadMessage != string.Empty)
        {
            // Messages are colon-separated as kind:verb:target:argument. For example,
            // "remoteCommand:select:simulation:Healthy_brain_resting_state" loads that CSV, and
            // "remoteCommand:controls:play" starts or resumes playback.
            string[] parts = ipadMessage.Split(new char[] { ':' });
            switch (parts[0])
            {
                case "noise":
                    Debug.Log("my message: " + parts[1]);
                    break;
                case "remoteCommand":
                    switch (parts[1])
                    {
                        case "controls":
                            switch (parts[2])
                            {
                                case "play":
                                    play_button();
                                    break;
                                case "pause":
                                    pause_button();
                                    break;
                                case "reset":
                                    selection.Reset();
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case "search":
                            {
                                // The search text goes into both the legend and the input field.
                                // Any exception from doTheSearch is swallowed, so the message is
                                // still cleared below.
                                myLegend.stringToEdit = parts[3];
                                GameObject.Find("SearchInputField").GetComponent<InputField>().text = parts[3];
                                try
                                {
                                    myLegend.doTheSearch();
                                }
                                catch
                                {
                                }

                            }
                            break;
                        case "select":
                            switch (parts[2])
                            {
                                case "simulation":
                                    LoadSimulation(parts[3]);
                                    break;
                                case "region":
                                    Debug.Log("CAMBIADO REG");
                                    myLegend.showCircuitInNetwork(parts[3]);
                                    break;
                            }
                            break;
                        case "viz":
                            switch (parts[2])
                            {
                                case "clean":
                                    myLegend.clean_button();
                                    break;
                                case "plotoff":
                                    erasePlot();
                                    break;
                            }
                            break;
                    }
                    break;
                default:
                    break;
            }
            // Cleared so that each message is handled only once.
            ipadMessage = string.Empty;
        }
    }
    string ipadMessage = string.Empty;
    string activityMessage = string.Empty;


    /// <summary>
    /// If a group of networks has been added to the visualization, this function will 
    /// instantiate a spere with a material for each of those elements
    /// </summary>
    public void instantiate()
    {

        // The color is read from gm.Nodes[cnt], where cnt counts the enumerated nodes from 1,
        // while the parent object and the sphere name come from item.Key.
        int cnt = 1;
        foreach (var item in gm.Nodes)
        {
            GameObject childGO = gv.getNodeByIndex("" + item.Key); //Need to know original number of seeds

            GameObject mysphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            mysphere.layer = 21;
            mysphere.name = "node_" + item.Key;

            SphereCollider sCollider = mysphere.GetComponent("SphereCollider") as SphereCollider;
            sCollider.isTrigger = true;
            if (sCollider != null)
            {
                sCollider.radius = 3f;
            }


            Texture2D myTexture = (Texture2D)Resources.Load("emitter", typeof(Texture2D));

            mysphere.transform.parent = childGO.transform;
            mysphere.transform.localPosition = new Vector3(0f, 0.25f, 0f); //Transparency issue on the sphere caused by over
            mysphere.transform.localScale = Vector3.one * 1.25f; //Transparency issue on the sphere


            Material mymat2 = new Material(Shader.Find("Custom/Outline"));
            // Copies the node color with full alpha into the outline material, which uses the
            // emitter texture.
            Color t_color = new Color(gm.Nodes[cnt].myColor.r, gm.Nodes[cnt].myColor.g, gm.Nodes[cnt].myColor.b, 1);
            mymat2.SetColor("_Color", t_color);
            mymat2.SetTexture("_MainTex", myTexture);
            mysphere.GetComponent<Renderer>().material = mymat2;
            cnt++;

        }
    }

    /// <summary>
    /// This function creates the fmri Images over the 3D anatomical model.
    /// </summary>
    public void readSlicedImages()
    {

        // Loads slices IM1 to IM165 and stacks them along local z at -110 + i * 1.05. Slice 1 sits
        // at -108.95 and slice 165 at 63.25.
        for (int i = 1; i <= 165; i++)
        {
            GameObject myImages = GameObject.Find("fMRI_Images");
            Texture2D tImage = (Texture2D)Resources.Load("images/IM" + i, typeof(Texture2D));
            GameObject image = GameObject.CreatePrimitive(PrimitiveType.Plane);
            image.GetComponent<MeshCollider>().enabled = false;
            image.transform.parent = myImages.transform;
            image.name = "fmri_" + i;

            float offset = -110 + i * 1.05f;
            image.transform.localEulerAngles = new Vector3(270, 270, 90);
            image.transform.localPosition = new Vector3(0, 0, offset);
            image.transform.localScale = new Vector3(28.7363f, 1, -25.0960f);

            Material mymat2 = new Material(Shader.Find("UnlitAlpha"));
            mymat2.SetTexture("_MainTex", tImage);
            image.GetComponent<Renderer>().material = mymat2;
        }
    }

    /// <summary>
    /// Coroutine that yields once and then ends.
    /// </summary>
    public IEnumerator render()
    {
        yield return null;
    }

    /// <summary>
    /// This function calculates the positions of the emteryless/empty spheres 
    /// representing each of the nodes.
    /// </summary>
    private Vector3 CalculateNodePosition(int index)
    {
        // Returns the anatomical coordinates unless the cluster view is on. In that case it
        // returns the weight-based position built by calcNodesPositionsFromWeight. index is the
        // 1-based node key.
        Vector3 p = Vector3.zero;
        if (!DisplayNodeClusters)
        {
            //normal network is not selected, so display original node positions
            p = gm.Nodes[index].currentCoordinates;
        }
        else
        {
            //normal network is selected, so node level 2 display is activated. put the nodes around
            //their level 1 parent
            p = getPositionFromWeight[index];
        }
        return p;
    }

    /// <summary>
    /// Maps totalWeight linearly from 0..19 onto topeRight..topeLeft and then snaps it to the upper
    /// edge of the first of five bands it falls below, with a jitter of ±6. With the default
    /// bounds, offsetX is 31. A weight of 9.5 maps to -12.5, which first falls below the third band
    /// edge at 3, so the band value is 3 ± 6. A weight of 19 or more fits no band and its band
    /// value stays 0.
    /// </summary>
    private void calcNodesPositionsFromWeight() {
        // We assume that the min and max value of invCyc  is 0 and 19 respectively.
        float min = 0f;
        float max = 19f;
        getPositionFromWeight = new Dictionary<int, Vector3>();
        float z = 6f;
        float x_off = 20f;
        float y_off = 20f;
        float constangle = 0f;
        float offsetY = 20f;
        float offsetX = (topeLeft - topeRight) / 5f; // splitting in 5
        for (var i = 1; i <= gm.Nodes.Count(); i++) {
            float val = gm.Nodes[i].totalWeight;
            float x = Map(val, min, max, topeRight, topeLeft);
            float y = 0;
            for (var j = 1; j < 6; j++) {
                if (x < topeRight + j * offsetX) {
                    y = topeRight + j * offsetX + z * UnityEngine.Random.Range(-1f, 1f);
                    // Setting j to 6 leaves the loop after the first matching band.
                    j = 6;
                }
            }
            float mod_x = constangle + x_off * UnityEngine.Random.Range(-1f, 1f);
            float mod_y = offsetY + y_off * UnityEngine.Random.Range(-1f, 1f);
            // The band value becomes x. y gets 0 ± 20 and z gets 20 ± 20, so nodes of similar
            // weight line up in columns.
            Vector3 position = new Vector3(y, mod_x, mod_y);
            getPositionFromWeight.Add(i, position);
        }
    }

    public void Render()
    {
        // Both arrays are indexed from 0, so node key n is read at n - 1.
        bool[] sRegions = gm.getSelectedRegionFromSelectedNode();
        int[] overridenRegions = gm.getOverridenRegions();
        int counter = 1;
        //select the node, calculate the level, enter a dictionary with level 
        //numbers and node lists, call the method again, select the dictionary 
        //by level number and calculate new position for the nodes in there
        foreach (Transform child in transform)
        {
            // Children whose names have at most three characters are treated as node holders named
            // by their 1-based node number. The conversion sits outside the try block below.
            if (child.gameObject.name.Length <= 3)
            {

                counter = Convert.ToInt32(child.name);
                // This local shadows the field. It starts at zero on every call, so SmoothDamp
                // starts each frame from rest.
                Vector3 velocity = Vector3.zero;
                if (firstDisplay)
                    child.transform.localPosition = gm.Nodes[counter].currentCoordinates;
                else
                {
                    // A smoothing time of 0.12 s eases each node toward its target, which animates
                    // the switch between the anatomical and cluster views.
                    child.transform.localPosition = Vector3.SmoothDamp(child.transform.localPosition, CalculateNodePosition(counter), ref velocity, .12f); //0.12f by default
                }

                // sOutline keeps a copy of the node color at full alpha. The visible branch below
                // restores sColor from it after ApplyVisualState runs.
                Color sColor = new Color(gm.Nodes[counter].myColor.r, gm.Nodes[counter].myColor.g, gm.Nodes[counter].myColor.b, 1);
                Color sOutline = new Color(gm.Nodes[counter].myColor.r, gm.Nodes[counter].myColor.g, gm.Nodes[counter].myColor.b, 1); //Mod 0.5f alpha
                // Grey that hidden nodes receive as their fill.
                Color filteredColor = new Color(0.3f, 0.3f, 0.3f, 1f);
                Color out_c = new Color(gm.Nodes[counter].myColor.r, gm.Nodes[counter].myColor.g, gm.Nodes[counter].myColor.b, 0.5f);

                // Default outline width for the material. The region branch sets it to 2, and the
                // simulation branch sets it to 0.
                float thickness = 0.001f;
                float overRide = 1.0f;
                try
                {
                    // The first child is the node's sphere. A holder without a child, or any
                    // exception in the state chain, lands in the empty catch, and that node keeps
                    // its previous look for this frame.
                    Transform ball = child.GetChild(0);

                    // Later steps overwrite earlier ones. The direct assignments below set the
                    // precedence: visibility first, then the simulation heat map, and finally the
                    // color of an overridden region.
                    if (gm.Nodes[counter].bookmarked[0])
                    {
                        ApplyVisualState(NodeVisualStates.SELECTED_REGION, ref sColor, ref thickness, ref out_c, overRide);
                        overRide = counter;
                    }


                    //color over nodes if visible = true
                    //Original color shows first
                    if (gm.Nodes[counter].isVisible)
                    {
                        ApplyVisualState(NodeVisualStates.VISIBLE, ref sColor, ref thickness, ref out_c, overRide);
                        overRide = counter;
                        // A visible node shows its own color, whatever the VISIBLE state wrote to
                        // sColor.
                        sColor = sOutline;
                    }
                    else
                    {
                        ApplyVisualState(NodeVisualStates.HIDE, ref sColor, ref thickness, ref filteredColor, overRide);
                        overRide = counter;
                        // A hidden node is filled with the grey instead of its color.
                        sColor = filteredColor;
                    }

                    if (gm.Nodes[counter].search)
                        ApplyVisualState(NodeVisualStates.SEARCH, ref sColor, ref thickness, ref out_c, overRide);

                    if (gm.Nodes[counter].isSink)
                        ApplyVisualState(NodeVisualStates.SINK, ref sColor, ref thickness, ref out_c, overRide);

                    if (gm.Nodes[counter].isPath)
                        ApplyVisualState(NodeVisualStates.PATH, ref sColor, ref thickness, ref out_c, overRide);

                    // The saliency tints apply only when the node's region is not the one under
                    // the pointer.
                    if (gm.Nodes[counter].property == GraphModel.Node.NODE_PROPERTY.LOW_SALIENT && !sRegions[counter - 1])
                        ApplyVisualState(NodeVisualStates.LOW_SALIENCY, ref sColor, ref thickness, ref out_c, overRide);

                    if (gm.Nodes[counter].property == GraphModel.Node.NODE_PROPERTY.HIGH_SALIENT && !sRegions[counter - 1])
                        ApplyVisualState(NodeVisualStates.HIGH_SALIENCY, ref sColor, ref thickness, ref out_c, overRide);

                    if (gm.Nodes[counter].clicked)
                    {
                        ApplyVisualState(NodeVisualStates.CLICKED, ref sColor, ref thickness, ref out_c, overRide);
                        Debug.Log(gm.Nodes[counter].regionTalairach);
                    }

                    if (gm.Nodes[counter].isRegion)
                    {
                        // Regions marked by checkGroupRegions get a width of 2 before their visual
                        // state is applied.
                        thickness = 2.0f;
                        ApplyVisualState(NodeVisualStates.OVER_AREA2, ref sColor, ref thickness, ref out_c, overRide);
                    }


                    if (Selection.currentStatus == Selection.States.POINTING_REGION || Selection.currentStatus == Selection.States.POINTING_SUBREGION)
                    {
                        if (sRegions[counter - 1])
                        {
                            ApplyVisualState(NodeVisualStates.OVER_AREA, ref sColor, ref thickness, ref out_c, overRide);
                            overRide = counter;
                        }
                    }

                    if (Selection.currentStatus == Selection.States.POINTING_SUBREGION && GraphMLView.CurrentNodeSelected == gm.Nodes[counter].index)
                    {
                        ApplyVisualState(NodeVisualStates.OVER_NODE, ref sColor, ref thickness, ref out_c, overRide);
                        overRide = counter;
                    }

                    if (GraphModel.SimulationRunning)
                    {

                        // During a running simulation, the fill is a heat-map pixel. Activity is
                        // clamped to 0..0.99 and multiplied by the map width, so 0.5 on a
                        // 256-pixel-wide map reads column 128.
                        sColor = VisualizationProperties.sHeatMap.GetPixel((int)(Mathf.Clamp(gm.Nodes[counter].currentActivity, 0f, 0.99f) * VisualizationProperties.sHeatMap.width), 0);
                        thickness = 0;
                        out_c = gm.Nodes[counter].DefaultColor;
                    }


                    if (gm.Nodes[counter].isSource)
                    {
                        ApplyVisualState(NodeVisualStates.HIGHLIGHT, ref sColor, ref thickness, ref out_c, overRide);
                    }


                    if (gm.Nodes[counter].highlight)
                    {
                        ApplyVisualState(NodeVisualStates.HIGHLIGHT, ref sColor, ref thickness, ref out_c, overRide);
                    }

                    if (overridenRegions[counter - 1] != 0)
                    {
                        // Seeding with the region's override value gives the same random color on
                        // every frame for the same value. The seed is global to Unity's generator,
                        // so later Random calls in this frame follow from it.
                        UnityEngine.Random.seed = overridenRegions[counter - 1];
                        Vector3 randomColor = UnityEngine.Random.onUnitSphere;
                        sColor = new Color(randomColor.x, randomColor.y, randomColor.z, 1);

                        if (sRegions[counter - 1])
                            sColor = Color.white;
                    }

                    doIt(ball, sColor, out_c, thickness);
                }
                catch
                {

                }

            }

        }

        // After leaving the cluster view, edges are drawn once more with RecalculateEdges(null,
        // 1), because the cluster view cleared them on every frame.
        if (recalculateOnce && !DisplayNodeClusters)
        {
            RecalculateEdges(null, 1);
            recalculateOnce = false;
        }

        // In the cluster view, edges are cleared on every frame and the brain mesh is hidden.
        if (DisplayNodeClusters)
        {
            cleanEdges();
            if (brainMesh != null)
                brainMesh.SetActive(false);
            recalculateOnce = true;
        }
        else
        {
            if (brainMesh != null)
                brainMesh.SetActive(true);
        }


        // While playing, generalCounter alternates between 1 and 0 on each Render. FixedUpdate
        // advances only when it is 1, so playback moves on at most every other rendered frame.
        if (playTimeStamp)
        {
            generalCounter++;
            generalCounter %= 2;
        }
        else
            generalCounter = 0;

        // When electrode playback starts, all nodes are greyed and the threshold is set to 50
        // once. changeColor prevents repeating this on later frames.
        if (Electrodes.play && changeColor)
        {
            for (int i = 1; i <= gm.Nodes.Count; i++) {
                gm.Nodes[i].myColor = new Color(0.2f, 0.2f, 0.2f, 1f);
            }

            hSliderValue = 50;
            changeColor = false;
            changePrevColor = true;
            
        }
        else if (!Electrodes.play)
        {
            // When electrode playback stops, the region colors saved in myPrevColor are restored
            // once and the threshold is set to 5. changeColor is then re-armed for the next start.
            if (changePrevColor)
            {
                for (int i = 1; i <= gm.Nodes.Count; i++)
                    gm.Nodes[i].myColor = gm.Nodes[i].myPrevColor;
                changePrevColor = false;
                hSliderValue = 5f;
            }


            changeColor = true;
        }


        // Looked up by name on every frame, and the light follows the camera, so the Point_light
        // object must exist.
        GameObject lightPosition = GameObject.Find("Point_light");
        lightPosition.transform.localPosition = (Camera.main.transform.position);


        // While an epileptic run is paused, a click with a node selected redraws only the edges of
        // nodes whose phase lies within 0.2 rad of that node's phase.
        if (simulationPaused && epilepticCase) { 
            int selection = GraphMLView.CurrentNodeSelected;
            if (selection != -1 && Input.GetMouseButtonDown(0)) {
                myPhase = gm.Nodes[selection].iPhase;
                RecalculateEdges(myPhase);
            }
        }
    }



    public void forward()
    {

        // Draws the current row and then moves ahead by step. Unlike FixedUpdate, it does not
        // check for the end of the file or update the counter label.
        if (dataLineCounter < nSteps)
        {
            readingPoints(dataLineCounter);

            float r, g, b;

            for (int n = 0; n < timeStamp.Length; n++)
            {
                // Activity clamped to 0..100 picks a row of colorSample from 1 to 790. For
                // example, 100 gives 790 and 0 gives 1.
                int y = (int)Map(Mathf.Clamp(timeStamp[n], 0, 100), 0, 100, 1, 790);
                r = Map(colorSample.GetPixel(16, y).r, 0, 1, 0.05f, 1);
                g = Map(colorSample.GetPixel(16, y).g, 0, 1, 0.05f, 1);
                b = Map(colorSample.GetPixel(16, y).b, 0, 1, 0.05f, 1);
                gm.Nodes[n + 1].myColor = new Color(r, g, b, 1);
            }

            RecalculateEdges(null, 1);
            // step is 20 after Start, so each call skips 20 rows.
            dataLineCounter += step;
        }


    }

    /// <summary>
    /// Samples the color wheel on a circle of radius 80 px around pixel (250, 250), with the angle
    /// in radians, and returns alpha 0.2. An angle of 0 reads pixel (330, 250). Map from 0..1 to
    /// 0..1 leaves the channels unchanged.
    /// </summary>
    public Color readColorWheel(float inDegree = 0f)
    {
        float magnitud = 80;

        float x1 = Mathf.Cos(inDegree) * magnitud + 250;
        float x2 = Mathf.Sin(inDegree) * magnitud + 250;

        float r = Map(colorWheel.GetPixel((int)x1, (int)x2).r, 0, 1, 0, 1);
        float g = Map(colorWheel.GetPixel((int)x1, (int)x2).g, 0, 1, 0, 1);
        float b = Map(colorWheel.GetPixel((int)x1, (int)x2).b, 0, 1, 0, 1);


        return (new Color(r, g, b, 0.2f));
    }
    /// <summary>
    /// The input is a fraction of a turn. 0.25 becomes about π/2 and reads about pixel (250, 330).
    /// </summary>
    public Color readColorWheelActivity(float inDegree = 0f)
    {
        float magnitud = 80;

        float degree = inDegree * 3.141596f * 2;

        float x1 = Mathf.Cos(degree) * magnitud + 250;
        float x2 = Mathf.Sin(degree) * magnitud + 250;

        float r = Map(colorWheel.GetPixel((int)x1, (int)x2).r, 0, 1, 0, 1);
        float g = Map(colorWheel.GetPixel((int)x1, (int)x2).g, 0, 1, 0, 1);
        float b = Map(colorWheel.GetPixel((int)x1, (int)x2).b, 0, 1, 0, 1);


        return (new Color(r, g, b, 1));
    }
    /// <summary>
    /// Uses a radius of 180 px on colorWheel_2 and full alpha. An angle of π reads pixel (70, 250).
    /// paintAllRegions feeds it evenly spaced angles.
    /// </summary>
    public Color readColorWheelAreas(float inDegree = 0f)
    {
        float magnitud = 180;

        float x1 = Mathf.Cos(inDegree) * magnitud + 250;
        float x2 = Mathf.Sin(inDegree) * magnitud + 250;

        float r = Map(colorWheel_2.GetPixel((int)x1, (int)x2).r, 0, 1, 0, 1);
        float g = Map(colorWheel_2.GetPixel((int)x1, (int)x2).g, 0, 1, 0, 1);
        float b = Map(colorWheel_2.GetPixel((int)x1, (int)x2).b, 0, 1, 0, 1);


        return (new Color(r, g, b, 1));
    }

    /// <summary>
    /// Draws the current row and then steps back by step. The guard stops at row 0, but a counter
    /// between 1 and step - 1 can step below zero.
    /// </summary>
    public void backward()
    {
        if (dataLineCounter > 0)
        {
            // The row is read before the counter moves, so the first backward call redraws the row
            // that is already shown.
            readingPoints(dataLineCounter);

            float r, g, b;

            for (int n = 0; n < timeStamp.Length; n++)
            {
                int y = (int)Map(Mathf.Clamp(timeStamp[n], 0, 100), 0, 100, 1, 790);
                r = Map(colorSample.GetPixel(16, y).r, 0, 1, 0.05f, 1);
                g = Map(colorSample.GetPixel(16, y).g, 0, 1, 0.05f, 1);
                b = Map(colorSample.GetPixel(16, y).b, 0, 1, 0.05f, 1);
                gm.Nodes[n + 1].myColor = new Color(r, g, b, 1);
            }

            RecalculateEdges(null, 1);
            // readingPoints has added this row to the plot history again, since the time series
            // only grow.
            dataLineCounter -= step;
        }
    }

    /// <summary>
    /// Playback runs here rather than in Update. It needs generalCounter to be 1, a row left,
    /// playback on and no pause.
    /// </summary>
    public void FixedUpdate()
    {


        if (generalCounter == 1 && dataLineCounter <= nSteps - 1 && playTimeStamp && !simulationPaused)
        {
            // The simulationCtr object, with a Text component, must exist while playback runs.
            GameObject.Find("simulationCtr").GetComponent<Text>().text = dataLineCounter.ToString();
            readingPoints(dataLineCounter);

            float r = 0, g = 0, b = 0;

            for (int n = 0; n < timeStamp.Length; n++)
            {
                if (lastSim != "sim998" && lastSim != "epiPert2_998")
                {
                    // Activity is clamped to 0..100, as forward and backward do. Example: 50 maps to
                    // row 395 of colorSample, and 0.25 maps to row 2.
                    int y = (int)Map(Mathf.Clamp(timeStamp[n], 0, 100), 0, 100, 1, 790);
                    r = Map(colorSample.GetPixel(16, y).r, 0, 1, 0.01f, 1f);
                    g = Map(colorSample.GetPixel(16, y).g, 0, 1, 0.01f, 1f);
                    b = Map(colorSample.GetPixel(16, y).b, 0, 1, 0f, 1f);

                    // Activity below 0.25 is drawn black instead of from the ramp.
                    if (timeStamp[n] < 0.25)
                        gm.Nodes[n + 1].myColor = new Color(0f, 0f, 0f, 1f);
                    else
                        gm.Nodes[n + 1].myColor = new Color(r, g, b, 1);
                }
                else
                {
                    // In phase files each value is an angle in radians. It is stored as iPhase for
                    // the phase edge filter and colored by its sine, which maps -1..1 onto rows
                    // 254..790. An angle of 0 gives row 522, and π/2 gives row 790.
                    float angle = timeStamp[n];
                    gm.Nodes[n + 1].iPhase = angle;
                    int y = (int)Map(Mathf.Sin(angle), -1f, 1f, 254, 790);

                    r = Map(colorSample.GetPixel(16, y).r, 0, 1, 0f, 1f);
                    g = Map(colorSample.GetPixel(16, y).g, 0, 1, 0f, 1f);
                    b = Map(colorSample.GetPixel(16, y).b, 0, 1, 0f, 1f);
                    gm.Nodes[n + 1].myColor = new Color(r, g, b, 1);
                }

            }
            // Playback ends when the counter reaches the last full step. With nSteps at 1000 and a
            // step of 20, rows 0, 20, …, 980 are shown and row 980 ends the run.
            if (dataLineCounter >= (nSteps - step))
            {
                Debug.Log("the file has ended");
                simEnded = "- Simulation ended";
                endOfSim = true;
                elapsed = nSteps;
                playTimeStamp = false;
                // Reloads the file so that nSteps and linesInFile match the file again. It then
                // re-enables the legend and shows the 3D camera.
                setTimeStamp(lastSim);
                simulationRunning = false;
                simulationPaused = false;
                enableGUI();
                if (cameraAnatomical3D != null)
                    cameraAnatomical3D.SetActive(true);

            }
            else
            {
                simEnded = string.Empty;
                endOfSim = false;
            }
            // This still runs after the end is reached, so the counter ends up past the last shown
            // row.
            dataLineCounter += step;

        }
    }

    /// <summary>
    /// Sets the fill color, the outline color and the outline width on the sphere's material.
    /// Renderer.material gives each sphere its own material instance.
    /// </summary>
    public void doIt(Transform node, Color color, Color outlineColor, float outlineThickness)
    {

        node.GetComponent<Renderer>().material.SetColor("_Color", color);
        node.GetComponent<Renderer>().material.SetColor("_OutlineColor", outlineColor);
        node.GetComponent<Renderer>().material.SetFloat("_Outline", outlineThickness);

    }

    /// <summary>
    /// Starts playback from row 0 of the file already loaded by LoadSimulation. It clears the node
    /// selection and disables the legend while playing.
    /// </summary>
    public void StartSimulation()
    {
        if (cameraAnatomical3D != null)
            cameraAnatomical3D.SetActive(false);
        dataLineCounter = 0;
        playTimeStamp = true;

        Debug.Log("running simulation");
        GraphMLView.CurrentNodeSelected = -1;
        simulationRunning = true;
        simulationPaused = false;
        disableGUI();
    }

    /// <summary>
    /// Loads the file by its index in allFiles. Setting firstDisplay makes Render snap nodes back
    /// to anatomical coordinates, and the plot history is cleared so plots start fresh.
    /// </summary>
    public void LoadSimulation(int file)
    {
        playTimeStamp = false;
        setTimeStamp(allFiles[file]);
        dataLineCounter = 0;
        firstDisplay = true;
        lastSim = allFiles[file];
        resetPlotStructures();
        simulated_time = 0;
        simulationRunning = false;
        simulationPaused = false;
        Debug.Log("Loaded: " + allFiles[file]);
    }
    /// <summary>
    /// Used by remote commands with a file name. GetTimeStampPath throws when the name resolves
    /// outside the timeStamp folder. Unlike the index overload, this one also erases the plot and
    /// leaves firstDisplay unchanged.
    /// </summary>
    public void LoadSimulation(string file)
    {
        lastSim = file;
        playTimeStamp = false;
        setTimeStamp(file);
        dataLineCounter = 0;
        lastSim = file;
        resetPlotStructures();
        erasePlot();
        simulated_time = 0;
        simulationRunning = false;
        simulationPaused = false;
        sim_panel = true;
        loading_sim = true;
        Debug.Log("Loaded: " + file);
    }
    /// <summary>
    /// Each line of the file is one time step, so nSteps is the line count.
    /// </summary>
    public void setTimeStamp(string inFile)
    {
        linesInFile = System.IO.File.ReadAllLines(GetTimeStampPath(inFile));
        nSteps = linesInFile.Length;
    }
    /// <summary>
    /// Reads a fixed file in which line i holds node i + 1's phases, one column per step.
    /// </summary>
    public void loadPhase()
    {
        linesInPhase = System.IO.File.ReadAllLines("./Data/phase/dataTestFile.csv");
        nPhaseSteps = linesInPhase.Length;
    }

    /// <summary>
    /// Colors each node from its phase in column step and sums the nodes' unit vectors.
    /// averageAngle gets the length of that sum, not divided by the node count, so two nodes both
    /// at 0 rad give 2.
    /// </summary>
    public void runPhase(int step = 0)
    {
        float radCos = 0;
        float radSin = 0;
        float average_x = 0;
        float average_y = 0;
        float calculatedAngle = 0;
        for (int i = 0; i < linesInPhase.Length; i++)
        {
            string[] dataValues = linesInPhase[i].Split(new char[] { ',' });

            gm.Nodes[i + 1].myColor = readColorWheel(float.Parse(dataValues[step]));

            radCos = float.Parse(dataValues[step]);
            average_x += Mathf.Cos(radCos);
            average_y += Mathf.Sin(radCos);
        }
        averageAngle = Mathf.Sqrt(average_x * average_x + average_y * average_y);
        calculatedAngle = Mathf.Atan2(average_y, average_x);
    }

    /// <summary>
    /// Optionally removes the child edge objects and then redraws through RecalculateEdges(at,
    /// modulo).
    /// </summary>
    public void ShowEdges(atlasType at, bool destroyEdges, int modulo)
    {

        if (destroyEdges)
            DestroyEdges();

        RecalculateEdges(at, modulo);
        activateEdges = true;
    }

    /// <summary>
    ///  This method reads the lines of a .csv, the line corresponds to a timestamp
    /// </summary>
    /// <param name="valueIn">
    /// the line of the file that will be read, corresponds to a timestamp
    /// </param>
    public void readingPoints(int valueIn)
    {
        // elapsed records the row just read. The end of playback sets it to nSteps.
        elapsed = (float)valueIn;
        if (lastSim == "DMN attenuation")
            dmn_con = 100 - 5 * valueIn;

        timeStamp = new float[nNodes];
        timeStamp = new float[nNodes];
        string[] dataValues = linesInFile[valueIn].Split(new char[] { ',' });
        Tuple<float, float> tCosSin = new Tuple<float, float>(0f, 0f);

        // Every region gets an entry for this step, so the phase plot has one point per visited
        // step. The entries added here are zero; the whole brain's are set from the sums below.
        for (int i = 0; i < regions_7_names.Count(); i++)
        {
            string r = regions_7_names[i];
            // ContainsKey lets a row be revisited, for example by stepping backward, without Add
            // throwing. The entry from the first visit is kept.
            if (!phaseHistory_7_regions_CosSin[r].ContainsKey(valueIn))
            {
                phaseHistory_7_regions_CosSin[r].Add(valueIn, tCosSin);
            }
            if (!phaseHistory_7_regions_MOD[r].ContainsKey(valueIn))
            {
                phaseHistory_7_regions_MOD[r].Add(valueIn, 0.0f);
            }
        }
        float sum_of_Cos = 0f;
        float sum_of_Sin = 0f;
        for (int i = 0; i < dataValues.Length; i++)
        {
            timeStamp[i] = float.Parse(dataValues[i]);
            float angle = timeStamp[i];

            float cos_t = Mathf.Cos(angle);
            float sin_t = Mathf.Sin(angle);

            float cosIn = cos_t;
            float sinIn = sin_t;

            sum_of_Cos += cos_t;
            sum_of_Sin += sin_t;

            List<Vector2> point = new List<Vector2>();
            // Plot points are clamped at 0, so negative values show as 0 and the stored maximum is
            // never below 0.
            Vector2 item = new Vector2(valueIn, Math.Max(0, timeStamp[i]));

            // A node's first row starts its series. Later rows append to it, so stepping backward
            // or replaying adds points again and out of order.
            if (!nodesTimeSeries.ContainsKey(i + 1))
            {
                point.Add(item);
                nodesTimeSeries.Add(i + 1, point);
                maxActivityOfNodes.Add(i + 1, item.y);
            }
            else
            {
                point = nodesTimeSeries[i + 1];
                point.Add(item);
                nodesTimeSeries[i + 1] = point;
                if (item.y > maxActivityOfNodes[i + 1])
                {
                    maxActivityOfNodes[i + 1] = item.y;
                }
            }
        }
        // The whole brain's synchrony is the length of the mean of the nodes' unit vectors, 0..1.
        phaseHistory_7_regions_CosSin["whole brain"][valueIn] = new Tuple<float, float>(sum_of_Cos, sum_of_Sin);
        // For example, two nodes at 0 rad give 2 / 2 = 1, and two nodes at 0 and π give 0.
        phaseHistory_7_regions_MOD["whole brain"][valueIn] = Mathf.Sqrt(sum_of_Cos * sum_of_Cos + sum_of_Sin * sum_of_Sin) / dataValues.Length;
    }

    /// <summary>
    /// Writes the row-by-row difference file1 - file2 to a CSV named "&lt;file1&gt; -
    /// &lt;file2&gt;" in the same folder. The row count comes from file1, so file2 needs at least
    /// as many rows and columns. The output is appended, so running the comparison twice doubles
    /// the rows. For example, 3.5 and 1.25 give "2.25".
    /// </summary>
    public void compareSimulations(string inFile1, string inFile2)
    {
        Debug.Log("file 1: " + inFile1);
        Debug.Log("file 2: " + inFile2);
        string[] dataValues = new string[nNodes];
        string[] linesInFile1 = new string[1000];
        string[] linesInFile2 = new string[1000];
        linesInFile1 = System.IO.File.ReadAllLines(GetTimeStampPath(inFile1));
        linesInFile2 = System.IO.File.ReadAllLines(GetTimeStampPath(inFile2));
        string outputPath = GetTimeStampPath(inFile1 + " - " + inFile2);
        //set up a list for the lenght of the number of rows in the file

        for (int j = 0; j < linesInFile1.Length; j++)
        {
            string[] data1 = linesInFile1[j].Split(new char[] { ',' });
            string[] data2 = linesInFile2[j].Split(new char[] { ',' });
            for (int i = 0; i < data1.Length; i++)
            {
                // Values are parsed and printed with the current culture's number format.
                float m = float.Parse(data1[i]) - float.Parse(data2[i]);
                dataValues[i] = m.ToString();
            }
            System.IO.File.AppendAllText(outputPath, string.Join(",", dataValues));
            System.IO.File.AppendAllText(outputPath, "\r\n");
        }
    }

    /// <summary>
    /// Builds every node's series from the whole file at once, unlike readingPoints, which adds one
    /// row at a time.
    /// </summary>
    public void makeNodesTimeSeries(string fileIn)
    {
        timeStamp = new float[nNodes];
        string[] linesInFile = System.IO.File.ReadAllLines(GetTimeStampPath(fileIn));
        //set up a list for the lenght of the number of rows in the file
        nodesTimeSeries = new Dictionary<int, List<Vector2>>();
        maxActivityOfNodes = new Dictionary<int, float>();

        for (int j = 0; j < linesInFile.Length; j++)
        {
            //individual arrays for every node
            string[] dataValues = linesInFile[j].Split(new char[] { ',' });

            for (int i = 0; i < dataValues.Length; i++)
            {
                float nodeValue = float.Parse(dataValues[i]);
                List<Vector2> point = new List<Vector2>();
                // Points are clamped at 0, but the maximum below compares the raw value.
                Vector2 item = new Vector2(j, Math.Max(0, nodeValue));

                // Row 0 must hold a value for every node, because later rows look each series up
                // by its key.
                if (j == 0)
                {//if j==0, we have just the starting point, so it adds it to the first line
                    point.Add(item);
                    nodesTimeSeries.Add(i + 1, point);
                    maxActivityOfNodes.Add(i + 1, nodeValue);
                }
                else
                {
                    point = nodesTimeSeries[i + 1];
                    point.Add(item);
                    //And this adds a straight line to that point for each point of the plot (jaggy plot)
                    if (j != (linesInFile.Length - 1))
                        point.Add(item);
                    // Inner rows are stored twice and the last row once, so each series has 2 ×
                    // rows - 2 points.
                    nodesTimeSeries[i + 1] = point;
                    if (nodeValue > maxActivityOfNodes[i + 1])
                    {
                        maxActivityOfNodes[i + 1] = nodeValue;
                    }
                }


            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so removing children while looping over
    /// transform is allowed here.
    /// </summary>
    public void cleanAllText()
    {
        foreach (Transform child in transform)
        {
            // The name must be longer than five characters, so a child named exactly "Text_" is
            // kept.
            if (child.gameObject.name.Length > 5 && child.gameObject.name.Substring(0, 5) == "Text_")
            {
                Destroy(child.gameObject);
            }
        }
    }
    public void cleanHandText()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length > 5 && child.gameObject.name.Substring(0, 5) == "Hand_")
            {
                Destroy(child.gameObject);
            }
        }
    }
    /// <summary>
    /// Shows one hover label at a time. Any previous "Hand_" label is removed first.
    /// </summary>
    public void singleText(int node)
    {
        cleanHandText();
        TextMesh nodeName = new GameObject("Hand_" + node).AddComponent<TextMesh>();
        nodeName.font = newFont;
        nodeName.transform.parent = this.gameObject.transform;
        nodeName.GetComponent<Renderer>().material = nodeName.font.material;
        nodeName.GetComponent<Renderer>().material.mainTexture = nodeName.font.material.mainTexture;
        nodeName.GetComponent<MeshRenderer>().castShadows = false;
        nodeName.GetComponent<MeshRenderer>().receiveShadows = false;
        // A render queue of 3010 draws the label after the standard transparent queue (3000), so
        // it shows over the nodes.
        nodeName.GetComponent<Renderer>().material.renderQueue = 3010;
        // Placed in this object's local space, 0.5 to the right of and 25.5 below the node.
        Vector3 newPosition = new Vector3(gm.Nodes[node].currentCoordinates.x + 0.5f, gm.Nodes[node].currentCoordinates.y - 25.5f, gm.Nodes[node].currentCoordinates.z);
        nodeName.transform.localPosition = newPosition;
        nodeName.fontSize = 22;
        nodeName.richText = true;
        nodeName.anchor = TextAnchor.MiddleLeft;
        nodeName.fontStyle = FontStyle.Normal;
        nodeName.color = new Color(1, 1, 1);
        // A clicked node shows its full label name. Other nodes show their short name.
        if (gm.Nodes[node].clicked)
        {
            nodeName.text = gm.Nodes[node].labelName;
        }
        else
        {
            nodeName.text = gm.Nodes[node].shortName;
        }
    }


    public void ShowEdges()
    {

    }

    public void ShowEdgesToNeighbors(atlasType at, int nodeIndex, int modulo, bool destroyEdges)
    {

    }

    public void ShowEdges(atlasType at, string filter, bool destroyEdges)
    {

        if (destroyEdges)
            DestroyEdges();

        activateEdges = true;

    }

    /// <summary>
    /// Stores the new width and range and then redraws through RecalculateEdges(at, 1).
    /// </summary>
    public void ShowEdges(atlasType at, float minStrength, float maxStrength, float thickness, bool destroyEdges)
    {
        if (destroyEdges)
            DestroyEdges();

        // The width is stored in a static field of StandardGeometryProvider, so it is shared with
        // that provider.
        StandardGeometryProvider.thikcness = thickness;
        infWeightTh = minStrength;
        supWeightTh = maxStrength;
        RecalculateEdges(at, 1);
        activateEdges = true;
    }

    /// <summary>
    /// Set threshold levels of the connections
    /// </summary>
    /// <param name="minStrength"></param>
    /// <param name="maxStrength"></param>
    /// <param name="thickness"></param>
    public void SetEdgesParameters(float minStrength, float maxStrength, float thickness)
    {
        // Stores the parameters without redrawing anything.
        StandardGeometryProvider.thikcness = thickness;
        infWeightTh = minStrength;
        supWeightTh = maxStrength;
    }
    /// <summary>
    /// This function brings back the connection threshold parameters to a predefined state
    /// </summary>
    public void ResetEdgesParameters()
    {
        // Defaults are a width of 0.021 and the range 0..1.
        StandardGeometryProvider.thikcness = 0.021f;
        infWeightTh = 0f;
        supWeightTh = 1f;

    }
    /// <summary>
    /// This function erases the visible connections betweeen nodes
    /// </summary>
    public void DestroyEdges()
    {
        // Removes child objects whose names start with "edg" or "tmp". The Vectrosity lines in
        // myLine are not children and are removed by cleanEdges instead.
        foreach (Transform child in transform)
        {
            // Names shorter than three characters are skipped, which keeps node holders such as
            // "12".
            if (child.gameObject.name.Length < 3)
                continue;

            if (child.gameObject.name.Substring(0, 3) == "edg" || child.gameObject.name.Substring(0, 3) == "tmp")
            {
                Destroy(child.gameObject);
            }
        }
        destroyEdges = false;
    }
    /// <summary>
    /// This function erases temporaly connections if the game object name begins with "tmp"
    /// </summary>
    public void DestroyTempEdges()
    {
        foreach (Transform child in transform)
        {
            // Requires at least four characters, so a child named exactly "tmp" is kept here but
            // removed by DestroyEdges.
            if (child.gameObject.name.Length < 4)
                continue;

            if (child.gameObject.name.Substring(0, 3) == "tmp")
            {
                Destroy(child.gameObject);
            }
        }
        destroyEdges = false;
    }
    /// <summary>
    /// This function erases visible and temporal paths, if the game object name begins with "path"
    /// </summary>
    public void DestroyPathEdges()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length < 4)
                continue;

            if (child.gameObject.name.Substring(0, 4) == "path")
            {
                Destroy(child.gameObject);
            }
        }
        destroyEdges = false;
    }

    /// <summary>
    /// Draws the outgoing edges only of nodes whose Brodmann label equals the argument exactly.
    /// Each node's edges form one line in its own color at full alpha.
    /// </summary>
    public void RecalculateEdges(string brodmannArea)
    {
        cleanEdges();
        for (int i = 1; i <= gm.Nodes.Count; i++)
        {
            Material mat5 = new Material(Shader.Find("BlackLine"));
            // Width maps totalWeight from 1..14 onto 0.01..2 without clamping. For example, 7.5
            // gives about 1.0 before lineThickness is applied.
            float w = Map(gm.Nodes[i].totalWeight, 1f, 14f, 0.01f, 2f) * lineThickness;
            Color lc = new Color(gm.Nodes[i].myColor.r, gm.Nodes[i].myColor.g, gm.Nodes[i].myColor.b, 1);
            mat5.SetColor("_Color", lc);
            mat5.SetColor("_BackColor", lc);
            mat5.SetColor("_EmissionColor", lc);
            mat5.SetFloat("_Mode", 0f);
            mat5.SetFloat("_ZWrite", 1f);
            mat5.SetFloat("_Shininess", 0.05f);
            if (gm.Nodes[i].regionBrodmannAreas == brodmannArea)
            {
                List<Vector3> l2 = nodeLines[i];
                // The name is the region string, then '_', then the node key, for example
                // "frontal_left_12". LineType.Discrete draws each point pair in nodeLines as a
                // separate segment.
                myLine.Add(new VectorLine(gm.Nodes[i].currentRegionIndex + '_' + i, l2, mat5, w, LineType.Discrete, Joins.None));
                myLine[myLine.Count() - 1].Draw3D();
            }

        }
    }


    /// <summary>
    /// Recalculate edges for all nodes above (hSliderValue) 
    /// </summary>
    public void RecalculateEdges(atlasType at, int modulo, int nodeIndex = -1)
    {
        // Draws each node's edges when its totalWeight reaches hSliderValue, at half width, with
        // alpha 1 for nodeIndex and 0.5 for all other nodes. at and modulo are not read in this
        // body.
        float minWeight = 1f;
        float maxWeight = 0f;
        cleanEdges();
        for (int i = 1; i <= gm.Nodes.Count; i++)
        {
            Material mat5 = new Material(Shader.Find("BlackLine"));
            float alpha;
            if (nodeIndex == i)
                alpha = 1f;
            else
                alpha = 0.5f;

            float w = Map(gm.Nodes[i].totalWeight, 1f, 14f, 0.01f, 2f) * lineThickness;
            Color lc = new Color(gm.Nodes[i].myColor.r, gm.Nodes[i].myColor.g, gm.Nodes[i].myColor.b, alpha);
            mat5.SetColor("_Color", lc);
            mat5.SetColor("_BackColor", lc);
            mat5.SetColor("_EmissionColor", lc);
            mat5.SetFloat("_Mode", 0f);
            mat5.SetFloat("_ZWrite", 1f);
            mat5.SetFloat("_Shininess", 0.05f);

            if (gm.Nodes[i].totalWeight < minWeight)
                minWeight = gm.Nodes[i].totalWeight;
            if (gm.Nodes[i].totalWeight > maxWeight)
                maxWeight = gm.Nodes[i].totalWeight;

            // With the constructor value of 35, a node with totalWeight 40 is drawn, and one with
            // 34.9 is not.
            if (gm.Nodes[i].totalWeight >= hSliderValue)
            {
                List<Vector3> l2 = nodeLines[i];
                myLine.Add(new VectorLine(gm.Nodes[i].currentRegionIndex + '_' + i, l2, mat5, w * .5f, LineType.Discrete, Joins.None));
                myLine[myLine.Count() - 1].Draw3D();
            }

        }
    }

    /// <summary>
    /// A network node flagged by checkGroupRegions takes priority and is drawn white at full width.
    /// Other nodes at or above the threshold are drawn at a fifth of the width in their own color.
    /// </summary>
    public void RecalculateEdges() {
        cleanEdges();
        for (var i = 1; i <= gm.Nodes.Count; i++) {
            Material mat5 = new Material(Shader.Find("BlackLine"));
            float alpha = 0.5f;
            float w = Map(gm.Nodes[i].totalWeight, 1f, 14f, 0.01f, 2f) * lineThickness;
            Color lc = new Color(gm.Nodes[i].myColor.r, gm.Nodes[i].myColor.g, gm.Nodes[i].myColor.b, alpha);
            mat5.SetColor("_Color", lc);
            mat5.SetColor("_BackColor", lc);
            mat5.SetColor("_EmissionColor", lc);
            mat5.SetFloat("_Mode", 0f);
            mat5.SetFloat("_ZWrite", 1f);
            mat5.SetFloat("_Shininess", 0.05f);

            if (gm.Nodes[i].iShowMyNetwork) {
                mat5.SetColor("_Color", Color.white);
                mat5.SetColor("_BackColor", Color.white);
                mat5.SetColor("_EmissionColor", Color.white);
                List<Vector3> l2 = nodeLines[i];
                myLine.Add(new VectorLine(gm.Nodes[i].currentRegionIndex + '_' + i, l2, mat5, w, LineType.Discrete, Joins.None));
                myLine[myLine.Count() - 1].Draw3D();
            } else if (gm.Nodes[i].totalWeight >= hSliderValue) {
                alpha = 0.8f;
                List<Vector3> l2 = nodeLines[i];
                myLine.Add(new VectorLine(gm.Nodes[i].currentRegionIndex + '_' + i, l2, mat5, w * .2f, LineType.Discrete, Joins.None));
                myLine[myLine.Count() - 1].Draw3D();
            }
        }
    }


    /// <summary>
    /// Draws only the nodes whose iPhase lies strictly within 0.2 rad of phase, in their own color
    /// at width lineThickness.
    /// </summary>
    public void RecalculateEdges(float phase, int nodeIndex=-1)
    {
        cleanEdges();
        for (int i = 1; i <= gm.Nodes.Count; i++)
        {
            Material mat5 = new Material(Shader.Find("BlackLine"));
            float alpha;
            if (nodeIndex == i)
            {
                alpha = 1f;
            }
            else {
                // AddWeights sets weight_node in the range 0.75..3, which gives alpha values from
                // 0.0675 to 0.27.
                alpha = gm.Nodes[i].weight_node * 0.09f;
            }
            Color lc = new Color(gm.Nodes[i].myColor.r, gm.Nodes[i].myColor.g, gm.Nodes[i].myColor.b, alpha);

            mat5.SetColor("_Color", lc);
            mat5.SetColor("_BackColor", lc);
            mat5.SetColor("_EmissionColor", lc);
            mat5.SetFloat("_Mode", 0f);
            mat5.SetFloat("_ZWrite", 1f);
            mat5.SetFloat("_Shininess", 0.05f);
            float cosSum = Mathf.Cos(phase) + Mathf.Cos(gm.Nodes[i].iPhase);
            float sum = Mathf.Sin(phase) + Mathf.Sin(gm.Nodes[i].iPhase);
            // For example, a phase of 1.0 keeps nodes with iPhase between 0.8 and 1.2, with both
            // ends excluded.
            if(gm.Nodes[i].iPhase> phase - 0.2f && gm.Nodes[i].iPhase < phase + 0.2f)
            {
                try
                {
                    List<Vector3> l2 = nodeLines[i];
                    myLine.Add(new VectorLine(gm.Nodes[i].currentRegionIndex + '_' + i, l2, mat5, lineThickness, LineType.Discrete, Joins.None));
                    myLine[myLine.Count() - 1].Draw3D();
                }
                catch
                {
                    Debug.Log("error painting lines");
                }
                
            }
        }
    }
    /// <summary>
    /// Groups edges by value into maxPixel buckets. Each bucket becomes one line whose color is the
    /// colorSample pixel for that bucket's row, so the ramp encodes the value. gm is switched to
    /// the connectome's model first.
    /// </summary>
    public void RecalculateEdges(Dictionary<string, float> edgeValue, float minValue, float maxValue)
    {
        cleanEdges();

        gm = cnme.gm;
        Transform parentTransform = GameObject.Find("ConnectomeRoot").transform;
        List<List<Vector3>> list2generate = new List<List<Vector3>>();

        // One point list per bucket, indexed 0..maxPixel - 1.
        for (int j = 0; j < maxPixel; j++)
        {

            List<Vector3> vList = new List<Vector3>();
            list2generate.Add(vList);
        }
        Debug.Log("mapped max: " + (int)Map(maxValue, minValue, maxValue, 1f, maxPixel));
        Debug.Log("mapped min: " + (int)Map(minValue, minValue, maxValue, 1f, maxPixel));
        Debug.Log("gm.Edges.Count " + gm.Edges.Count);
        for (int s = 0; s < gm.Edges.Count; s++)
        {
            string id = "e" + gm.Edges[s].NodeFrom + '_' + gm.Edges[s].NodeTo;

            // Maps the value into 1..maxPixel. With min 0, max 10 and 1024 buckets, a value of 5
            // gives 512, stored in list 511. Values outside min..max fall outside the list range.
            int result = (int)Map(edgeValue[id], minValue, maxValue, 1f, maxPixel);
            // Keys have the form "e<from>_<to>", for example "e12_40", and must exist in both
            // dictionaries.
            if (result > lineThickness && dA.edgesWeight[id] > hSliderValue)
            {
                List<Vector3> v = list2generate[result - 1];
                v.Add(parentTransform.TransformPoint(gm.Nodes[gm.Edges[s].NodeFrom].currentCoordinates));
                v.Add(parentTransform.TransformPoint(gm.Nodes[gm.Edges[s].NodeTo].currentCoordinates));
            }
        }

        for (int k = 0; k < list2generate.Count; k++)
        {
            Material mat5 = new Material(Shader.Find("BlackLine"));
            // Bucket k reads row k + 1 of the ramp, so the ramp texture needs at least maxPixel
            // rows.
            Color lc = colorSample.GetPixel(1, k + 1);

            mat5 = new Material(Shader.Find("BlackLine"));
            mat5.SetColor("_Color", lc);
            mat5.SetColor("_BackColor", lc);
            mat5.SetColor("_EmissionColor", lc);
            mat5.SetFloat("_Mode", 0.0f);
            mat5.SetFloat("_ZWrite", 1.0f);
            mat5.SetFloat("_Shininess", 0.05f);
            myLine.Add(new VectorLine("connections", list2generate[k], mat5, 1f, LineType.Discrete, Joins.None));
            myLine[myLine.Count() - 1].Draw3D();

        }
    }

    /// <summary>
    /// Splits edges by the sign of their value. Positive edges use bucket 1000 and the others use
    /// bucket 10, so they show in two ramp colors. Only edges whose dataset weight exceeds
    /// hSliderValue in absolute value are drawn.
    /// </summary>
    public void RecalculateEdges(Dictionary<string, float> edgeValue)
    {
        cleanEdges();
        gm = cnme.gm;
        Transform parentTransform = GameObject.Find("ConnectomeRoot").transform;
        List<List<Vector3>> list2generate = new List<List<Vector3>>();

        for (int j = 0; j < maxPixel; j++)
        {

            List<Vector3> vList = new List<Vector3>();
            list2generate.Add(vList);
        }
        for (int s = 0; s < gm.Edges.Count; s++)
        {
            string id = "e" + gm.Edges[s].NodeFrom + '_' + gm.Edges[s].NodeTo;
            int mappedPixel = 500;
            if (edgeValue[id] > 0f)
            {
                mappedPixel = 1000;
            }
            else
            {
                mappedPixel = 10;
            }
            float result = Mathf.Abs(dA.edgesWeight[id]);
            if (result > hSliderValue)
            {
                List<Vector3> v = list2generate[mappedPixel - 1];
                // Each bucket stops at 32000 points, which is 16000 edges per color.
                if (v.Count < 32000)
                {
                    v.Add(parentTransform.TransformPoint(gm.Nodes[gm.Edges[s].NodeFrom].currentCoordinates));
                    v.Add(parentTransform.TransformPoint(gm.Nodes[gm.Edges[s].NodeTo].currentCoordinates));
                }
            }
        }

        for (int k = 0; k < list2generate.Count; k++)
        {
            Material mat5 = new Material(Shader.Find("BlackLine"));
            Color lc = colorSample.GetPixel(1, k + 1);

            mat5 = new Material(Shader.Find("BlackLine"));
            float alpha = 0.5f;
            mat5.SetColor("_Color", lc);
            mat5.SetColor("_BackColor", lc);
            mat5.SetColor("_EmissionColor", lc);
            mat5.SetFloat("_Mode", 0.0f);
            mat5.SetFloat("_ZWrite", 1.0f);
            mat5.SetFloat("_Shininess", 0.05f);
            myLine.Add(new VectorLine("connections", list2generate[k], mat5, lineThickness, LineType.Discrete, Joins.None));
            myLine[myLine.Count() - 1].Draw3D();

        }
    }
    /// <summary>
    /// Recolors existing lines in place, assuming line k belongs to node k + 1, which matches the
    /// per-node overloads only when every node drew a line.
    /// </summary>
    public void paintLines()
    {
        for (int k = 0; k < myLine.Count; k++)
        {
            // Alpha follows the weight_node mapping, the same as in the phase overload.
            Color lc = new Color(gm.Nodes[k + 1].myColor.r, gm.Nodes[k + 1].myColor.g, gm.Nodes[k + 1].myColor.b, gm.Nodes[k + 1].weight_node * 0.09f);

            myLine[k].SetColor(lc);

        }
    }
    /// <summary>
    /// This function removes the previous path objects and builds a mesh for every segment of the current path
    /// stored in the graph model.
    /// </summary>
    public void ShowPath()
    {
        // Removes the old path objects and then builds one mesh object per consecutive pair of
        // nodes in gm.path.
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length < 4)
                continue;

            if (child.gameObject.name.Substring(0, 4) == "path")
            {
                Destroy(child.gameObject);
            }
        }

        // An empty path throws here. A path of one node draws nothing.
        int end = gm.path[gm.path.Count - 1];
        int cnt = 0;
        foreach (int myNode in gm.path)
        {
            // Stops at the first visit to the final node, so later segments of a path that passes
            // that node twice are not drawn.
            if (myNode == end)
                break;

            GameObject myPath = new GameObject("path_" + myNode + '-' + gm.path[cnt + 1]);
            myPath.transform.parent = this.gameObject.transform;
            myPath.transform.localPosition = Vector3.zero;

            MeshFilter mf = myPath.AddComponent<MeshFilter>();
            MeshRenderer mRend = myPath.AddComponent<MeshRenderer>();
            Material myMat = new Material(Shader.Find("Custom/cBasic"));

            mRend.material = myMat;

            VisualizationProperties visProp = this.GetComponent("VisualizationProperties") as VisualizationProperties;
            mRend.material.SetTexture("_MainTex", visProp.pathText);

            Vector3[] verts = new Vector3[12];
            Vector3[] norms = new Vector3[12];
            Vector2[] uvs = new Vector2[12];
            int[] tris = new int[36];

            int i = 0;

            Vector3 novo = transform.TransformPoint(gm.Nodes[myNode].currentCoordinates);
            Vector3 novo2 = transform.TransformPoint(gm.Nodes[gm.path[cnt + 1]].currentCoordinates);


            // Builds a 12-vertex, 36-index box between the two world-space endpoints with width
            // 1.3.
            StandardGeometryProvider.instanceEdge(novo, novo2, 1.3f, i, ref verts, ref uvs, ref tris, ref norms);

            mf.mesh.vertices = verts;
            mf.mesh.triangles = tris;
            mf.mesh.uv = uvs;
            mf.mesh.normals = norms;

            mf.mesh.RecalculateBounds();
            mf.mesh.RecalculateNormals();
            cnt++;
        }
    }

    /// <summary>
    /// This function changes the layer of all nodes in order to raycast the connectome
    /// </summary>
    public void SetNodesToDefaultCollisionLayer()
    {
        // Walks two levels: the node holders and their children, and gives every child with a
        // sphere collider the Level_3_Node layer.
        foreach (Transform parGO in transform)
        {
            foreach (Transform childGO in parGO)
            {
                if (childGO.GetComponent<SphereCollider>() != null)
                {
                    childGO.gameObject.layer = LayerMask.NameToLayer("Level_3_Node");
                }
            }
        }
    }
    /// <summary>
    /// This functions changes the layer of all nodes with the exception of the group defined in a bookmark, so they stay raycastable
    /// </summary>
    /// <param name="bookMarkIndex"></param>
    public void AddNodesToIgnoreCollisionLayer(int bookMarkIndex)
    {
        // Children with non-numeric names are skipped through the catch. For the others, every
        // child not in the bookmark set is moved to Ignore Raycast. bms is indexed by the node
        // number minus 1.
        bool[] bms = gm.getBookmarkedNodes(bookMarkIndex);

        foreach (Transform GO_S in transform)
        {
            int q;
            try
            {
                q = Convert.ToInt32(GO_S.name);
            }
            catch
            {
                continue;
            }

            foreach (Transform GO_T in GO_S)
            {
                {
                    if (bms[q - 1] == false)
                        GO_T.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
                }
            }
        }
    }

    /// <summary>
    /// This method recalculates the edges and marks them as active
    /// </summary>
    /// <param name="at"></param>
    public void AnimateEdges(atlasType at)
    {
        // Redraws with the atlas and then sets the edges as active.
        RecalculateEdges(at, 1);
        activateEdges = true;

    }

    /// <summary>
    /// Clears the flag before removing the child edge objects.
    /// </summary>
    public void HideEdges()
    {
        activateEdges = false;
        DestroyEdges();
    }

    /// <summary>
    /// Removes the Vectrosity lines and both kinds of labels, then every child whose name starts
    /// with a digit, which covers the node holders.
    /// </summary>
    public void Cleanup()
    {
        cleanEdges();
        cleanAllText(); //this only erases the text
        cleanHandText();

        //erases all the child objects in geometry provider whose name starts with a number
        Queue<GameObject> children = new Queue<GameObject>();

        foreach (Transform child in transform)
        {
            int num;
            // Children are queued first and destroyed afterwards, so the transform is not changed
            // while it is being looped over.
            if (int.TryParse(child.name.Substring(0, 1), out num))
            {
                children.Enqueue(child.gameObject);
            }
        }

        while (children.Count != 0)
        {
            Destroy(children.Dequeue());
        }

    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Every RecalculateEdges overload calls this first, so each drawing replaces the previous set
    /// instead of adding to it.
    /// </summary>
    public void cleanEdges()
    {
        VectorLine.Destroy(myLine);
        myLine.Clear();
    }
    public void cleanLines(List<VectorLine> lines)
    {
        VectorLine.Destroy(lines);
        lines.Clear();
    }

    /// <summary>
    /// For each atlas node, the id loses its first character and the rest is parsed as the node
    /// key. Each outgoing edge's weight maps from 0.001..0.1 onto 0.75..3 and is written to the
    /// source node, so the last edge wins. mass grows by 1.2 per edge.
    /// </summary>
    public void AddWeights()
    {

        atlasType at = cnme.currentAtlas;
        foreach (nodeGroupType nGroup in at.nodelist.nodegroup)
        {
            foreach (nodeType item in nGroup.node)
            {
                foreach (GraphModel.Edge e in gm.Nodes[System.Convert.ToInt32(item.id.Remove(0, 1))].EdgesTo)
                {
                    float w = e.Weight;
                    // For example, a weight of 0.05 gives about 1.86. The mapping is not clamped,
                    // so weights outside the range land outside 0.75..3.
                    float w_mapped = Map(w, 0.001f, 0.1f, 0.75f, 3);
                    gm.Nodes[e.NodeFrom].weight_node = w_mapped;
                    gm.Nodes[e.NodeFrom].mass += 1.2f;

                }
            }
        }
    }

    /// <summary>
    /// Linear remapping without clamping. Map(5, 0, 10, 100, 200) returns 150. Equal from1 and to1
    /// divide by zero and give infinity or NaN.
    /// </summary>
    public float Map(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    /// <summary>
    /// An unknown region string leaves state unchanged.
    /// </summary>
    void AssignVisualStateByRegion(ref NodeVisualStates state, string regionIndex)
    {
        switch (regionIndex)
        {
            case "frontal_right":
                state = NodeVisualStates.frontal_right;
                break;
            case "frontal_left":
                state = NodeVisualStates.frontal_left;
                break;
            case "parietal_right":
                state = NodeVisualStates.parietal_right;
                break;
            case "parietal_left":
                state = NodeVisualStates.parietal_left;
                break;
            case "occipital_right":
                state = NodeVisualStates.occipital_right;
                break;
            case "occipital_left":
                state = NodeVisualStates.occipital_left;
                break;
            case "cingulate_right":
                state = NodeVisualStates.cingulate_right;
                break;
            case "cingulate_left":
                state = NodeVisualStates.cingulate_left;
                break;
            case "temporal_right":
                state = NodeVisualStates.temporal_right;
                break;
            case "temporal_left":
                state = NodeVisualStates.temporal_left;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The first pass ranks the regions by first appearance. The second pass gives every node its
    /// region's hue from readColorWheelAreas and saves it in myPrevColor, which Render restores
    /// after electrode playback.
    /// </summary>
    public void paintAllRegions()
    {
        theBrainRegions = new Dictionary<string, int>();// dump dictionary
        string currentRegion = "null";
        string oldRegion = "null";
        int cnt = 0;
        for (int i = 1; i <= gm.Nodes.Count; i++)
        {
            currentRegion = gm.Nodes[i].currentRegionIndex;

            // Region names of two characters or fewer get no rank. Their nodes keep their previous
            // color.
            if (currentRegion != oldRegion && currentRegion.Length > 2)
            {
                oldRegion = gm.Nodes[i].currentRegionIndex;
                if (!theBrainRegions.ContainsKey(currentRegion))
                {
                    theBrainRegions.Add(currentRegion, cnt);
                    cnt++;
                }
            }

        }
        // The spacing spans 2π, so each region gets its own hue around the wheel.
        float myOffset = (float)(2 * Math.PI) / theBrainRegions.Count;
        // For example, 66 regions give a spacing of about 0.095 rad.
        for (int i = 1; i <= gm.Nodes.Count; i++)
        {
            currentRegion = gm.Nodes[i].currentRegionIndex;
            gm.Nodes[i].labelName = currentRegion;

            foreach (var item in theBrainRegions)
            {
                if (currentRegion.Equals(item.Key))
                {
                    // The loop goes on after a match, but each region name is a single key, so at
                    // most one match occurs.
                    gm.Nodes[i].myColor = readColorWheelAreas(myOffset * item.Value);
                    gm.Nodes[i].myPrevColor = readColorWheelAreas(myOffset * item.Value);
                }


            }
        }
    }

	/// <summary>
	/// Pausing re-enables the legend. FixedUpdate stops advancing while simulationPaused is set.
	/// </summary>
	public void pause_button()
	{
		enableGUI ();
		simulationPaused = true;
		simulationRunning = false;
	}
	/// controlers play/pause simulation
	public void play_button()
	{
        // A paused run resumes from its current row. Otherwise playback restarts from row 0. The
        // threshold becomes half of maxNodeWeight, so 40 gives 20.
        disableGUI();
		hSliderValue = maxNodeWeight * 0.5f;
		dontRecalculate = true;
		if (simulationPaused)
		{
			simulationPaused = false;
			simulationRunning = true;
		}
		else
		{
			StartSimulation ();
		}
	}
	/// <summary>
	/// Uses immediate-mode GUI calls, so it must run from OnGUI. The background is drawn once each
	/// time the plot is opened, and the curve is redrawn only when the hovered node changes.
	/// </summary>
	void plot_button()
	{
		if (!showPlot)
		{
			if (!myLegend.ipadVersion)
			{
				if (GUI.Button (hidePlot_pos, "Plot"))
				{
					showPlot = true;
					drawBackroundOnce = false;


				}
			}
		}
		if (showPlot)
		{

			// drawBackroundOnce is false only right after the Plot button, so the background and
			// the whole-brain synchrony curve are drawn once per opening.
			if (!drawBackroundOnce)
			{
				doPlotBackground();
				if (epilepticCase)
				{
					doPlotPhase(0);
				}
				drawBackroundOnce = true;
			}
            // In an epileptic run, a new node adds its group's synchrony curve. Otherwise its
            // activity curve replaces the old one.
            if (nodeID != lastNodeID && nodeID != -1)
            {
                Debug.Log("node changed");
                lastNodeID = nodeID;
                if (epilepticCase)
                {
                    doPlotPhase(nodeID);
                }
                else
                {
                    doNodePlot();
                }

            }
			
			if (GUI.Button (hidePlot_pos, "hide plot"))
			{
				erasePlot();
			}
			string y_label_1, y_label_2, y_title, legend;
			if (epilepticCase)
			{
				y_label_1 = "sync";
				y_label_2 = "(au)";
				y_title = "Synchrony";
				legend = "- Whole brain";
			}
			else
			{
				y_label_1 = "  FR";
				y_label_2 = " (Hz)";
				y_title = "Node activity";
				legend = string.Empty;
			}
			myStylePlot.normal.textColor = Color.white;
			myStyleTitle.normal.textColor = Color.white;
			myStyleLegend.normal.textColor = Color.white;
			myStyleTick.normal.textColor = Color.white;
			myStyleLegend.fontStyle = FontStyle.Italic;

			//the max Y value of the axis
			Rect maxValue_pos = new Rect ((xminPlot - tickOffset), Screen.height-ymaxPlot-10, 50, 30);
			// GUI rectangles measure y from the top, so plot coordinates are turned into label
			// positions with Screen.height - y.
			GUI.Label (maxValue_pos, maxValuePlot.ToString ("F2"), myStyleTick);

			//the X title
			Rect xLabel_pos = new Rect((xminPlot+xmaxPlot)/2, Screen.height-yminPlot+20, 80, 50);
			GUI.Label(xLabel_pos,"time(ms)",myStylePlot);

			//the Y titles
			Rect yLabel_pos = new Rect((xminPlot-yAxisLabelOffset), Screen.height-((ymaxPlot+yminPlot)/2)-tickSize/2, 80, 50);
			GUI.Label(yLabel_pos,y_label_1,myStylePlot);
			Rect yLabel_pos2 = new Rect((xminPlot-yAxisLabelOffset), Screen.height-((ymaxPlot+yminPlot)/2)-tickSize/2+20, 80, 50);
			GUI.Label(yLabel_pos2,y_label_2,myStylePlot);

			//the X ticks
			Rect xTick = new Rect((xmaxPlot+xminPlot)/2, Screen.height-yminPlot-tickSize/2, 50, tickSize);
			Rect xMax = new Rect(xmaxPlot, Screen.height-yminPlot-tickSize/2, 50, tickSize);

			//the Y ticks
			Rect yTick = new Rect((xminPlot-5), Screen.height-((ymaxPlot+yminPlot)/2)-tickSize/2, tickSize, tickSize);
			Rect yMax = new Rect(xminPlot-5, Screen.height-ymaxPlot-tickSize/2, 50, 30);

			//X axis ticks
			GUI.Label(xTick,"|",myStyleTick);
			GUI.Label(xMax,"|",myStyleTick);

			//Y axis ticks
			GUI.Label(yTick,"--",myStyleTick);
			GUI.Label(yMax,"--",myStyleTick);


			// Integer division, so 981 gives 490.
			int medTick = simulated_time/2;
			GUI.Label(new Rect(xTick.x-10, xTick.y+15, 50, 20),  medTick.ToString(), myStyleTick);
			GUI.Label(new Rect(xMax.x-10, xTick.y+15, 50, 20),  simulated_time.ToString(), myStyleTick);

			Rect title_pos = new Rect(((xmaxPlot + xminPlot)/2) -50, Screen.height-ymaxPlot-25, 50, 30);
			GUI.Label(title_pos,y_title,myStyleTitle);
			Rect legend_pos = new Rect(xmaxPlot-100, Screen.height-yminPlot-30, 50, 30);
			GUI.Label(legend_pos, legend, myStyleLegend);
		}
	}
	/// <summary>
	/// This function calculates the positions of the button, and the text labels for the cluster visualization
	/// </summary>
	void clusterView_button()
	{   
		// Toggles between the anatomical and cluster layouts. The cluster button is hidden in the
		// iPad version, but the way back is always shown.
		if (!myLegend.ipadVersion)
		{
			if (!DisplayNodeClusters)
			{
				if (GUI.Button (nodeClusters_button_pos, "Cluster view"))
				{
					DisplayNodeClusters = true;
				}
			}
		}
        
		if (DisplayNodeClusters)
		{
			if (GUI.Button (nodeClusters_button_pos, "Anatomical view"))
			{
				DisplayNodeClusters = false;	
			}
			// The label marks the cluster axis, with high weighted degree on one side and low on
			// the other.
			Rect gLabel_pos = new Rect (Screen.width * 0.4f, Screen.height* 0.25f, 500, 50);
			GUIStyle tempStyleID = new GUIStyle ();
			tempStyleID.normal.textColor = Color.white;
			tempStyleID.fontSize = 40;
			GUI.Label (gLabel_pos, "+ Weighted degree -", tempStyleID);
		}
	}
    
    /// <summary>
    /// Draws horizontal black strokes 20 px apart and 20 px wide, so together they fill a rectangle
    /// behind the plot, then the two axes.
    /// </summary>
    private void doPlotBackground(){
        List<Vector2> linePoints = new List<Vector2>();
        float tickDist = 20f;
        // For example, with yminPlot 100 and ymaxPlot 300, i is 10 and e runs from -2 to 11. That
        // gives 14 strokes centered from 70 to 330, covering 60 to 340.
        for(int i=(int)(ymaxPlot-yminPlot)/(int)tickDist,e=-2;e<=i+1;e++){
            Vector2 startPoint = new Vector2(xminPlot-backgroundOffsetLeft,yminPlot+(e+0.5f)*tickDist);
            Vector2 endPoint = new Vector2(xmaxPlot+30f,yminPlot+(e+0.5f)*tickDist);
            linePoints.Add(startPoint);
            linePoints.Add(endPoint);
        }
        Material lineColor = new Material(Shader.Find("BlackLine"));
        Color lc = new Color(0f, 0f, 0f, 1f);
        lineColor.SetColor("_Color", lc);
        lineColor.SetColor("_BackColor", lc);
        lineColor.SetColor("_EmissionColor", lc);
        lineColor.SetFloat("_Mode", 0f);
        lineColor.SetFloat("_ZWrite", 1f);
        lineColor.SetFloat("_Shininess", 0.05f);
        var line = new VectorLine("Rectangle", linePoints, lineColor, tickDist);
        plotBackground.Add(line);
        plotBackground[0].Draw();


        List<Vector2> points = new List<Vector2>();
        points.Add(new Vector2(xminPlot, ymaxPlot+10));
        points.Add(new Vector2(xminPlot, yminPlot));

        points.Add(new Vector2(xminPlot, yminPlot));
        points.Add(new Vector2(xmaxPlot+10, yminPlot));
        // A continuous line through four points, whose repeated corner gives the y and x axes as
        // an L shape.
        axis.Add(new VectorLine("axis", points, (Material)null, 1f, LineType.Continuous));
        axis[axis.Count-1].Draw();
    }

    /// <summary>
    /// Like doNodePlot, but clears the old curve before reading the data. A node without history
    /// throws KeyNotFound, which is caught and logged.
    /// </summary>
    private void doRegionPlot()
    {
        try
        {
            cleanLines(graph);

            List<Vector2> point = new List<Vector2>();
            //we have to draw the region plot
            point = nodesTimeSeries[nodeID];
            // Scaling divides by this maximum and by simulated_time, so a node that was never
            // above 0, or a single-point series, maps to infinity or NaN.
            maxValuePlot = maxActivityOfNodes[nodeID];
            simulated_time = (int)point[point.Count() - 1].x;

            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < point.Count(); i++)
            {
                //time
                float mappedX = Map(point[i].x, 0, simulated_time, xminPlot, xmaxPlot);
                //activity
                float mappedY = Map(point[i].y, 0, maxValuePlot, yminPlot, ymaxPlot);

                //saving in Unity coordinates
                Vector2 mappedPoint = new Vector2(mappedX, mappedY);
                points.Add(mappedPoint);                  
            }
            graph = new List<VectorLine>();

            graph.Add(new VectorLine("axis", points, (Material)null, 1f, LineType.Continuous));
            graph[graph.Count - 1].Draw();
        }
        catch
        { Debug.Log("No simulation loaded to plot"); }
    }
    /// <summary>
    /// Plots the hovered node's activity. x maps rows 0..last onto xminPlot..xmaxPlot and y maps
    /// 0..max activity onto yminPlot..ymaxPlot.
    /// </summary>
    private void doNodePlot()
    {
        try
        {
            List<Vector2> point = new List<Vector2>();
            point = nodesTimeSeries[nodeID];
            // The last point's row sets the x range and the tick labels drawn by plot_button.
            simulated_time = (int)point[point.Count() - 1].x;

            //we have to draw the individual node plot
            cleanLines(graph);

            maxValuePlot = maxActivityOfNodes[nodeID];

            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < point.Count(); i++)
            {
                //time
                float mappedX = Map(point[i].x, 0, simulated_time, xminPlot, xmaxPlot);
                //activity
                float mappedY = Map(point[i].y, 0, maxValuePlot, yminPlot, ymaxPlot);

                //saving in Unity coordinates
                Vector2 mappedPoint = new Vector2(mappedX, mappedY);
                points.Add(mappedPoint);

            }
            graph = new List<VectorLine>();

            graph.Add(new VectorLine("axis", points, (Material)null, 1f, LineType.Continuous));
            graph[graph.Count - 1].Draw();

        }
        catch
        { Debug.Log("No simulation loaded to plot"); }
    }
    /// <summary>
    /// The legend stays disabled during playback, so its GUI cannot change the view mid-run.
    /// </summary>
    private void disableGUI()
    {
        myLegend.enabled = false;       
    }
    private void enableGUI()
    {
        myLegend.enabled = true;        
    }

    /// <summary>
    /// Plots a group's synchrony on a fixed 0..1 axis. _node 0 plots the whole brain in white. Any
    /// other value plots the hovered node's group in that node's color.
    /// </summary>
    private void doPlotPhase(int _node)
    {
        try
        {
            //retrieves the list of 2d points (number of region,activity)
            List<Vector2> point = new List<Vector2>();
            // Returns the 7-group history of the node, where 0 means the whole brain.
            point = getRegionPhaseHistory(_node);
            simulated_time = (int)point[point.Count() - 1].x;
            maxValuePlot = 1f;
            List<Vector2> points = new List<Vector2>();
            float mappedX; float mappedY;
            Vector2 q, y;
            for (int i = 0; i < point.Count(); i++)
            {
                //time
                q = point[i];
                mappedX = Map(q.x, 0, simulated_time, xminPlot, xmaxPlot);
                //activity
                y = point[i];
                mappedY = Map(y.y, 0, maxValuePlot, yminPlot, ymaxPlot);

                //saving in Unity coordinates (position in the axis)
                Vector2 mappedPoint = new Vector2(mappedX, mappedY);
                points.Add(mappedPoint);
            }

            Color lc;
            // The color comes from the nodeID field rather than _node. The two are equal when
            // plot_button calls this for a hovered node.
            if (_node == 0)
            {
                lc = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                lc = new Color(gm.Nodes[nodeID].myColor.r, gm.Nodes[nodeID].myColor.g, gm.Nodes[nodeID].myColor.b, 1f);
            }

            Material matColor = new Material(Shader.Find("BlackLine"));
            matColor.SetColor("_Color", lc);
            matColor.SetColor("_BackColor", lc);
            matColor.SetColor("_EmissionColor", lc);
            matColor.SetFloat("_Mode", 0f);
            matColor.SetFloat("_ZWrite", 1f);
            matColor.SetFloat("_Shininess", 0.05f);
            graph = new List<VectorLine>();

            graph.Add(new VectorLine("axis", points, matColor, 1f, LineType.Continuous));


            graph[graph.Count - 1].Draw();
            // graph is replaced without being cleared. Each curve is kept in allPlotLines, so
            // earlier curves stay on screen until erasePlot or cleanPlot.
            allPlotLines.Add(graph);
        }
        catch
        { Debug.Log("No simulation loaded to plot"); }
    }

    /// <summary>
    /// This function retrieves a list of points that represent the value of mod phase and angle (polar coordinates) per simultated-time-step
    /// </summary>
    /// <param name="_nodeID"></param>
    /// <returns></returns>
    List<Vector2> getRegionPhaseHistory(int _nodeID)
    {
        // A node goes from its region to one of the seven groups through regions_66to7, which
        // map_regions_66to7 fills. A region missing from that map throws KeyNotFound.
        string region7;
        if (_nodeID == 0)//whole brain
        {
            region7 = "whole brain";
        }
        else
        {
            string currentRegion = gm.Nodes[_nodeID].currentRegionIndex;
            region7 = regions_66to7[currentRegion];
        }

        Dictionary<int, float> returnDictionary = phaseHistory_7_regions_MOD[region7];
        Debug.Log("region_7 seleccionada: " + region7);
        List<Vector2> returnList = new List<Vector2>();
        // Each row becomes the point (row, synchrony).
        foreach (KeyValuePair<int, float> entry in returnDictionary)
        {
            Vector2 aux = new Vector2(entry.Key, entry.Value);
            returnList.Add(aux);
        }

        return returnList;
    }
    /// <summary>
    /// Each line of the mapping file reads "region,group". Node counts per group are built from
    /// regionNodes, so makeListRegionNodes must run first. A repeated region, or a group not among
    /// the eight names, throws.
    /// </summary>
    void map_regions_66to7()
    {
        regions_66to7 = new Dictionary<string, string>();
        nodeCount_7_regions = new Dictionary<string, int> { { "Lparietal", 0 }, { "Rparietal", 0 },
            { "Ltemporo-occipital", 0 },{ "Rtemporo-occipital", 0 },{ "Lfrontal", 0 },{ "Rfrontal", 0 },{ "medial frontal-parietal", 0 },
            { "whole brain", 0 }};
        string[] lineMap = File.ReadAllLines(@"./Data/timeStamp/66_to_7_regions.csv");
        string[] lineContent;
        foreach (var line in lineMap)
        {
            lineContent = line.Split(',');
            regions_66to7.Add(lineContent[0], lineContent[1]);
            //this generates the number of nodes belonging to the seven biggest regions
            int nodeCount = regionNodes[lineContent[0]].Count() + nodeCount_7_regions[lineContent[1]];
            // For example, regions of 10 and 14 nodes mapped to one group give it 24.
            nodeCount_7_regions[lineContent[1]] = nodeCount;
        }
    }
    /// <summary>
    /// For each node, adds two points per outgoing edge: the node raised by 0.5 and the target
    /// raised by 0.15 in local y, both moved to world space by ConnectomeRoot. A node with 3 edges
    /// gets 6 points, and a node with no edges gets an empty list.
    /// </summary>
    public Dictionary<int, List<Vector3>> getNodeLines()
    {
        Dictionary<int, List<Vector3>> tmpNodeLines = new Dictionary<int, List<Vector3>>();
        Dictionary<int, List<int>> lines = new Dictionary<int, List<int>>();
        Transform parentTransform = GameObject.Find("ConnectomeRoot").transform;
        for (int i = 1; i <= gm.Nodes.Count; i++)
        { // for each node
            List<Vector3> vList = new List<Vector3>();
            for (int j = 0; j < gm.Nodes[i].EdgesTo.Count; j++) //for each connection that node has
            {
                Vector3 adjustedPos = new Vector3(gm.Nodes[i].currentCoordinates.x, gm.Nodes[i].currentCoordinates.y + 0.5f, gm.Nodes[i].currentCoordinates.z);
                vList.Add(parentTransform.TransformPoint(adjustedPos.x, adjustedPos.y, adjustedPos.z));
                adjustedPos = new Vector3(gm.Nodes[gm.Nodes[i].EdgesTo[j].NodeTo].currentCoordinates.x, gm.Nodes[gm.Nodes[i].EdgesTo[j].NodeTo].currentCoordinates.y + 0.15f, gm.Nodes[gm.Nodes[i].EdgesTo[j].NodeTo].currentCoordinates.z);
                vList.Add(parentTransform.TransformPoint(adjustedPos.x, adjustedPos.y, adjustedPos.z));
            }
            tmpNodeLines.Add(i, vList);
        }

        return tmpNodeLines;
    }

	/// <summary>
	/// Compares the activity of left and right regions in the first row only, and returns a
	/// symmetry score per region prefix.
	/// </summary>
	private Dictionary<string, float> calculateSymmetry (string[] simulation)
	{
		var results = new Dictionary<string, float>();
		regionActivity = new Dictionary<string, float>();
		float[] data = new float[nNodes];

		string[] values = simulation [0].Split (new char[] { ',' }); // 998 values

		for (int i = 0; i < values.Length; i++) {
			data [i] = float.Parse (values [i]);
		}

		// A region's activity is the sum of its nodes' values in that row.
		foreach (var region in regionNodes) { //calculate activity for each region
			string key = region.Key;
			List<int> value = region.Value;
			float activity = 0;

			foreach (var node in value) {
				activity += data [node - 1];
			}
			regionActivity.Add (key, activity);

		}

		foreach (var region in regionActivity) { //compare symmetry here
			string s1 = region.Key;
			float a1 = region.Value;

			string[] splitted = s1.Split (new char[] { '_' });

			// Matches "right" in any case anywhere in the key. The key is split on '_', and the
			// first part names the pair.
			Match containsRight = Regex.Match (s1, @"(?i)right"); //without paying attention to capital or lower

			if (containsRight.Success) {
				string secondRegionName = splitted [0] + "_left";
				float a2 = 0;

				foreach (var secondRegion in regionActivity) { //search for its sibling name
					// The left name is used as a case-sensitive regex pattern. When several keys
					// match, the last one wins.
					Match containsLeft = Regex.Match (secondRegion.Key, secondRegionName);
					if (containsLeft.Success) {
						a2 = secondRegion.Value;
                    }
				}

				// The score is 100 × (1 - 2 × |a1 - a2| / (a1 + a2)). 60 and 40 give 60, equal
				// activity gives 100, and a missing left side (a2 = 0) gives -100.
				float symmetry = 100f * (1f - 2f * Mathf.Abs ((a1 - a2) / (a1 + a2)));
				results.Add (splitted[0], symmetry);
			}
        }
		return results;
	}

    /// <summary>
    /// Closes the plot and destroys the background, the axes, the current curve and every curve
    /// kept in allPlotLines.
    /// </summary>
    private void erasePlot()
    {
        showPlot = false;
        cleanLines(axis);
        cleanLines(plotBackground);
        cleanLines(graph);
        foreach (var item in allPlotLines)
        {
            cleanLines(item);
        }
    }

    /// <summary>
    /// This function cleans just the time-line node plot
    /// </summary>
    private void cleanPlot()
    {
        // Removes the curves but keeps the background and axes.
        cleanLines(graph);


        foreach (var item in allPlotLines)
        {
            cleanLines(item);
        }
    }
    /// <summary>
    /// Gives the plot fresh histories and a fresh empty entry for each of the eight groups in both
    /// phase histories.
    /// </summary>
    private void resetPlotStructures()
    {
        nodesTimeSeries = new Dictionary<int, List<Vector2>>();
        maxActivityOfNodes = new Dictionary<int, float>();
        phaseHistory_7_regions_MOD = (new Dictionary<string, Dictionary<int, float>> { { "Lparietal", new Dictionary<int, float>() },{ "Rparietal", new Dictionary<int, float>()},
            { "Ltemporo-occipital", new Dictionary<int, float>()},{ "Rtemporo-occipital", new Dictionary<int, float>()},{ "Lfrontal", new Dictionary<int, float>()},
            { "Rfrontal", new Dictionary<int, float>()},{ "medial frontal-parietal", new Dictionary<int, float>() },{ "whole brain", new Dictionary<int, float>()}});
        phaseHistory_7_regions_CosSin = (new Dictionary<string, Dictionary<int, Tuple<float, float>>> { { "Lparietal", new Dictionary<int, Tuple<float, float>>() },{ "Rparietal", new Dictionary<int, Tuple<float, float>>()},
            { "Ltemporo-occipital", new Dictionary<int, Tuple<float, float>>()},{ "Rtemporo-occipital", new Dictionary<int, Tuple<float, float>>()},
            { "Lfrontal", new Dictionary<int, Tuple<float, float>>()},{ "Rfrontal", new Dictionary<int, Tuple<float, float>>()},{ "medial frontal-parietal", new Dictionary<int, Tuple<float, float>>()},
            { "whole brain", new Dictionary<int, Tuple<float, float>>()}});
    }
    /// <summary>
    /// This function generates a list of the nodes belonging to a region anatomically segregated
    /// </summary>
    void makeListRegionNodes()
	{
		// Groups the 1-based node keys by their region string. Errors are logged, and the regions
		// built so far are kept.
		try
		{
			//STEP 3
			for (int i = 1; i <= gm.Nodes.Count(); i++)
			{

				string myRegion = gm.Nodes[i].currentRegionIndex;
				List<int> nodeList = new List<int>();
				if (!regionNodes.ContainsKey(myRegion))
				{
					nodeList.Add(i);
					regionNodes.Add(myRegion, nodeList);
				}
				else
				{//the region already exist
					nodeList = regionNodes[myRegion];
					nodeList.Add(i);
					regionNodes[myRegion] = nodeList;//add this region again
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("Error getting lit of nodes in regions: " + e);
		}
	}

	/// <summary>
	/// Node-wise difference of the first rows of two files. The result always has nNodes entries,
	/// and nodes beyond the shorter row count stay 0.
	/// </summary>
	float[] diff (string[] values1, string[] values2)
	{//STEP 6
		float[] returnDiff = new float[nNodes];
		string[] data1 = values1 [0].Split (new char[] { ',' });
		string[] data2 = values2 [0].Split (new char[] { ',' });
		for (int i = 0; i < data1.Length; i++) {
			returnDiff [i] = float.Parse (data1 [i]) - float.Parse (data2 [i]);
		}
		return returnDiff;
	}

	/// <summary>
	/// Node-wise percentage of the second value over the first. Values of 4 and 5 give 125, and a
	/// first value of 0 gives infinity or NaN.
	/// </summary>
	float[] diff_percent (string[] values1, string[] values2)
	{//STEP 6
		float[] returnDiff = new float[nNodes];
		string[] data1 = values1 [0].Split (new char[] { ',' });
		string[] data2 = values2 [0].Split (new char[] { ',' });
		for (int i = 0; i < data1.Length; i++) //nodes of the first file
		{
			returnDiff [i] = 100f * float.Parse (data2 [i]) / float.Parse (data1 [i]);
		}
		return returnDiff;
	}

	/// <summary>
	/// Keeps the eight lowest and eight highest values as sorted insertions. Each value goes into
	/// the first slot whose value it beats, and the rest shift down by one. The comparisons are
	/// strict, so on a tie the earlier node ranks first. With fewer than eight values, the unfilled
	/// slots keep their previous contents.
	/// </summary>
	void minMaxs (float[] values)
	{//STEP 4, 5
		int N_ = hypoactiveNodes.Length;
		float[] ma_ = new float[N_];
		float[] mi_ = new float[N_];

		for (int k = 0; k < N_; k++) {
			mi_ [k] = 1e10f;
			ma_ [k] = -1e10f;
		}

		for (int i = 0; i < values.Count (); i++) {
			float v1 = values [i];
			for (int k = 0; k < N_; k++) {
				// For example, with slots holding 1, 3 and 5 and a value of 2, 2 goes into slot 1,
				// giving 1, 2, 3, 5.
				if (v1 < mi_ [k]) {
					hypoactiveNodes = shiftArray (hypoactiveNodes, k);
					mi_ = shiftArray (mi_, k);
					mi_ [k] = v1;
					hypoactiveNodes [k] = i + 1;
					k = N_;//to exit the cicle
				}
			}
		}
		for (int i = 0; i < values.Count (); i++) {
			float v1 = values [i];
			for (int k = 0; k < N_; k++) {
				if (v1 > ma_ [k]) {
					hyperactiveNodes = shiftArray (hyperactiveNodes, k);
					ma_ = shiftArray (ma_, k);
					ma_ [k] = v1;
					hyperactiveNodes [k] = i + 1;
					k = N_;//to exit the cicle
				}
			}
		}
	}
	/// <summary>
	/// Moves the entries at position..n-2 one place to the right in place, dropping the last entry.
	/// It returns the same array.
	/// </summary>
	float[] shiftArray (float[] array, int position)
	{//STEP 4.1
		for (int i = array.Length - 1; i > position; i--) {
			array [i] = array [i - 1];
		}
		return array;
	}

	int[] shiftArray (int[] array, int position)
	{//STEP 5.1
		for (int i = array.Length - 1; i > position; i--) {
			array [i] = array [i - 1];
		}
		return array;
	}
	/// <summary>
	/// "abc" becomes "Abc", and null gives an empty string. An empty string throws from First.
	/// </summary>
	public static string FirstCharToUpper(string input) 
	{
		if (input != null)
		{
			char first = input.First ();
			return first.ToString ().ToUpper () + input.Substring (1);
		}
		else
			return string.Empty;
	}
	/// <summary>
	/// Reads the third word of each Brodmann label as the area number, so "Brodmann area 11 Left"
	/// gives 11. For each area, it counts how many nodes repeat the label of the node just before
	/// them. Each node then gets the count for its area.
	/// </summary>
	public void setBrodmannAreaCoefficient()
	{
		string currentRegion = "null";
		// Area numbers are used as indices, so they must be below 48.
		int[] regionsFactor = new int[48];
		int currentBA = -1;
		float Colorfactor = 0.1002004f;

		for (int i = 1; i <= gm.Nodes.Count; i++)
		{
			string[] array = gm.Nodes[i].regionBrodmannAreas.Split(' ');
			try
			{
				currentBA = System.Convert.ToInt32(array[2]);
			}
			catch (Exception)
			{
				currentBA = -1;
            }
			// The first node of each run of identical labels is not counted. Three consecutive
			// nodes labeled A add 2.
			if (currentRegion != gm.Nodes[i].regionBrodmannAreas)
			{
				currentRegion = gm.Nodes[i].regionBrodmannAreas;
			}
			else if (currentBA != -1)
			{
				regionsFactor[currentBA]++;
			}

		}
		currentBA = -1;
		for (int i = 1; i <= gm.Nodes.Count; i++)
		{
			string[] array = gm.Nodes[i].regionBrodmannAreas.Split(' ');
			try
			{
				currentBA = System.Convert.ToInt32(array[2]);
			}
			catch
			{
				currentBA = -1;
			}
			if (currentBA!=-1)
			{
				gm.Nodes[i].brodmannAreaFactor = regionsFactor[currentBA];
			}

		}
	}

	/// <summary>
	/// This function searches for all the brodmann areas inside the selected nodes array
	/// </summary>
	void getBrodmannInfo()
	{
		// Logs each selected node's Brodmann label after asking the legend for its data, then logs
		// every pair the legend holds.
		foreach (int node in selectedNodes)
		{
			myLegend.getDataFromBrodmann (node);
			Debug.Log (gm.Nodes[node].regionBrodmannAreas);
		}

			for (int i = 0; i < myLegend.BA_info.Count; i++)
			{
				Debug.Log (myLegend.BA_info [i].First + " " + myLegend.BA_info [i].Second);
			}
	}

    private Dictionary<string, int> BA_label_levels = new Dictionary<string, int>();
    public int cameraRotate = 0;
    private int j_level;
    private string j_key;
    private List<int> j_nodeList;
    private bool changeColor = true;
    private bool changePrevColor = true;
    private List<float> nodeActivity;

    /// <summary>
    /// Adds a header and one row per outgoing edge of the node to interactionData, then rewrites
    /// the whole file. interactionData is kept between calls, so each save also contains the rows
    /// from earlier saves.
    /// </summary>
    public void Save(int nodeIndex)
    {
        string[] headerLine = new string[5] { "from region", "node id", "weitgh", "to region", "node id" };
        interactionData.Add(headerLine);
        string myRegion = gm.Nodes[nodeIndex].currentRegionIndex;
        foreach (var edge in gm.Nodes[nodeIndex].EdgesTo)
        {
            headerLine = new string[5];

            string regionA = gm.Nodes[nodeIndex].regionBrodmannAreas;
            string regionB = gm.Nodes[edge.NodeTo].regionBrodmannAreas;
            string area = gm.Nodes[edge.NodeTo].regionTalairach;
            headerLine[0] = regionA;
            headerLine[1] = edge.NodeFrom.ToString();
            headerLine[2] = edge.Weight.ToString();
            headerLine[3] = regionB;
            headerLine[4] = edge.NodeTo.ToString();
            interactionData.Add(headerLine);
        }

        // Copies the list into an array of rows so each row can be joined with commas.
        string[][] output = new string[interactionData.Count][];

        for (int i = 0; i < output.Length; i++)
        {
            output[i] = interactionData[i];
        }
        int length = output.GetLength(0);
        string delimiter = ",";

        StringBuilder sb = new StringBuilder();

        for (int index = 0; index < length; index++)
            sb.AppendLine(string.Join(delimiter, output[index]));

        string filePath = getPath();

        // CreateText overwrites any existing file. WriteLine adds one more line break after the
        // built text.
        StreamWriter outStream = System.IO.File.CreateText(filePath);
        outStream.WriteLine(sb);
        outStream.Close();
    }

    List<string[]> interactionData = new List<string[]>();
    Rect nodeClusters_button_pos, showPlot_pos, hidePlot_pos;
    public System.Collections.ArrayList selectedNodes = new System.Collections.ArrayList();
    float tickSize = 16;
    private bool guiElementsAdded = false;
    private string[] nodesRelatedToLanguage;
    private List<int> nodeLanguage = new List<int>();

    /// <summary>
    /// Number of edge buckets in the dictionary overloads of RecalculateEdges. Each bucket reads
    /// one row of colorSample.
    /// </summary>
    int maxPixel = 1024;
    DatasetAnalysis dA;
    string slider1_tag, slider2_tag;
    public string[] expressSaccades = new string[]{ "Pastriangularis Right" , "Superioirfrontal Left","Medialorbitofrontal Left"};
    public string[] regularSaccades = new string[] { "Middletemporal Left", "Superioirfrontal Left", "Superioirfrontal Right", "Rostralanteriorcingulate Left" };
    public string[] explicitDetection = new string[] { "Brodmann area 11 Left", "Brodmann area 11 Right"};


    string getPath()
    {
        return Application.dataPath + "/Saved_data.csv";
    }

    /// <summary>
    /// Resolves a simulation name to a CSV in the timeStamp data folder under the working
    /// directory. For example, "Healthy_brain_resting_state" becomes
    /// Healthy_brain_resting_state.csv in that folder.
    /// </summary>
    private static string GetTimeStampPath(string name)
    {
        // The trailing slash keeps a separator at the end of baseDir, so a sibling folder whose
        // name starts with timeStamp does not pass the prefix test.
        string baseDir = Path.GetFullPath("./Data/timeStamp/");
        string fullPath = Path.GetFullPath(Path.Combine(baseDir, name + ".csv"));
        // Names such as "../x" resolve outside the folder and raise an ArgumentException.
        if (!fullPath.StartsWith(baseDir, StringComparison.Ordinal))
            throw new ArgumentException("Simulation file is outside the timeStamp folder: " + name);
        return fullPath;
    }

    private BrainRegionSelector myBrainRegions;
    private LabelsOfRegions myLabelRegions;
    Slider myFmriSlider;
    Slider timerSlider;

    private float slideValue = 0f;
    private float timerSlideValue = 0f;
    int pointCounter=0;
}
