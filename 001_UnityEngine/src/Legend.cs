/*
 * Runs the on-screen interface around a connectome graph view. Start finds the collaborating scene
 * objects and lays out rectangles and GUI styles for the active display type. Update reacts to a
 * hand grab on a node and loads region lists once their sources have data. OnGUI marks the pointer
 * as over the interface and runs the note and circuit editors while their flags are set. Searches
 * go from doTheSearch to a coroutine that builds a SemanticQuery, and circuit selection highlights
 * nodes and writes a connection-percentage report, all through the shared node table
 * ce.cc.CurrentGV.gm.Nodes, indexed from 1 to Count.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine.UI;

public class Legend : MonoBehaviour {
    /// <summary>
    /// Record for one region, built by porcentageCalculationAmongRegions: its name, how many graph
    /// nodes carry that region, and factor = 100 / that count, so a region with 4 nodes gets 25. A
    /// count of zero gives an infinite float factor rather than an exception. No node carries such
    /// a region, so no edge is ever counted against it and that factor is not reached.
    /// </summary>
    public class nodesPerRegion
    {
        public int numberOfNodes;
        public float factor;
        public string regionName;
        /// <summary>
        /// Arguments come name first, then count, then factor; Data's constructor takes the count
        /// before the name.
        /// </summary>
        public nodesPerRegion(string strValue, int intValue, float inFactor)
        {
            regionName = strValue;
            numberOfNodes = intValue;
            factor = inFactor;
        }

        public int getInt()
        {
            return numberOfNodes;
        }

        public void setInt(int inValue)
        {
            numberOfNodes = inValue;
        }

        public string getName()
        {
            return regionName;
        }

        public void setName(string inName)
        {
            regionName = inName;
        }

        public float getFactor()
        {
            return factor;
        }

        public void setFactor(float inFactor)
        {
            factor = inFactor;
        }
    }

    /// <summary>
    /// One target region in the percentage report: IntegerData counts edges from the source region
    /// into it, StringData names it, and factor is the target region's 100 / node count.
    /// </summary>
    public class Data
    {
        public int IntegerData;
        public float factor;
        /// <summary>
        /// Takes the edge count first, then the region name, then that region's per-node factor.
        /// </summary>
        public Data(int intValue, string strValue, float inFactor)
        {
            IntegerData = intValue;
            StringData = strValue;
            factor = inFactor;
        }

        public int getInt()
        {
            return IntegerData;
        }

        public void setInt(int inValue)
        {
            IntegerData = inValue;
        }

        /// <summary>
        /// Written only by the constructor; the private setter keeps the name fixed once a record
        /// is built.
        /// </summary>
        public string StringData { get; private set;  }

        public float getFactor()
        {
            // Percentage = edge count × factor, clamped at 100. With factor 25, 3 edges give 75,
            // and 5 edges give 125, which returns 100. Values are not rounded, so a factor of 100
            // / 3 with 2 edges yields about 66.67.
            float valueReturned = IntegerData * factor;

            if (valueReturned > 100)
                return 100;

            return valueReturned;

        }
    }

    /// <summary>
    /// Minimal immutable pair used for the BA_info entries. Because it is nested in Legend, the
    /// name Tuple inside this class resolves to this type before System.Tuple from the using
    /// directives.
    /// </summary>
    public class Tuple<T1, T2>
    {
        public T1 First { get; private set; }
        public T2 Second { get; private set; }
        /// <summary>
        /// The constructor is internal, so code outside this assembly builds pairs through
        /// Tuple.New.
        /// </summary>
        internal Tuple(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }
    }

    public static class Tuple
    {
        /// <summary>
        /// Lets the compiler infer T1 and T2 from the arguments; for example, Tuple.New("area", 2)
        /// gives a Tuple&lt;string, int&gt;.
        /// </summary>
        public static Tuple<T1, T2> New<T1, T2>(T1 first, T2 second)
        {
            return new Tuple<T1, T2>(first, second);
        }
    }

    private string newContent = string.Empty;

    /// <summary>
    /// Loaded in Start from the Resources folder; OnGUI copies its button backgrounds into the
    /// active skin on every call.
    /// </summary>
    public GUISkin standartSkin;
    private GUIStyle myStyleBA_1 = new GUIStyle();
    private GUIStyle myStyleBA_2 = new GUIStyle();
    private GUIStyle myStyleBA_3 = new GUIStyle();
    private GUIStyle myStyleBA_4 = new GUIStyle();
    private GUIStyle myStyleBA_5 = new GUIStyle();
    private GUIStyle myStyleBA_6 = new GUIStyle();
    private GUIStyle myStyleGUI_title = new GUIStyle();
    private GUIStyle myStyleNotes = new GUIStyle();
    private GUIStyle myStyleDrop = new GUIStyle();
    private GUIStyle myStyleButtons = new GUIStyle();
    public GUIStyle myStyleAddNote = new GUIStyle();
    private GUIStyle myStyleClickToAdd = new GUIStyle();
    private GUIStyle myStyleWiki = new GUIStyle();
    private GUIStyle myStyleLoadingData = new GUIStyle();
    private GUIStyle myStyleNoteButtons = new GUIStyle();
    private GUIStyle myStyleCorrelations = new GUIStyle();
    
    /// <summary>
    /// Base control height in pixels. Start uses it for the button, query-field and dropdown
    /// heights, and the desktop layout also places the query field this far from the top.
    /// </summary>
    public int myGUISize = 25;

    /// <summary>
    /// Static selection label shared with other scripts. It is filled through an out parameter of
    /// gv.CurrentSelectionInfo in the form "name_hemisphere", with "--" meaning nothing is
    /// selected; OnGUI splits it on '_' to build the display label.
    /// </summary>
    public static string currentArea = "--";

    private int brainFrame;

    private bool hideStats = false;
    private string previousArea = "--";
    
    /// <summary>
    /// These four values and currentArea are written only through the out parameters of
    /// CurrentSelectionInfo in Update.
    /// </summary>
    public string metadataURL;
    public float AverageStrength;
    public int NumberNodes;
    public int NumberConnections;
    

    public int PercentComplexity;
    public int PercentStrength;

    public GUISkin currentSkin;

    //These are temp textures

    public Texture2D Transparent;
    public Texture2D Grey;
    public Texture2D DarkReed;
    public Texture2D VeryDarkRed;
  
    public Texture2D DarkGreen;
    public Texture2D VeryDarkGreen;

    public Texture2D DarkBlue;
    public Texture2D VeryDarkBlue;

    public Texture2D Outline;

    public GUITexture image;

    public Texture2D loading;

    public Texture2D specsLogo;
    
    private string currentURL = string.Empty;

    public Texture brain;

    public Texture graph1;
    public Texture graph2;


    /// <summary>
    /// Taken from the "CE" object when one exists. Its display type chooses the layout in Start and
    /// OnGUI, and its ce.cc.CurrentGV.gm.Nodes is the node table most methods here walk.
    /// </summary>
    private CompositionEngine ce;

    private Connectome cn;
    private string metadata = "--";
    /// <summary>
    /// Graph viewer controller taken from the Connectome. Update returns early, after its grab
    /// handling, while this is null.
    /// </summary>
    private GraphViewerController gv;

    private PointerNeuroscience pointer;


    public bool outHand = true;
    private NeuroscienceOldGeometryProvider nogp;
    private SpeechEngine speechEngine;
    public string message;
    private string speechAreaLabel = "--";
    private float timeOver;
    public bool speakAreas = false;
    public bool changeCursorInfo = true;
    private bool initTimer;
    public string areaTag;
    private float timeSinceLastSpeak;
    public bool enabledSpeech;


    private float fixationTime = 1.0f;
    /// <summary>
    /// Static time stamp. Start sets it to Time.time, and a successful selection in Update sets it
    /// to Time.timeSinceLevelLoad, so the two clocks share one field.
    /// </summary>
    public static float timeOverArea = 0;
    public static bool extendedGUITooltip;

    string contWikipedia = string.Empty;
    List<string> splitWikipedia = new List<string>();

    private string wikiContent;
    private string wikiTitle;
    private string titleGUI = string.Empty;
    private string wikiKey;
    public string contSpecs = string.Empty;
    public bool kindOfData =false;
    string[] toolbarStrings = new string[] {"Brodmann Areas"};
    public int lastToolbarInt = 0;


    //Title
    public Text wikiOutput;


    //Papers
    public string paper1;
    public string paper1_link;
    public string paper2;
    public string paper2_link;
    public string paper3;
    public string paper3_link;

    //DB
    public string regionBA;
    public string currentRegionID; //temporal
    public string regionTalairach;
    public string nodeName;
    public string longName;
    public string nodeNumber;
    public string nodeWeight;
    public string nodeConnections;

    public Vector2 scrollPosition;
    public Vector2 scrollNeurolex;
    public Vector2 scrollPapers;

    public string output = "";

    public Font myFont;

    //Windows coordinates
    public float onlineX;
    public float onlineY;
    public float onlineW;
    public float onlineH;

    
    
	ArrayList wikipediaInfo = new ArrayList();
	int lastClicked = -1;

    private atlasType at;
    private List<string> wikipediaUrls = new List<string>();
    private List<string> wikipediaPages = new List<string>();


    //For writing in the query textfields
    public string stringToEdit = _default;
    private string stringToEdit2 = _default2;
    private Rect _textfield_position;

    /// <summary>
    /// Static, so it is set when the type is initialized, before any instance exists. That is why
    /// the instance field stringToEdit can start from it even though it is declared later.
    /// doTheSearch compares against this text to tell whether a caller has put a query into
    /// stringToEdit.
    /// </summary>
    private static string _default = "Query brain functions or diseases";
    /// <summary>
    /// Placeholder for the circuit name field. createCircuit clears it while the pointer is over
    /// the field and restores it when the field is left empty.
    /// </summary>
    private static string _default2 = "New circuit name";


    //Windows locations
    public Vector2 zeroGUIpos;
    public Vector2 notesGUIpos;
    public Vector2 circuitGUIpos;
    public Vector2 queryGUIpos;
    public Vector2 dropGUIpos;
    public Vector2 loadingGUIPos;
    public Vector2 noteMsnPos;
    public Rect dropDown_pos;
    private Rect dropDown_pos1;
    private Rect dropDown_pos2;
    public Rect dropDownSim_pos;
    public Rect dropDownSwitch_pos;
    public Rect backward_pos;
    public Rect play_pos;
    public Rect forward_pos;
    private Rect makeNote_pos;
    private Rect displayNote_pos;
    private Rect hideNotes_pos;
    private Rect noteBody_pos;
    private Rect saveNote_pos;
    private Rect cancelNote_pos;
    private Rect loadingData_pos;
    private Rect clickToAdd_pos;
    private Rect newCircuit_pos;
    private Rect saveCircuit_pos;
    private Rect cancelCircuit_pos;
    private Rect newCircuitName_pos;
    private Rect clean_pos;
    private Rect switchAtlas_pos;
    private Rect nMap_pos;
    private Rect search_pos;
    public bool networkVisible;
    public Rect youHaveToSelect_pos;
    private Rect simLoaded_pos;
    public Rect noteMsn_pos;
    public Rect noteMsn_pos2;
    private Rect networkImg_pos;
    private Rect compare_pos;

    //networkImage
    private Texture networkImg;

    //Element sizes
    private float saveNoteWidth;
    public float buttonWidth;
    public float buttonHeight;
    public float inputNoteWidth;
    public float inputNoteHeight;
    public float inputQueryWidth;
    public float inputQueryHeight;
    public float inputDropWidth;
    public float inputDropHeight;
    public float padding_h;
    public float padding_v;
    

    //Description of the geometry
    public List<region> regionInfo = new List<region>();


    //To carry on while creating annotations
    private string noteBody = string.Empty;
    
    /// <summary>
    /// Node ids collected for the note being written. makeNote_button gives it a new list before
    /// setting makingAnnotation, and createAnnotation only runs while that flag is set, so the list
    /// exists whenever it is read.
    /// </summary>
    private List<int> noteNodes;

    //Can we make a new note or create an annotation?
    private bool makingAnnotation = false;
    private bool showAnnotations = false;
    private bool showNote = false;
    private bool showNotesIcons = false;
    private bool hideButtons = false;

    //Query variables
    public bool displayRegionList = false;
    public float guiDropDown = 0;
    private bool searchClicked = false;
    private int currentNoteId = -1;
    private bool infoLoaded = false;
    /// <summary>
    /// The node grabbed most recently in Update; its first annotation becomes currentAnnotation.
    /// </summary>
    private GraphModel.Node clickedNode;
    public bool cleanOnce = false;
    /// <summary>
    /// Update draws every query here each frame. doTheSearch appends, removeThisQuery removes by
    /// name, and the count at creation time becomes the new query's index, so after a removal two
    /// queries can share an index.
    /// </summary>
    public List<SemanticQuery> allQueries = new List<SemanticQuery>();

    //NoteBook Texture
    private static Texture2D sStickyNote;
    /// <summary>
    /// Inspector texture copied into the static sStickyNote in Start, so static code can reach it.
    /// </summary>
    public Texture2D StickyNote;
    private Annotation currentAnnotation;

    //Nodes with notes
    public List<int> nodosConNota;
    SpecsDB specsDB;

    /// <summary>
    /// Messenger component added to this object in Start; createAnnotation and createCircuit show
    /// their status lines through it.
    /// </summary>
    Messenger msn;
    
    //NodeID for interaction
    public int nodeID = -1;
    int previousNodeID = -1;

    //Lists for simulations
    List<string> simList = new List<string>() {"Stroke right precentral gyrus", "Stroke left parsopercularis & parstriangularis", "Stroke left postcentral gyrus", "Healthy brain, resting state", "Schizophrenia, resting state", "Healthy - Schizophrenia", "Healthy - Stroke right precentral gyrus", "Healthy - Stroke left parsopercularis & parstriangularis", "Healthy - Stroke left postcentral gyrus", "Schizophrenia, resting state 2","sim998", "epiPert2_998"};
    List<string> modelList = new List<string>() {"Hagmann 998", "Craddock 200"};
    
    //Circuits
    bool regionListDone = false;
    public List<string> regionList = new List<string>();
    /// <summary>
    /// Maps a circuit or region name to the region names, or "n&lt;id&gt;" node entries, it
    /// contains. Update takes the dictionary object from specsDB once that reports its regions
    /// loaded, so both hold the same instance, and entries createCircuit adds are visible through
    /// specsDB.rAndC as well.
    /// </summary>
    private Dictionary<string, List<string>> rAndC;
    private bool makingCircuit = false;
    /// <summary>
    /// Entries for the circuit being built: region names from reg, and grabbed nodes as "n"
    /// followed by the node id, for example "n42".
    /// </summary>
    private List<string> regionsToAdd;
    /// <summary>
    /// Region name chosen elsewhere for the circuit being built. createCircuit adds it once while
    /// it is non-empty and not already present.
    /// </summary>
    public string reg = string.Empty;

    public string sim = string.Empty;
    public string model = string.Empty;
    
    

    //For the tooltip
    Vector2 tooltip_pos;
    bool go = true;
    /// <summary>
    /// Captured once when the component is created and not refreshed on resize; only nMap_pos reads
    /// them.
    /// </summary>
    float Width = Screen.width, Height = Screen.height;

    public Texture2D pDMN;
    public Texture2D pfrontoParietal;
    public Texture2D pfrontoStriatal;
    public Texture2D pcorticoLimbic;

    /// <summary>
    /// Static copies of the four inspector textures above, assigned in Start.
    /// </summary>
    static Texture2D DMN;
    static Texture2D frontoParietal;
    static Texture2D frontoStriatal;
    static Texture2D corticoLimbic;

    private Dictionary<string, List<string>> circuits = new Dictionary<string, List<string>>();
    bool show_newCircuit = false;
    bool show_annotations = false;

    

    //For the interface list of brain functions
    public Dictionary<int, string> brodmann_areas = new Dictionary<int, string>();   //ID node - Brodman name
    /// <summary>
    /// Maps a Brodmann area name, such as "4 Left", to the node ids it contains. Each
    /// getBrodmannAreas call rebuilds it from scratch.
    /// </summary>
    private Dictionary<string, List<int>> BA_nodes = new Dictionary<string, List<int>>();   //BA Name - nodes of that BA
    public SemanticQuery oneQuery;
    public List<Rect> guiElements;

    /// <summary>
    /// Recursion state for unpackJSON: the current nesting depth and the key under which the value
    /// being visited was reached.
    /// </summary>
    private int j_level = 0;
    private string j_key = string.Empty;
    private List<int> j_nodeList = new List<int>();

    /// <summary>
    /// Flattened (key, depth) pairs produced by unpackJSON and read by getDataFromBrodmann, which
    /// takes an entry chosen by index as the title.
    /// </summary>
    public List<Tuple<string, int>> BA_info = new List<Tuple<string, int>>();
    public List<Tuple<string, int>> BA_info_hi = new List<Tuple<string, int>>();

    /// <summary>
    /// Indent by depth: depths 0 to 2 get none, and each level from 3 to 7 adds four more spaces. A
    /// depth of 8 or more falls outside the array.
    /// </summary>
    private string[] tabSpace = new []{string.Empty, string.Empty, string.Empty, "    ", "        ", "            ", "                ", "                    "};

    /// <summary>
    /// Built in Start from the six BA styles, ordered from the top level down.
    /// </summary>
    private GUIStyle[] BA_GUIStyles;

    private string BA_json;

    private bool haveInternet;

    Selection selection;
    /// <summary>
    /// Only ResetMetadata writes these states here. Update calls it when a grab returns no
    /// selection info and the area is "--".
    /// </summary>
    enum WWW_STATUS {INIT, WAITING, RECEIVED, ERROR};
    private WWW_STATUS www_state;
    private WWW_STATUS image_state;
    private string requestedURL;
    private string requestedImage;
    /// <summary>
    /// When set, OnGUI skips the over-GUI checks and the skin setup and draws the logo texture
    /// instead.
    /// </summary>
    [HideInInspector]
    public bool ipadVersion;
    bool craddockModel = false;

    //FC
    public bool comparingFMRIexperiments = false;
    public bool plusMinusFC = false;
    public bool sdFC = false;

    bool togglePlus = false;
    bool plusDone = false;
    bool toggleSD = false;
    bool SDdone = false;

    int GUIcounter = 1;

    /// <summary>
    /// Region names of the circuit last shown by showCircuitInNetwork. There is one entry per
    /// matching node, so a region repeats once for each of its nodes;
    /// porcentageCalculationAmongRegions collapses consecutive repeats.
    /// </summary>
    public List<String> listOfRegions;
    public GameObject textPorcentages;

    /// <summary>
    /// DataBaseParser on the "Content" object. Its myBrodmannAreas feed getRegionsAndCircuitsList,
    /// and its cleanSearch runs when a query is removed.
    /// </summary>
    private DataBaseParser myBrodmannInformation;

    void Start () {
        // The array holds references to the GUIStyle objects, so the font settings made later in
        // the display switch reach the array entries too.
        BA_GUIStyles = new []{myStyleBA_1, myStyleBA_2, myStyleBA_3, myStyleBA_4, myStyleBA_5, myStyleBA_6};

        var brodmannGameobject = GameObject.Find("Content");
        // GameObject.Find returns null for a missing object, and the GetComponent call on it would
        // then throw, stopping Start before any of the layout below.
        myBrodmannInformation = brodmannGameobject.GetComponent<DataBaseParser>();
        var brodmannAreaObject = GameObject.Find("Brodmann");

        // GameObject.Find only finds active objects, so once this is switched off it can no longer
        // be looked up by name.
        brodmannAreaObject.SetActive(false);

        // Resources.Load returns null when the asset is missing, and OnGUI reads this skin's
        // button backgrounds on every call.
        standartSkin = Resources.Load("New GUISkin", typeof(GUISkin)) as GUISkin;
        myFont = Resources.Load("avenir", typeof(Font)) as Font;

        // A new Messenger is added to this object each time Start runs.
        msn = gameObject.AddComponent<Messenger>();

        go = true;

        GameObject aux_object = GameObject.Find("CE");
        selection = GameObject.Find("Interaction").GetComponent<Selection>();

        // ce stays null without a "CE" object, and the switch below reads ce.xim.
        if (aux_object != null)
        {
            ce = aux_object.GetComponent<CompositionEngine>();

        }
        // The string form of GetComponent with an as-cast leaves speechEngine null when the
        // component is absent, and Update checks for that before speaking.
        speechEngine = GameObject.Find("Effectors").GetComponent("SpeechEngine") as SpeechEngine;

        cn = GameObject.Find("ConnectomeRoot").GetComponent("Connectome") as Connectome;


        // gv is left null without a Connectome, which makes Update stop after its grab handling.
        if (cn != null)
        {
            gv =  cn.cc;
        }
        nogp = GameObject.Find("ConnectomeRoot").GetComponent("NeuroscienceOldGeometryProvider") as NeuroscienceOldGeometryProvider;

        // Found by path, so it must be a child named Text under a root object named Canvas. It is
        // blanked here and later receives the percentage report.
        textPorcentages = GameObject.Find("Canvas/Text");
        
        if (textPorcentages != null)
        {
            textPorcentages.GetComponent<Text>().text = " ";
        }

        pointer =  gameObject.GetComponent("PointerNeuroscience") as PointerNeuroscience;


        // Speech timing starts here: OnGUI compares timeOver and timeSinceLastSpeak against later
        // clock readings.
        timeOver = Time.timeSinceLevelLoad;
        timeSinceLastSpeak = Time.time;
        timeOverArea = Time.time;

        //Get connection with the database

        GameObject SpecsDBobject = GameObject.Find ("SpecsDB");
        // SpecsDB supplies the regions and circuits and stores notes and circuits; Update polls
        // its regionsLoaded flag.
        specsDB = SpecsDBobject.GetComponent<SpecsDB>();

        sStickyNote = StickyNote;

        // Rich text lets these styles render inline markup such as bold or color tags inside the
        // label strings.
        myStyleWiki.richText = true;
        myStyleBA_1.richText = true;
        myStyleBA_2.richText = true;
        myStyleBA_3.richText = true;
        myStyleBA_4.richText = true;
        myStyleBA_5.richText = true;
        myStyleBA_6.richText = true;

        
        DMN = pDMN;
        frontoParietal = pfrontoParietal;
        frontoStriatal = pfrontoStriatal;
        corticoLimbic = pcorticoLimbic;


		// Layout and style sizes depend on the display type: XIM gets a large-screen layout with
		// bigger fonts, and DESKTOP gets a compact one.
		switch (ce.xim) {

		case CompositionEngine.DISPLAY_TYPE.XIM:
            {
                // Shrinks the right-hand info panel to 95% of its space and centers it there.
                float xim_escala = 0.95f;


                // Worked example at 1920 × 1080. Screen.width / 4 is integer division and gives
                // 480; 480 × 0.95 = 456; (480 − 456) / 2 = 12; so onlineX = 1440 + 12 = 1452.
                // onlineY = 1080 − 1026 − 54 / 2 = 27, onlineW = 456 and onlineH = 1026.
                onlineX = Screen.width / 4 * 3 + (Screen.width / 4 - (Screen.width / 4 * xim_escala)) / 2;
                onlineY = Screen.height - (Screen.height* xim_escala) - (Screen.height- (Screen.height* xim_escala))/2;
                onlineW = Screen.width / 4 * xim_escala;
                onlineH = Screen.height* xim_escala;



                padding_h = 5;
                padding_v = 5;

                buttonWidth = 140;
                buttonHeight = myGUISize;
                inputNoteWidth = 250;
                inputNoteHeight = 110;
                // With buttonWidth 140 and padding 5, the query field is 2.5 × 140 + 5 = 355
                // pixels wide. The dropdowns are 3 × 140 + 10 = 430: three buttons and two gaps.
                inputQueryWidth = 2.5f * buttonWidth + (1f * padding_h);
                inputQueryHeight = myGUISize;
                inputDropWidth = 3 * buttonWidth + 2f * padding_h;
                inputDropHeight = myGUISize;
                saveNoteWidth = 80;

                padding_h = 5;
                padding_v = 5;

                // Anchor for most controls, 27% across and 8% down the screen; the other positions
                // are offsets from it.
                zeroGUIpos = new Vector2(Screen.width * 0.27f, Screen.height * 0.08f);

                notesGUIpos = new Vector2(zeroGUIpos.x + buttonWidth, zeroGUIpos.y);
                // The dropdowns start two button heights plus 30 below the anchor, and the query
                // row starts one button height plus 10 below it.
                dropGUIpos = new Vector2(zeroGUIpos.x, zeroGUIpos.y + (2 * buttonHeight) + 30);
                queryGUIpos = new Vector2(zeroGUIpos.x, zeroGUIpos.y + buttonHeight + 10);
                loadingGUIPos = new Vector2(Screen.width * 0.8f, Screen.height * 0.4f);
                // A 200 × 200 square centered under the dropdown width.
                networkImg_pos = new Rect(zeroGUIpos.x + (inputDropWidth / 2) - 100, zeroGUIpos.y + buttonHeight + inputDropHeight + 30, 200, 200);
                nMap_pos = new Rect(Width / 2, (Height * (0.05f)), 60, 20);
                noteMsnPos = new Vector2(Screen.width * 0.25f, Screen.height * 0.1f);

                // The playback buttons sit below the simulation list at dropGUIpos.y + 2 × 25 + 20
                // × 12 + 10, which is dropGUIpos.y + 300 with the twelve entries of simList. Play
                // and forward follow one and two button widths to the right.
                backward_pos = new Rect (dropGUIpos.x, dropGUIpos.y + 2 * inputDropHeight + 20 * simList.Count + 10f, buttonWidth, buttonHeight);
                play_pos =  new Rect (dropGUIpos.x + buttonWidth, dropGUIpos.y + 2 * inputDropHeight + 20 * simList.Count + 10f , buttonWidth, buttonHeight);
                forward_pos =  new Rect (dropGUIpos.x + 2 * buttonWidth, dropGUIpos.y + 2 * inputDropHeight + 20 * simList.Count + 10f , buttonWidth, buttonHeight);

                // The query field sits to the right of three buttons and four paddings, one row
                // above the anchor.
                _textfield_position = new Rect (zeroGUIpos.x + 3 * buttonWidth + 4f * padding_h, zeroGUIpos.y - buttonHeight - padding_v , inputQueryWidth, inputQueryHeight);
                search_pos = new Rect (_textfield_position.x + inputQueryWidth + 2f *padding_h, _textfield_position.y, buttonWidth / 2, buttonHeight);

                dropDown_pos = new Rect (dropGUIpos.x, dropGUIpos.y, inputDropWidth, inputDropHeight);
                dropDown_pos1 = new Rect (zeroGUIpos.x, zeroGUIpos.y + 2 * buttonHeight + 2 * padding_v, inputDropWidth, inputDropHeight);
                // Rect is a struct, so this is an independent copy holding the same values.
                dropDown_pos2 = dropDown_pos1;
                // Each of these two rows starts 10 pixels above the bottom of the row before it,
                // so the rows overlap slightly.
                dropDownSim_pos = new Rect (zeroGUIpos.x, dropDown_pos.y + inputDropHeight - 10, inputDropWidth, inputDropHeight);
                dropDownSwitch_pos =  new Rect (zeroGUIpos.x, dropDownSim_pos.y + inputDropHeight - 10, inputDropWidth, inputDropHeight);
                compare_pos =  new Rect (dropDownSim_pos.x + inputDropWidth + padding_h, dropDownSwitch_pos.y, 170 , inputDropHeight);
                simLoaded_pos = new Rect (dropDownSim_pos.x + inputDropWidth + 55 , dropDownSim_pos.y, 200 , 50);
               

                myStyleNotes.normal.textColor = Color.white;
                myStyleNotes.fontSize = 18;
                myStyleNotes.wordWrap = true;

                myStyleDrop.normal.textColor = Color.white;
                myStyleDrop.fontSize = 14;

                myStyleButtons.normal.textColor = Color.white;
                myStyleButtons.fontSize = 20;

                myStyleAddNote.normal.textColor = Color.white;
                myStyleAddNote.fontStyle = FontStyle.Italic;
                myStyleAddNote.fontSize = 26;

                myStyleClickToAdd.normal.textColor = Color.white;
                myStyleClickToAdd.fontStyle = FontStyle.Italic;
                myStyleClickToAdd.fontSize = 20;

                myStyleLoadingData.normal.textColor = Color.gray;
                myStyleButtons.fontSize = 20;

                myStyleBA_1.normal.textColor = Color.white;
                myStyleBA_2.normal.textColor = Color.white;
                myStyleBA_3.normal.textColor = Color.white;
                myStyleBA_4.normal.textColor = Color.white;
                myStyleBA_5.normal.textColor = Color.white;
                myStyleBA_6.normal.textColor = Color.white;

                // Level-1 Brodmann text is italic and the largest; the sizes step down to 16 from
                // level 3 onwards.
                myStyleBA_1.fontStyle = FontStyle.Italic;
                myStyleBA_1.fontSize = 22;
                myStyleBA_2.fontSize = 18;
                myStyleBA_3.fontSize = 16;
                myStyleBA_4.fontSize = 16;
                myStyleBA_5.fontSize = 16;
                myStyleBA_6.fontSize = 16;

                myStyleGUI_title.normal.textColor = Color.white;
                myStyleGUI_title.fontSize = 22;

                myStyleNoteButtons.normal.textColor = Color.white;
                myStyleNoteButtons.fontSize = 14;

                myStyleCorrelations.fontSize = 20;
            }

            break;

        case CompositionEngine.DISPLAY_TYPE.PXIM_QUAVENOR:
            break;

		case CompositionEngine.DISPLAY_TYPE.DESKTOP:
			{
               
				padding_h = 5;
				padding_v = 5;

				// Desktop sizes: the dropdowns come out 3 × 110 + 10 = 340 wide.
				buttonWidth = 110;
				buttonHeight = myGUISize;
				inputNoteWidth = 180;
				inputNoteHeight = 60;
				inputQueryWidth = 300;
				inputQueryHeight = myGUISize;
				inputDropWidth = (3 * buttonWidth) + 2f*padding_h;
				inputDropHeight = myGUISize;
				saveNoteWidth = 40;


				// Anchor 2% across and 20% down; the dropdowns start one button height plus
				// padding below it.
				zeroGUIpos = new Vector2(Screen.width * 0.02f, Screen.height * 0.2f);

				notesGUIpos = new Vector2(zeroGUIpos.x + buttonWidth, zeroGUIpos.y);
				dropGUIpos = new Vector2(zeroGUIpos.x, zeroGUIpos.y + (buttonHeight + padding_v));
                // The query field sits near the right quarter, 58 pixels left of the three-quarter
                // mark and myGUISize from the top; at 1920 wide, x = 1440 − 58 = 1382.
                queryGUIpos = new Vector2(Screen.width / 4f * 3 - 58, myGUISize);
                loadingGUIPos = new Vector2(Screen.width * 0.8f, Screen.height * 0.4f);
                nMap_pos = new Rect (Width / 2, (Height * (0.05f)), 60, 20);

                // Same playback row as XIM but with 30 pixels of slack: dropGUIpos.y + 50 + 240 +
                // 30 = dropGUIpos.y + 320.
                backward_pos = new Rect (dropGUIpos.x, dropGUIpos.y + 2 * inputDropHeight + 20 * simList.Count + 30f, buttonWidth, buttonHeight);
                play_pos =  new Rect (dropGUIpos.x + buttonWidth, dropGUIpos.y + 2 * inputDropHeight + 20 * simList.Count + 30f , buttonWidth, buttonHeight);
                forward_pos =  new Rect (dropGUIpos.x + 2 * buttonWidth, dropGUIpos.y + 2 * inputDropHeight + 20 * simList.Count + 30f , buttonWidth, buttonHeight);
				
				_textfield_position = new Rect (queryGUIpos.x, queryGUIpos.y, inputQueryWidth, inputQueryHeight);
				// The search button sits 3 pixels right of the field, on the same row.
				search_pos = new Rect (_textfield_position.x + inputQueryWidth + 3, _textfield_position.y, buttonWidth, buttonHeight);
                
				dropDown_pos = new Rect (dropGUIpos.x, dropGUIpos.y, inputDropWidth, inputDropHeight);
				dropDown_pos1 = new Rect (zeroGUIpos.x, zeroGUIpos.y + buttonHeight + padding_v, inputDropWidth, inputDropHeight);
				dropDown_pos2 = new Rect (zeroGUIpos.x, zeroGUIpos.y + buttonHeight + padding_v, inputDropWidth, inputDropHeight);
				// The simulation dropdown sits one dropdown height plus 10 below the first
				// dropdown; its width repeats the inputDropWidth formula.
				dropDownSim_pos = new Rect (zeroGUIpos.x, dropGUIpos.y + inputDropHeight + 2*padding_h, 3 * buttonWidth + 2f * padding_h, inputDropHeight);
                dropDownSwitch_pos =  new Rect (zeroGUIpos.x, dropDownSim_pos.y + inputDropHeight + 2 * padding_h, inputDropWidth, inputDropHeight);
				// The compare button sits two dropdown heights below the switch dropdown.
				compare_pos =  new Rect (zeroGUIpos.x, dropDownSwitch_pos.y + 2*inputDropHeight, 170 , inputDropHeight);

				simLoaded_pos = new Rect (dropDownSim_pos.x + inputDropWidth + 55 , dropDownSim_pos.y, 200 , 50);


				myStyleNotes.normal.textColor = Color.white;
				myStyleNotes.fontSize = 12;
				myStyleNotes.wordWrap = true;

				myStyleDrop.normal.textColor = Color.white;
				myStyleDrop.fontSize = 14;

				myStyleButtons.normal.textColor = Color.white;
				myStyleButtons.fontSize = 14;

				myStyleAddNote.normal.textColor = Color.white;
				myStyleAddNote.fontStyle = FontStyle.Italic;
				myStyleAddNote.fontSize = 14;

				myStyleClickToAdd.normal.textColor = Color.white;
				myStyleClickToAdd.fontStyle = FontStyle.Italic;
				myStyleClickToAdd.fontSize = 14;

				myStyleLoadingData.normal.textColor = Color.gray;
				myStyleLoadingData.fontSize = 14;

				myStyleBA_1.normal.textColor = Color.white;
				myStyleBA_2.normal.textColor = Color.white;
				myStyleBA_3.normal.textColor = Color.white;
				myStyleBA_4.normal.textColor = Color.white;
				myStyleBA_5.normal.textColor = Color.white;
				myStyleBA_6.normal.textColor = Color.white;

                myStyleBA_1.fontSize = 22;
				myStyleBA_2.fontSize = 18;
				myStyleBA_3.fontSize = 16;
				myStyleBA_4.fontSize = 16;
                myStyleBA_5.fontSize = 16;
                myStyleBA_6.fontSize = 16;

				myStyleBA_1.fontStyle = FontStyle.Italic;
                myStyleGUI_title.normal.textColor = Color.white;
				myStyleGUI_title.fontSize = 22;


				myStyleNoteButtons.normal.textColor = Color.white;
				myStyleNoteButtons.fontSize = 14;
                myStyleCorrelations.fontSize = 16;

			}
		break;
		}

        // These positions depend on values set in the switch above. For PXIM_QUAVENOR none are
        // set, so they fall back to the field defaults.
        newCircuit_pos = new Rect (zeroGUIpos.x, zeroGUIpos.y, buttonWidth, buttonHeight);
		makeNote_pos = new Rect (zeroGUIpos.x + buttonWidth + padding_h, zeroGUIpos.y, buttonWidth, buttonHeight);
		displayNote_pos = new Rect (zeroGUIpos.x + 2 * buttonWidth + 2*padding_h, zeroGUIpos.y, buttonWidth, buttonHeight);
        // Hide and display share one rectangle, so the two buttons occupy the same place.
        hideNotes_pos = displayNote_pos;
		noteBody_pos = new Rect (zeroGUIpos.x, zeroGUIpos.y, inputNoteWidth, inputNoteHeight);
        newCircuitName_pos =  new Rect (zeroGUIpos.x , zeroGUIpos.y , 1.5f*buttonWidth , buttonHeight);
        // Repeats the formula used inside the switch so that every display type gets this
        // rectangle.
        simLoaded_pos = new Rect (dropDownSim_pos.x + inputDropWidth + 55 , dropDownSim_pos.y, 200 , 50);


        // Save and cancel sit just below the note field, inputNoteHeight under the anchor row;
        // cancel is one button width to the right.
        saveNote_pos =  new Rect (zeroGUIpos.x, notesGUIpos.y + inputNoteHeight, saveNoteWidth, buttonHeight);
		cancelNote_pos = new Rect (zeroGUIpos.x + buttonWidth, notesGUIpos.y + inputNoteHeight, saveNoteWidth, buttonHeight);

        // Circuit save sits 20 pixels right of the name field, and cancel 50 pixels further along.
        saveCircuit_pos =  new Rect (zeroGUIpos.x + newCircuitName_pos.width + 20 , newCircuitName_pos.y, saveNoteWidth, buttonHeight);
        cancelCircuit_pos = new Rect (saveCircuit_pos.x + 50 , saveCircuit_pos.y, saveNoteWidth, buttonHeight);
        // Node-added and warning messages from the editors appear at youHaveToSelect_pos, 20
        // pixels under this rectangle.
        clickToAdd_pos = new Rect (zeroGUIpos.x, dropDownSim_pos.y + 50, buttonWidth, buttonHeight);
        youHaveToSelect_pos = new Rect (clickToAdd_pos.x, clickToAdd_pos.y + 20, buttonWidth, buttonHeight);
        loadingData_pos = new Rect (loadingGUIPos.x, loadingGUIPos.y, 300, 300);
        noteMsn_pos = new Rect (noteMsnPos.x, noteMsnPos.y, 300, 300);
        // The clean and switch-atlas buttons sit one row above the anchor, from the third button
        // column rightwards.
        clean_pos =  new Rect (zeroGUIpos.x + 2 * buttonWidth + 2*padding_h, zeroGUIpos.y - buttonHeight - padding_v, buttonWidth, buttonHeight);
        switchAtlas_pos = new Rect(clean_pos.x + buttonWidth + padding_h, clean_pos.y, buttonWidth, buttonHeight);

        // Rectangles that OnGUI tests the mouse against. Rect is a struct, so the list keeps the
        // values as they are now: later reassignments, such as noteMsn_pos in createAnnotation, do
        // not change it, and rectangles not listed here are not covered by that check.
        guiElements = new List<Rect>()   { newCircuit_pos, makeNote_pos, displayNote_pos, hideNotes_pos, noteBody_pos, newCircuitName_pos, dropDown_pos1, dropDown_pos2, _textfield_position, search_pos, saveNote_pos, cancelNote_pos, saveCircuit_pos, cancelCircuit_pos, clean_pos, dropDownSim_pos};
    }
    /// <summary>
    /// Puts the metadata label back to its "--" placeholder.
    /// </summary>
    void HandlePointerOnDeselectedNode()
    {
        metadata = "--";
    }
    /// <summary>
    /// Resets the download state to INIT. Update calls this when a grab returns no selection info
    /// while the area is "--".
    /// </summary>
    void ResetMetadata()
    {
        www_state = WWW_STATUS.INIT;
    }

    

    /// <summary>
    /// Update is called once per frame
    /// </summary>
	void Update ()
    {
        // Every stored query is redrawn each frame, in the order it was added.
        if (allQueries.Count > 0)
        {
            for (int i =0; i< allQueries.Count; i++)
            {
                allQueries[i].Draw();
            }
        }
        // Regions are loaded once DataBaseParser has read the Brodmann areas, whichever Start ran
        // first, and the database's regions and circuits once SpecsDB has loaded them.
        if (!regionListDone && myBrodmannInformation.myBrodmannAreas.Count > 0)
        {
            getRegionsAndCircuitsList(); //Use this one to see query matches and circuits
        }
        // Runs once, because rAndC is non-null after the copy. SpecsDB's regions land after the
        // Brodmann regions if DataBaseParser finished first, and before them otherwise.
        if (specsDB.regionsLoaded && rAndC == null)
        {
            rAndC = specsDB.rAndC;
            regionInfo.AddRange(specsDB.regionInfo);
        }

		// A grab is handled only once. outHand drops to false at the end of this block and returns
		// to true only when the hand state is back to DEFAULT, so holding the grab over several
		// frames does not repeat the work.
		if (CompositionEngine.handStateSelection == CompositionEngine.HAND_STATES_SELECTION.GRAB && outHand)
        {
            // -1 means no node is selected; otherwise the node id indexes Nodes, which the loops
            // here walk from 1 to Count.
            if (GraphMLView.CurrentNodeSelected != -1)
            {
                nodeID = GraphMLView.CurrentNodeSelected;
                clickedNode = ce.cc.CurrentGV.gm.Nodes[GraphMLView.CurrentNodeSelected];

                // Clears the flag on every node and then sets it on the grabbed one, so only that
                // node shows its network when the edges are recalculated and saved below.
                for (int i = 1; i <= ce.cc.CurrentGV.gm.Nodes.Count; i++)
                {
                    ce.cc.CurrentGV.gm.Nodes[i].iShowMyNetwork = false;
                }

                ce.cc.CurrentGV.gm.Nodes[GraphMLView.CurrentNodeSelected].iShowMyNetwork = true;
                nogp.RecalculateEdges();
                nogp.Save(GraphMLView.CurrentNodeSelected);

                // Only the node's first annotation is shown; OnGUI displays it while showNote is
                // true.
                List<Annotation> nodeAnn = clickedNode.getNodeAnnotations();

                if (nodeAnn.Count() > 0)
                {
                    currentAnnotation = nodeAnn[0];
                    showNote = true;
                }
                else
                {
                    showNote = false;
                }


                // A simulation waiting for a start node gets the grabbed one, and the flag is
                // cleared so only this grab starts it.
                if (LoadSimulation.waitingForNodeSelection)
                {
                    FindObjectOfType<SimulationController>().StartRealTimeSimulation(GraphMLView.CurrentNodeSelected);
                    LoadSimulation.waitingForNodeSelection = false;
                }
            }

            // The selection call fills currentArea as "name_hemisphere". Exceptions inside the block
            // are logged and swallowed, so the rest of Update still runs.
            if (gv != null && gv.CurrentSelectionInfo(out currentArea, out AverageStrength, out NumberNodes, out NumberConnections, out metadataURL))
            {
                try
                {
                    timeOverArea = Time.timeSinceLevelLoad;
                    // nodeID keeps its previous value when no node was selected during this grab,
                    // so the name may belong to an earlier node.
                    longName = ce.cc.CurrentGV.gm.Nodes[nodeID].labelName;

                    if (speechEngine != null)
                    {
                        speechEngine.Speak(ce.cc.CurrentGV.gm.Nodes[GraphMLView.CurrentNodeSelected].regionTalairach);
                    }


                 } catch(Exception e)
                {
                    Debug.Log ("Exception: " + e.Message);
                }
            }
            else if(currentArea== "--")
            {
                ResetMetadata();

            }

            outHand = false;
        }
         
        // Re-arms grab handling once the hand returns to DEFAULT.
        if (CompositionEngine.handStateSelection == CompositionEngine.HAND_STATES_SELECTION.DEFAULT && outHand == false)
        {
            outHand = true;
        }
			

        // Without a graph viewer, the rest of the frame is skipped.
        if (gv == null)
            return;


        // Requests a cursor-info refresh when the selected node's short name differs from
        // nodeName.
        if (GraphMLView.CurrentNodeSelected!=-1 && nodeName != ce.cc.CurrentGV.gm.Nodes[GraphMLView.CurrentNodeSelected].shortName)
        {
            changeCursorInfo = true;
        }

        // Looks the geometry provider up again if it is missing.
        if (nogp == null)
        {
            nogp = GameObject.Find("ConnectomeRoot").GetComponent("NeuroscienceOldGeometryProvider") as NeuroscienceOldGeometryProvider;
        }

       
    }


    /// <summary>
    /// Unity can call OnGUI several times per frame, once per GUI event, so the work below,
    /// including the editors and their node checks, can repeat within a single frame.
    /// </summary>
    void OnGUI()
    {
        if (!ipadVersion)
        {
            
            //Put "unclickable" areas on the GUIs, so you know if you are using a GUI or the connectome
            foreach (Rect element in guiElements)
            {
                // Event.current.mousePosition is in GUI coordinates with y growing downward,
                // matching how the rectangles were laid out.
                Vector2 mousePos = new Vector2(Event.current.mousePosition.x, Event.current.mousePosition.y);

                if (element.Contains(mousePos))
                {
                    Selection.currentStatus = Selection.States.OVER_GUI;
                }
            }

            GUI.skin.font = myFont;
            // The button backgrounds are copied from the loaded skin on each call, because
            // GUI.skin is the active skin shared by all OnGUI code.
            GUI.skin.button.normal.background =  standartSkin.button.normal.background;
            GUI.skin.button.hover.background =  standartSkin.button.hover.background;
            GUI.skin.button.active.background =  standartSkin.button.active.background;

            if (ce.xim == CompositionEngine.DISPLAY_TYPE.XIM)
            {
                // Input.mousePosition has y growing upward, so y > Screen.height − 250 means the
                // top 250 pixels of the screen; at 1080 high, that is y above 830. The band runs
                // 700 pixels right of the anchor, and a rotation in progress is left alone.
                if (Input.mousePosition.x > zeroGUIpos.x && Input.mousePosition.x < zeroGUIpos.x + 700 && Input.mousePosition.y > Screen.height - 250
                    && Selection.currentStatus != Selection.States.ROTATE)
                {
                    Selection.currentStatus = Selection.States.OVER_GUI;
                }
            }

        }else{
            // The logo sits 5% across and 80% down, at 150 × 50.
            Rect specsLogoRect = new Rect (Screen.width* 0.05f, Screen.height*0.8f, 150, 50);
            GUI.DrawTexture (specsLogoRect, specsLogo);	
        }

        // Set by clean_button: both region flags are cleared on every node here, once, and then
        // the request is dropped.
        if (cleanOnce)
        {
            for (int i = 1; i <= ce.cc.CurrentGV.gm.Nodes.Count; i++)
            {
                ce.cc.CurrentGV.gm.Nodes[i].isRegion = false;
                ce.cc.CurrentGV.gm.Nodes[i].isRegion2 = false;
            }

            cleanOnce = false;
        }

        // Higher GUI.depth values are drawn behind lower ones, so GUI scripts with a lower depth
        // draw on top of this one.
        GUI.depth = 101;

        // Sizes scale with screen height. At 1080, 1080 / 40 = 27 and 1080 / 50 = 21, both by
        // integer division.
        int guiSize = Screen.height / 40;


        int guiSizeStats = Screen.height / 40;

        int guiSizeTitle= Screen.height / 50;
        // "superiorfrontal_Right" becomes "Superiorfrontal Right": the first part gets a capital
        // and the two parts are joined with a space. Only labels with exactly one underscore are
        // converted; any other label leaves "--". A label starting with '_' would make
        // auxList[0][0] throw.
        string[] auxList = currentArea.Split(new []{'_'});

        string area = "--";
        if (auxList.Length == 2)
        {
            area = char.ToUpper(auxList[0][0])+auxList[0].Substring(1) + " " + auxList[1];
            areaTag = area;
        }

        // Speech gating: a new area that is not "--" starts the timer only when more than 5
        // seconds have passed since the last speech. Example: the last speech was at 3 s and the
        // area changes at 10 s, so timeOver = 10 and speakAreas turns on. Past 10.8 s it turns off
        // and the last-speech time becomes about 10.8, so the next area change can trigger only
        // after about 15.8 s.
        if (enabledSpeech)
        {
            if (speechAreaLabel != area && area !="--" && Time.timeSinceLevelLoad - timeSinceLastSpeak > 5)
                initTimer = true;

            if (initTimer)
            {
                timeOver = Time.timeSinceLevelLoad;
                initTimer = false;
                speakAreas= true;
                speechAreaLabel = area;
            }

            if (Time.timeSinceLevelLoad - timeOver > 0.8f && speakAreas)
            {
                speakAreas = false;
                timeSinceLastSpeak = Time.timeSinceLevelLoad;
            }

        }


        auxList = currentArea.Split(new []{'_'});

        GUIStyle myStyleArea = new GUIStyle();

        myStyleArea.fontSize = guiSizeStats;


        myStyleArea.normal.textColor = Color.white;

        // At 1080 pixels high, margin_v = 9 and lineHeight = 27.
        int margin_v = Screen.height / 120;
        int lineHeight = Screen.height / 40;

        // The info panel placement and label sizes are recomputed only while the selection GUI is
        // on.
        if (Selection.guiOn)
        {
            int guiSizeUser = guiSize;

            myStyleArea.fontSize = guiSizeUser;

            const float xim_escala = 0.95f;


            // Same info-panel placement as in Start for XIM, but recomputed on each call so it
            // follows the current screen size.
            switch (ce.xim)
            {
                case CompositionEngine.DISPLAY_TYPE.XIM:
                    onlineX = Screen.width / 4 * 3 + (Screen.width / 4 - (Screen.width / 4 * xim_escala)) / 2;
                    onlineY = Screen.height - (Screen.height* xim_escala) - (Screen.height- (Screen.height* xim_escala))/2;
                    onlineW = Screen.width / 4 * xim_escala;
                    onlineH = Screen.height* xim_escala;
                break;

                case CompositionEngine.DISPLAY_TYPE.PXIM_QUAVENOR:
                    // PXIM_QUAVENOR uses the right third of the screen. At 1920 wide, 1920 / 3 =
                    // 640 and 640 × 0.95 = 608, so onlineX = 1280 + 16 = 1296 and onlineW = 608.
                    onlineX = Screen.width / 3 * 2 + (Screen.width / 3 - (Screen.width / 3 * xim_escala)) / 2;
                    onlineY = Screen.height - (Screen.height* xim_escala) - (Screen.height - (Screen.height* xim_escala))/2;
                    onlineW = Screen.width / 3 * xim_escala;
                    onlineH = Screen.height* xim_escala;
                    break;

                case CompositionEngine.DISPLAY_TYPE.DESKTOP:
                    // Desktop at 1920 × 1080: onlineX = 1440 − 10 = 1430, onlineY = 1080 − 1026 =
                    // 54, onlineW = 456 − 5 = 451 and onlineH = 1080 − 432 = 648.
                    onlineX = Screen.width / 4 * 3 - 10;
                    onlineY = Screen.height-(Screen.height*xim_escala);
                    onlineW = Screen.width / 4 * xim_escala - 5;
                    onlineH = Screen.height - (Screen.height*0.4f);
                    break;
            }

            // The second assignment wins, leaving a transparent background.
            myStyleArea.normal.background = Grey;
            myStyleArea.normal.background = Transparent; 

            //Area

            int areaButtonWidth = guiSizeUser;
            float guiSizeStatsTitle;

            // Title size divisors by display at 1920 wide: 1920 / 136 = 14 for XIM, 1920 / 30 = 64
            // for PXIM_QUAVENOR, and 1920 / 20 = 96 otherwise. Each is integer division, done
            // before the conversion to float.
            switch (ce.xim)
            {
                case CompositionEngine.DISPLAY_TYPE.XIM:
                    guiSizeStats = guiSizeUser;
                    guiSizeStatsTitle = Screen.width / 136;
                    break;

                case CompositionEngine.DISPLAY_TYPE.PXIM_QUAVENOR:
                    guiSizeStats = guiSizeStats;
                    guiSizeStatsTitle = Screen.width / 30;
                    break;

                default:
                    guiSizeStats = guiSizeStats;
                    guiSizeStatsTitle = Screen.width / 20;
                    break;
            }

            myStyleArea.alignment = TextAnchor.UpperLeft;
            myStyleArea.fontSize = guiSizeStats;
            myStyleArea.fontStyle = FontStyle.Normal;

            myStyleArea.alignment = TextAnchor.UpperLeft;
            myStyleArea.fontSize = guiSizeStats;
            myStyleArea.fontStyle = FontStyle.Normal;

            // The simulation source label is split and capitalized the same way as the selected
            // area.
            auxList = Selection.sourceSimulationLabel.Split(new []{'_'});
            string sourceArea = string.Empty;

            if (auxList.Length == 2)
            {
                sourceArea = char.ToUpper(auxList[0][0])+auxList[0].Substring(1) + " " + auxList[1];
            }

            areaButtonWidth += guiSizeStats + lineHeight + margin_v;
        }

        // The editors draw GUI controls, so they run here rather than in Update; makeNote_button
        // and newCircuit_button set their flags.
        if (makingAnnotation)
            createAnnotation();
        if (makingCircuit)
            createCircuit();

        // The grabbed node's first note, with a button that deletes it.
        if (showNote)
        {
            GUI.Label(noteMsn_pos, currentAnnotation.body, myStyleNotes);
            // The delete button sits directly under the note label's 300-pixel box.
            if (GUI.Button(new Rect(noteMsn_pos.x, noteMsn_pos.y + noteMsn_pos.height, buttonWidth, buttonHeight), "delete", myStyleNoteButtons))
            {
                // The annotation is removed from the database and destroyed, and then the note is
                // hidden.
                destroyAnnotation();
                showNote = false;
            }
        }
    }


    public void getDataFromBrodmann(int inValue)
    {
        // Needs at least one entry, and inValue must be a valid index or the indexer throws. Entry
        // inValue becomes the title. Entries from index 1 on are indented by depth through
        // tabSpace, and the two section headings get a line break in front. The heading comparison
        // runs after the indent is prefixed, so it only matches headings at depths 0 to 2.
        if (BA_info.Count >= 1)
        {
            titleGUI = BA_info[inValue].First;
            Debug.Log(titleGUI);
            for (int i = 1; i < BA_info.Count; i++)
            {
                var item = BA_info[i];
                int j = item.Second;
                string s = item.First;

                Debug.Log("info: "+s);
                s = tabSpace[j] + s;
                if (s == "Unilateral function")
                {
                    s = "\nUnilateral function";
                }

                if (s == "Vascular supply")
                {
                    s = "\nVascular supply";
                }
            }
        }
    }

    /// <summary>
    /// The "new note" button: opens the note editor; the nodes grabbed while it is open join the note.
    /// </summary>
    public void makeNote_button()
    {
        // A new list per note, so nodes from an earlier note are not carried over.
        noteNodes = new List<int>();
        makingAnnotation = true;
        hideButtons = true;
    }

    /// <summary>
    /// The "new circuit" button: opens the circuit editor with no regions or nodes yet.
    /// </summary>
    public void newCircuit_button()
    {
        // A new list per circuit. createCircuit stores this list object in rAndC on save, and the
        // fresh list made here keeps later circuits from changing a saved one.
        regionsToAdd = new List<string>();
        makingCircuit = true;
        hideButtons = true;
    }

	/// <summary>
	/// Clears the display: region highlights are cleared in the next OnGUI through cleanOnce, the
	/// abnormal and symmetry overlays are turned off, and the stored queries are cleaned through
	/// the latest query object. allQueries itself is not emptied here. The edges are then
	/// recalculated with the arguments (null, 1, -1).
	/// </summary>
	public void clean_button(){
        cleanOnce = true;
		nogp.showAbnormal = false;
        nogp.showSymmetry = false;
        // oneQuery is the most recent query, and allQueries is non-empty only after a search has
        // set it, so this guard keeps the call from reaching a query that does not exist yet.
        if(allQueries.Count > 0)
        {
            oneQuery.cleanAllQueries();
        }
        nogp.RecalculateEdges(null, 1, -1);

    }

    /// <summary>
    /// Fills paper1 to paper3 with three fixed citations for the current area and builds a Google
    /// Scholar search link from each one. Matching is against the exact, case-sensitive value of
    /// currentArea in "Name Hemisphere" form. An area with no case leaves the previous citations in
    /// place, but the links are still rebuilt from them.
    /// </summary>
    private void selectPapers()
    {
        const string scholarUrl = "https://scholar.google.es/scholar?hl=en&q=";


        //Frontal
        switch (currentArea)
        {
            // The left and right cases of each region carry the same three citations.
            case "Frontalpole Right":
                paper1 = "Miyake, Akira, et al. 'The unity and diversity of executive functions and their contributions to complex 'frontal lobe' tasks: A latent variable analysis.'Cognitive psychology 41.1 (2000): 49-100.";
                paper2 = "Nelson, Hazel E. 'A modified card sorting test sensitive to frontal lobe defects.'Cortex 12.4 (1976): 313-324.";
                paper3 = "Benton, Arthur L. 'Differential behavioral effects in frontal lobe disease.'Neuropsychologia 6.1 (1968): 53-60.";
            break;

            case "Frontalpole Left":
                paper1 = "Miyake, Akira, et al. 'The unity and diversity of executive functions and their contributions to complex 'frontal lobe' tasks: A latent variable analysis.'Cognitive psychology 41.1 (2000): 49-100.";
                paper2 = "Nelson, Hazel E. 'A modified card sorting test sensitive to frontal lobe defects.'Cortex 12.4 (1976): 313-324.";
                paper3 = "Benton, Arthur L. 'Differential behavioral effects in frontal lobe disease.'Neuropsychologia 6.1 (1968): 53-60.";
                break;

            case "Caudalmiddlefrontal Right":
                paper1 = "Petrides, M., & Pandya, D. N. (1984). Projections to the frontal cortex from the posterior parietal region in the rhesus monkey. Journal of Comparative Neurology, 228(1), 105-116.";
                paper2 = "Amodio, D. M., & Frith, C. D. (2006). Meeting of minds: the medial frontal cortex and social cognition. Nature Reviews Neuroscience, 7(4), 268-277.";
                paper3 = "Condé, F., Maire‐lepoivre, E., Audinat, E., & Crepel, F. (1995). Afferent connections of the medial frontal cortex of the rat. II. Cortical and subcortical afferents. Journal of Comparative Neurology, 352(4), 567-593.";
                break;

            case "Caudalmiddlefrontal Left":
                paper1 = "Petrides, M., & Pandya, D. N. (1984). Projections to the frontal cortex from the posterior parietal region in the rhesus monkey. Journal of Comparative Neurology, 228(1), 105-116.";
                paper2 = "Amodio, D. M., & Frith, C. D. (2006). Meeting of minds: the medial frontal cortex and social cognition. Nature Reviews Neuroscience, 7(4), 268-277.";
                paper3 = "Condé, F., Maire‐lepoivre, E., Audinat, E., & Crepel, F. (1995). Afferent connections of the medial frontal cortex of the rat. II. Cortical and subcortical afferents. Journal of Comparative Neurology, 352(4), 567-593.";
                break;

            case "Superior frontal Right":
                paper1 = "Courtney, S. M., Petit, L., Maisog, J. M., Ungerleider, L. G., & Haxby, J. V. (1998). An area specialized for spatial working memory in human frontal cortex. Science, 279(5355), 1347-1351.";
                paper2 = "Petrides, M., Alivisatos, B., Evans, A. C., & Meyer, E. (1993). Dissociation of human mid-dorsolateral from posterior dorsolateral frontal cortex in memory processing. Proceedings of the National Academy of sciences, 90(3), 873-877.";
                paper3 = "Benevento, L. A., Fallon, J., Davis, B. J., & Rezak, M. (1977). Auditory-visual interaction in single cells in the cortex of the superior temporal sulcus and the orbital frontal cortex of the macaque monkey. Experimental neurology, 57(3), 849-872.";
                break;

            case "Superior frontal Left":
                paper1 = "Courtney, S. M., Petit, L., Maisog, J. M., Ungerleider, L. G., & Haxby, J. V. (1998). An area specialized for spatial working memory in human frontal cortex. Science, 279(5355), 1347-1351.";
                paper2 = "Petrides, M., Alivisatos, B., Evans, A. C., & Meyer, E. (1993). Dissociation of human mid-dorsolateral from posterior dorsolateral frontal cortex in memory processing. Proceedings of the National Academy of sciences, 90(3), 873-877.";
                paper3 = "Benevento, L. A., Fallon, J., Davis, B. J., & Rezak, M. (1977). Auditory-visual interaction in single cells in the cortex of the superior temporal sulcus and the orbital frontal cortex of the macaque monkey. Experimental neurology, 57(3), 849-872.";
                break;


            case "Lateralorbitofrontal Right":
                paper1 = "Bechara, Antoine, Hanna Damasio, and Antonio R. Damasio. 'Emotion, decision making and the orbitofrontal cortex.' Cerebral cortex 10.3 (2000): 295-307.";
                paper2 = "O'Doherty, John, et al. 'Abstract reward and punishment representations in the human orbitofrontal cortex.' Nature neuroscience 4.1 (2001): 95-102.";
                paper3 = "Rolls, Edmund T. 'The orbitofrontal cortex and reward.' Cerebral cortex 10.3 (2000): 284-294.";
                break;

            case "Lateralorbitofrontal Left":
                paper1 = "Bechara, Antoine, Hanna Damasio, and Antonio R. Damasio. 'Emotion, decision making and the orbitofrontal cortex.' Cerebral cortex 10.3 (2000): 295-307.";
                paper2 = "O'Doherty, John, et al. 'Abstract reward and punishment representations in the human orbitofrontal cortex.' Nature neuroscience 4.1 (2001): 95-102.";
                paper3 = "Rolls, Edmund T. 'The orbitofrontal cortex and reward.' Cerebral cortex 10.3 (2000): 284-294.";
                break;

            case "Medialorbitofrontal Right":
                paper1 = "Bechara, Antoine, Hanna Damasio, and Antonio R. Damasio. 'Emotion, decision making and the orbitofrontal cortex.' Cerebral cortex 10.3 (2000): 295-307.";
                paper2 = "O'Doherty, John, et al. 'Abstract reward and punishment representations in the human orbitofrontal cortex.' Nature neuroscience 4.1 (2001): 95-102.";
                paper3 = "Rolls, Edmund T. 'The orbitofrontal cortex and reward.' Cerebral cortex 10.3 (2000): 284-294.";
                break;

            case "Medialorbitofrontal Left":
                paper1 = "Bechara, Antoine, Hanna Damasio, and Antonio R. Damasio. 'Emotion, decision making and the orbitofrontal cortex.' Cerebral cortex 10.3 (2000): 295-307.";
                paper2 = "O'Doherty, John, et al. 'Abstract reward and punishment representations in the human orbitofrontal cortex.' Nature neuroscience 4.1 (2001): 95-102.";
                paper3 = "Rolls, Edmund T. 'The orbitofrontal cortex and reward.' Cerebral cortex 10.3 (2000): 284-294.";
                break;

            case "Temporal pole Right":
                paper1 = "Petrides, Michael, and Brenda Milner. 'Deficits on subject-ordered tasks after frontal-and temporal-lobe lesions in man.' Neuropsychologia 20.3 (1982): 249-262.";
                paper2 = "Squire, Larry R., and Stuart Zola-Morgan. 'The medial temporal lobe memory system.' Science 253.5026 (1991): 1380-1386.";
                paper3 = "Milner, Brenda. 'Psychological defects produced by temporal lobe excision.'Research Publications of the Association for Research in Nervous & Mental Disease (1958).";
                break;

            case "Temporal pole Left":
                paper1 = "Petrides, Michael, and Brenda Milner. 'Deficits on subject-ordered tasks after frontal-and temporal-lobe lesions in man.' Neuropsychologia 20.3 (1982): 249-262.";
                paper2 = "Squire, Larry R., and Stuart Zola-Morgan. 'The medial temporal lobe memory system.' Science 253.5026 (1991): 1380-1386.";
                paper3 = "Milner, Brenda. 'Psychological defects produced by temporal lobe excision.'Research Publications of the Association for Research in Nervous & Mental Disease (1958).";
                break;



            case "Inferiortemporal Left":
                paper1 = "Chelazzi, L., Miller, E. K., Duncan, J., & Desimone, R. (1993). A neural basis for visual search in inferior temporal cortex.";
                paper2 = "Logothetis, N. K., Pauls, J., & Poggio, T. (1995). Shape representation in the inferior temporal cortex of monkeys. Current Biology, 5(5), 552-563.";
                paper3 = "Hung, C. P., Kreiman, G., Poggio, T., & DiCarlo, J. J. (2005). Fast readout of object identity from macaque inferior temporal cortex. Science, 310(5749), 863-866.";
                break;

            case "Inferiortemporal Right":
                paper1 = "Chelazzi, L., Miller, E. K., Duncan, J., & Desimone, R. (1993). A neural basis for visual search in inferior temporal cortex.";
                paper2 = "Logothetis, N. K., Pauls, J., & Poggio, T. (1995). Shape representation in the inferior temporal cortex of monkeys. Current Biology, 5(5), 552-563.";
                paper3 = "Hung, C. P., Kreiman, G., Poggio, T., & DiCarlo, J. J. (2005). Fast readout of object identity from macaque inferior temporal cortex. Science, 310(5749), 863-866.";
                break;

            case "Postcentral Right":
                paper1 = "Powell, THOMAS PS, and VERNON B. Mountcastle. 'Some aspects of the functional organization of the cortex of the postcentral gyrus of the monkey: a correlation of findings obtained in a single unit analysis with cytoarchitecture.'Bull Johns Hopkins Hosp 105.133-62 (1959).";
                paper2 = "Corkin, Suzanne, Brenda Milner, and Theodore Rasmussen. Somatosensory thresholds: Contrasting effects of postcentral-gyrus and posterior parietal-lobe excisions.' Archives of Neurology 23.1 (1970): 41-58.";
                paper3 = "Randolph, Mary, and Josephine Semmes. 'Behavioral consequences of selective subtotal ablations in the postcentral gyrus ofMacaca mulatta.' Brain research 70.1 (1974): 55-70.";
                break;

            case "Postcentral Left":
                paper1 = "Powell, THOMAS PS, and VERNON B. Mountcastle. 'Some aspects of the functional organization of the cortex of the postcentral gyrus of the monkey: a correlation of findings obtained in a single unit analysis with cytoarchitecture.'Bull Johns Hopkins Hosp 105.133-62 (1959).";
                paper2 = "Corkin, Suzanne, Brenda Milner, and Theodore Rasmussen. Somatosensory thresholds: Contrasting effects of postcentral-gyrus and posterior parietal-lobe excisions.' Archives of Neurology 23.1 (1970): 41-58.";
                paper3 = "Randolph, Mary, and Josephine Semmes. 'Behavioral consequences of selective subtotal ablations in the postcentral gyrus ofMacaca mulatta.' Brain research 70.1 (1974): 55-70.";
                break;

            case "Cingulate Right":
                paper1 = "Bush, George, Phan Luu, and Michael I. Posner. 'Cognitive and emotional influences in anterior cingulate cortex.' Trends in cognitive sciences 4.6 (2000): 215-222.";
                paper2 = "Carter, Cameron S., et al. 'Anterior cingulate cortex, error detection, and the online monitoring of performance.' Science 280.5364 (1998): 747-749.";
                paper3 = "MacDonald, Angus W., et al. 'Dissociating the role of the dorsolateral prefrontal and anterior cingulate cortex in cognitive control.' Science 288.5472 (2000): 1835-1838.";
                break;

            case "Cingulate Left":
                paper1 = "Bush, George, Phan Luu, and Michael I. Posner. 'Cognitive and emotional influences in anterior cingulate cortex.' Trends in cognitive sciences 4.6 (2000): 215-222.";
                paper2 = "Carter, Cameron S., et al. 'Anterior cingulate cortex, error detection, and the online monitoring of performance.' Science 280.5364 (1998): 747-749.";
                paper3 = "MacDonald, Angus W., et al. 'Dissociating the role of the dorsolateral prefrontal and anterior cingulate cortex in cognitive control.' Science 288.5472 (2000): 1835-1838.";


                break;


            case "Rostralanteriorcingulate Right":
                paper1 = "Bush, George, Phan Luu, and Michael I. Posner. 'Cognitive and emotional influences in anterior cingulate cortex.' Trends in cognitive sciences 4.6 (2000): 215-222.";
                paper2 = "Carter, Cameron S., et al. 'Anterior cingulate cortex, error detection, and the online monitoring of performance.' Science 280.5364 (1998): 747-749.";
                paper3 = "MacDonald, Angus W., et al. 'Dissociating the role of the dorsolateral prefrontal and anterior cingulate cortex in cognitive control.' Science 288.5472 (2000): 1835-1838.";
                break;

            case "Rostralanteriorcingulate Left":
                paper1 = "Bush, George, Phan Luu, and Michael I. Posner. 'Cognitive and emotional influences in anterior cingulate cortex.' Trends in cognitive sciences 4.6 (2000): 215-222.";
                paper2 = "Carter, Cameron S., et al. 'Anterior cingulate cortex, error detection, and the online monitoring of performance.' Science 280.5364 (1998): 747-749.";
                paper3 = "MacDonald, Angus W., et al. 'Dissociating the role of the dorsolateral prefrontal and anterior cingulate cortex in cognitive control.' Science 288.5472 (2000): 1835-1838.";
                break;

            case "Caudalanteriorcingulate Right":
                paper1 = "Bush, George, Phan Luu, and Michael I. Posner. 'Cognitive and emotional influences in anterior cingulate cortex.' Trends in cognitive sciences 4.6 (2000): 215-222.";
                paper2 = "Carter, Cameron S., et al. 'Anterior cingulate cortex, error detection, and the online monitoring of performance.' Science 280.5364 (1998): 747-749.";
                paper3 = "MacDonald, Angus W., et al. 'Dissociating the role of the dorsolateral prefrontal and anterior cingulate cortex in cognitive control.' Science 288.5472 (2000): 1835-1838.";
                break;

            case "Caudalanteriorcingulate Left":
                paper1 = "Bush, George, Phan Luu, and Michael I. Posner. 'Cognitive and emotional influences in anterior cingulate cortex.' Trends in cognitive sciences 4.6 (2000): 215-222.";
                paper2 = "Carter, Cameron S., et al. 'Anterior cingulate cortex, error detection, and the online monitoring of performance.' Science 280.5364 (1998): 747-749.";
                paper3 = "MacDonald, Angus W., et al. 'Dissociating the role of the dorsolateral prefrontal and anterior cingulate cortex in cognitive control.' Science 288.5472 (2000): 1835-1838.";
                break;

            case "Posteriorcingulate Right":
                paper1 = "Minoshima, S., Giordani, B., Berent, S., Frey, K. A., Foster, N. L., & Kuhl, D. E. (1997). Metabolic reduction in the posterior cingulate cortex in very early Alzheimer's disease.";
                paper2 = "Minoshima, S., Foster, N., & Kuhl, D. (1994). Posterior cingulate cortex in Alzheimer's disease. The Lancet, 344(8926), 895.";
                paper3 = "Fransson, P., & Marrelec, G. (2008). The precuneus/posterior cingulate cortex plays a pivotal role in the default mode network: Evidence from a partial correlation network analysis. Neuroimage, 42(3), 1178-1184.";
                break;

            case "Posteriorcingulate Left":
                paper1 = "Minoshima, S., Giordani, B., Berent, S., Frey, K. A., Foster, N. L., & Kuhl, D. E. (1997). Metabolic reduction in the posterior cingulate cortex in very early Alzheimer's disease.";
                paper2 = "Minoshima, S., Foster, N., & Kuhl, D. (1994). Posterior cingulate cortex in Alzheimer's disease. The Lancet, 344(8926), 895.";
                paper3 = "Fransson, P., & Marrelec, G. (2008). The precuneus/posterior cingulate cortex plays a pivotal role in the default mode network: Evidence from a partial correlation network analysis. Neuroimage, 42(3), 1178-1184.";
                break;

            case "Isthmuscingulate Right":
                paper1 = "Van Hoesen, G. W., Morecraft, R. J., & Vogt, B. A. (1993). Connections of the monkey cingulate cortex. In Neurobiology of cingulate cortex and limbic thalamus (pp. 249-284). Birkhäuser Boston.";
                paper2 = "Desikan, R. S., Ségonne, F., Fischl, B., Quinn, B. T., Dickerson, B. C., Blacker, D., ... & Killiany, R. J. (2006). An automated labeling system for subdividing the human cerebral cortex on MRI scans into gyral based regions of interest. Neuroimage, 31(3), 968-980.";
                paper3 = "Hong, L. E., Gu, H., Yang, Y., Ross, T. J., Salmeron, B. J., Buchholz, B., ... & Stein, E. A. (2009). Association of nicotine addiction and nicotine's actions with separate cingulate cortex functional circuits. Archives of general psychiatry, 66(4), 431-441.";
                break;

            case "Isthmuscingulate Left":
                paper1 = "Van Hoesen, G. W., Morecraft, R. J., & Vogt, B. A. (1993). Connections of the monkey cingulate cortex. In Neurobiology of cingulate cortex and limbic thalamus (pp. 249-284). Birkhäuser Boston.";
                paper2 = "Desikan, R. S., Ségonne, F., Fischl, B., Quinn, B. T., Dickerson, B. C., Blacker, D., ... & Killiany, R. J. (2006). An automated labeling system for subdividing the human cerebral cortex on MRI scans into gyral based regions of interest. Neuroimage, 31(3), 968-980.";
                paper3 = "Hong, L. E., Gu, H., Yang, Y., Ross, T. J., Salmeron, B. J., Buchholz, B., ... & Stein, E. A. (2009). Association of nicotine addiction and nicotine's actions with separate cingulate cortex functional circuits. Archives of general psychiatry, 66(4), 431-441.";
                break;

            case "Supramarginal Right":
                paper1 = "Steinmetz, H., Rademacher, J., Jäncke, L., Huang, Y., Thron, A., & Zilles, K. (1990). Total surface of temporoparietal intrasylvian cortex: diverging Left-right asymmetries. Brain and language, 39(3), 357-372.";
                paper2 = "Wiener, M., Turkeltaub, P. E., & Coslett, H. B. (2010). Implicit timing activates the left inferior parietal cortex. Neuropsychologia, 48(13), 3967-3971.";
                paper3 = "Ehrsson, H. H., Fagergren, A., Jonsson, T., Westling, G., Johansson, R. S., & Forssberg, H. (2000). Cortical activity in precision-versus power-grip tasks: an fMRI study. Journal of neurophysiology, 83(1), 528-536.";
                break;

            case "Supramarginal Left":
                paper1 = "Steinmetz, H., Rademacher, J., Jäncke, L., Huang, Y., Thron, A., & Zilles, K. (1990). Total surface of temporoparietal intrasylvian cortex: diverging Left-right asymmetries. Brain and language, 39(3), 357-372.";
                paper2 = "Wiener, M., Turkeltaub, P. E., & Coslett, H. B. (2010). Implicit timing activates the left inferior parietal cortex. Neuropsychologia, 48(13), 3967-3971.";
                paper3 = "Ehrsson, H. H., Fagergren, A., Jonsson, T., Westling, G., Johansson, R. S., & Forssberg, H. (2000). Cortical activity in precision-versus power-grip tasks: an fMRI study. Journal of neurophysiology, 83(1), 528-536.";
                break;


            case "Superiorparietal Right":
                paper1 = "Corbetta, M., Shulman, G. L., Miezin, F. M., & Petersen, S. E. (1995). Superior parietal cortex activation during spatial attention shifts and visual feature conjunction. Science, 270(5237), 802-805.";
                paper2 = "Petrides, M., & Pandya, D. N. (1984). Projections to the frontal cortex from the posterior parietal region in the rhesus monkey. Journal of Comparative Neurology, 228(1), 105-116.";
                paper3 = "Sakata, H., Takaoka, Y., Kawarasaki, A., & Shibutani, H. (1973). Somatosensory properties of neurons in the superior parietal cortex (area 5) of the rhesus monkey. Brain research, 64, 85-102.";
                break;

            case "Superiorparietal Left":
                paper1 = "Corbetta, M., Shulman, G. L., Miezin, F. M., & Petersen, S. E. (1995). Superior parietal cortex activation during spatial attention shifts and visual feature conjunction. Science, 270(5237), 802-805.";
                paper2 = "Petrides, M., & Pandya, D. N. (1984). Projections to the frontal cortex from the posterior parietal region in the rhesus monkey. Journal of Comparative Neurology, 228(1), 105-116.";
                paper3 = "Sakata, H., Takaoka, Y., Kawarasaki, A., & Shibutani, H. (1973). Somatosensory properties of neurons in the superior parietal cortex (area 5) of the rhesus monkey. Brain research, 64, 85-102.";
                break;

            case "Inferiorparietal Right":
                paper1 = "Rivera, S. M., Reiss, A. L., Eckert, M. A., & Menon, V. (2005). Developmental changes in mental arithmetic: evidence for increased functional specialization in the left inferior parietal cortex. Cerebral Cortex, 15(11), 1779-1790.";
                paper2 = "Caspers, S., Geyer, S., Schleicher, A., Mohlberg, H., Amunts, K., & Zilles, K. (2006). The human inferior parietal cortex: cytoarchitectonic parcellation and interindividual variability. Neuroimage, 33(2), 430-448.";
                paper3 = "Chong, T. T. J., Cunnington, R., Williams, M. A., Kanwisher, N., & Mattingley, J. B. (2008). fMRI adaptation reveals mirror neurons in human inferior parietal cortex. Current biology, 18(20), 1576-1580.";

                break;

            case "Inferiorparietal Left":
                paper1 = "Rivera, S. M., Reiss, A. L., Eckert, M. A., & Menon, V. (2005). Developmental changes in mental arithmetic: evidence for increased functional specialization in the left inferior parietal cortex. Cerebral Cortex, 15(11), 1779-1790.";
                paper2 = "Caspers, S., Geyer, S., Schleicher, A., Mohlberg, H., Amunts, K., & Zilles, K. (2006). The human inferior parietal cortex: cytoarchitectonic parcellation and interindividual variability. Neuroimage, 33(2), 430-448.";
                paper3 = "Chong, T. T. J., Cunnington, R., Williams, M. A., Kanwisher, N., & Mattingley, J. B. (2008). fMRI adaptation reveals mirror neurons in human inferior parietal cortex. Current biology, 18(20), 1576-1580.";
                break;

            case "Cuneus Right":
                paper1 = "Vanni, S., Tanskanen, T., Seppä, M., Uutela, K., & Hari, R. (2001). Coinciding early activation of the human primary visual cortex and anteromedial cuneus. Proceedings of the National Academy of Sciences, 98(5), 2776-2780.";
                paper2 = "Adriano, E. A., Arana, S., & Cordeiro, N. S. (2006). Myxobolus cuneus n. sp.(Myxosporea) infecting the connective tissue of Piaractus mesopotamicus (Pisces: Characidae) in Brazil: histopathology and ultrastructure. Parasite, 13(2), 137-142.";
                paper3 = "Whitford, T. J., Wood, S. J., Yung, A., Cocchi, L., Berger, G., Shenton, M. E., ... & Amminger, G. P. (2012). Structural abnormalities in the cuneus associated with Herpes Simplex Virus (type 1) infection in people at ultra high risk of developing psychosis. Schizophrenia research, 135(1), 175-180.";
                break;

            case "Cuneus Left":
                paper1 = "Vanni, S., Tanskanen, T., Seppä, M., Uutela, K., & Hari, R. (2001). Coinciding early activation of the human primary visual cortex and anteromedial cuneus. Proceedings of the National Academy of Sciences, 98(5), 2776-2780.";
                paper2 = "Adriano, E. A., Arana, S., & Cordeiro, N. S. (2006). Myxobolus cuneus n. sp.(Myxosporea) infecting the connective tissue of Piaractus mesopotamicus (Pisces: Characidae) in Brazil: histopathology and ultrastructure. Parasite, 13(2), 137-142.";
                paper3 = "Whitford, T. J., Wood, S. J., Yung, A., Cocchi, L., Berger, G., Shenton, M. E., ... & Amminger, G. P. (2012). Structural abnormalities in the cuneus associated with Herpes Simplex Virus (type 1) infection in people at ultra high risk of developing psychosis. Schizophrenia research, 135(1), 175-180.";
                break;

            case "Pericalcarine Right":
                paper1 = "Jenkins, T. M., Ciccarelli, O., Atzori, M., Wheeler-Kingshott, C. A. M., Miller, D. H., Thompson, A. J., & Toosy, A. T. (2011). Early pericalcarine atrophy in acute optic neuritis is associated with conversion to multiple sclerosis. Journal of Neurology, Neurosurgery & Psychiatry, 82(9), 1017-1021.";
                paper2 = "Bugg, J. M., & Head, D. (2011). Exercise moderates age-related atrophy of the medial temporal lobe. Neurobiology of aging, 32(3), 506-514.";
                paper3 = "Henderson, J. M., Choi, W., & Luke, S. G. (2014). Morphology of primary visual cortex predicts individual differences in fixation duration during text reading. Journal of cognitive neuroscience, 26(12), 2880-2888.";
                break;

            case "Pericalcarine Left":
                paper1 = "Jenkins, T. M., Ciccarelli, O., Atzori, M., Wheeler-Kingshott, C. A. M., Miller, D. H., Thompson, A. J., & Toosy, A. T. (2011). Early pericalcarine atrophy in acute optic neuritis is associated with conversion to multiple sclerosis. Journal of Neurology, Neurosurgery & Psychiatry, 82(9), 1017-1021.";
                paper2 = "Bugg, J. M., & Head, D. (2011). Exercise moderates age-related atrophy of the medial temporal lobe. Neurobiology of aging, 32(3), 506-514.";
                paper3 = "Henderson, J. M., Choi, W., & Luke, S. G. (2014). Morphology of primary visual cortex predicts individual differences in fixation duration during text reading. Journal of cognitive neuroscience, 26(12), 2880-2888.";
                break;

            case "Lateraloccipital Right":
                paper1 = "Larsson, J., & Heeger, D. J. (2006). Two retinotopic visual areas in human lateral occipital cortex. The Journal of Neuroscience, 26(51), 13128-13142.";
                paper2 = "Tallon-Baudry, C., Bertrand, O., Hénaff, M. A., Isnard, J., & Fischer, C. (2005). Attention modulates gamma-band oscillations differently in the human lateral occipital cortex and fusiform gyrus. Cerebral Cortex, 15(5), 654-662.";
                paper3 = "Malach, R., Reppas, J. B., Benson, R. R., Kwong, K. K., Jiang, H., Kennedy, W. A., ... & Tootell, R. B. (1995). Object-related activity revealed by functional magnetic resonance imaging in human occipital cortex. Proceedings of the National Academy of Sciences, 92(18), 8135-8139.";
                break;

            case "Lateraloccipital Left":
                paper1 = "Larsson, J., & Heeger, D. J. (2006). Two retinotopic visual areas in human lateral occipital cortex. The Journal of Neuroscience, 26(51), 13128-13142.";
                paper2 = "Tallon-Baudry, C., Bertrand, O., Hénaff, M. A., Isnard, J., & Fischer, C. (2005). Attention modulates gamma-band oscillations differently in the human lateral occipital cortex and fusiform gyrus. Cerebral Cortex, 15(5), 654-662.";
                paper3 = "Malach, R., Reppas, J. B., Benson, R. R., Kwong, K. K., Jiang, H., Kennedy, W. A., ... & Tootell, R. B. (1995). Object-related activity revealed by functional magnetic resonance imaging in human occipital cortex. Proceedings of the National Academy of Sciences, 92(18), 8135-8139.";
                break;
            // The fusiform cases also write a match line to the log.
            case "Fusiform Right":
                Debug.Log("MATCH FUSIFORM");

                paper1 = "McCandliss, B. D., Cohen, L., & Dehaene, S. (2003). The visual word form area: expertise for reading in the fusiform gyrus. Trends in cognitive sciences, 7(7), 293-299.";
                paper2 = "McCarthy, G., Puce, A., Gore, J. C., & Allison, T. (1997). Face-specific processing in the human fusiform gyrus. Journal of cognitive neuroscience, 9(5), 605-610.";
                paper3 = "Wojciulik, E., Kanwisher, N., & Driver, J. (1998). Covert visual attention modulates face-specific activity in the human fusiform gyrus: fMRI study. Journal of Neurophysiology, 79(3), 1574-1578.";

                break;

            case "Fusiform Left":
                Debug.Log("MATCH FUSIFORM");

                paper1 = "McCandliss, B. D., Cohen, L., & Dehaene, S. (2003). The visual word form area: expertise for reading in the fusiform gyrus. Trends in cognitive sciences, 7(7), 293-299.";
                paper2 = "McCarthy, G., Puce, A., Gore, J. C., & Allison, T. (1997). Face-specific processing in the human fusiform gyrus. Journal of cognitive neuroscience, 9(5), 605-610.";
                paper3 = "Wojciulik, E., Kanwisher, N., & Driver, J. (1998). Covert visual attention modulates face-specific activity in the human fusiform gyrus: fMRI study. Journal of Neurophysiology, 79(3), 1574-1578.";
                break;

            case "Parahippocampal Right":
                paper1 = "Goldman-Rakic, P. S., Selemon, L. D., & Schwartz, M. L. (1984). Dual pathways connecting the dorsolateral prefrontal cortex with the hippocampal formation and parahippocampal cortex in the rhesus monkey. Neuroscience, 12(3), 719-743.";
                paper2 = "Zola-Morgan, S., Squire, L. R., Amaral, D. G., & Suzuki, W. A. (1989). Lesions of perirhinal and parahippocampal cortex that spare the amygdala and hippocampal formation produce severe memory impairment. The Journal of Neuroscience, 9(12), 4355-4370.";
                paper3 = "Bohbot, V. D., Kalina, M., Stepankova, K., Spackova, N., Petrides, M., & Nadel, L. Y. N. N. (1998). Spatial memory deficits in patients with lesions to the right hippocampus and to the right parahippocampal cortex. Neuropsychologia, 36(11), 1217-1238.";
                break;

            case "Parahippocampal Left":
                paper1 = "Goldman-Rakic, P. S., Selemon, L. D., & Schwartz, M. L. (1984). Dual pathways connecting the dorsolateral prefrontal cortex with the hippocampal formation and parahippocampal cortex in the rhesus monkey. Neuroscience, 12(3), 719-743.";
                paper2 = "Zola-Morgan, S., Squire, L. R., Amaral, D. G., & Suzuki, W. A. (1989). Lesions of perirhinal and parahippocampal cortex that spare the amygdala and hippocampal formation produce severe memory impairment. The Journal of Neuroscience, 9(12), 4355-4370.";
                paper3 = "Bohbot, V. D., Kalina, M., Stepankova, K., Spackova, N., Petrides, M., & Nadel, L. Y. N. N. (1998). Spatial memory deficits in patients with lesions to the right hippocampus and to the right parahippocampal cortex. Neuropsychologia, 36(11), 1217-1238.";
                break;

            case "Entorhinal Right":
                paper1 = "Hafting, T., Fyhn, M., Molden, S., Moser, M. B., & Moser, E. I. (2005). Microstructure of a spatial map in the entorhinal cortex. Nature, 436(7052), 801-806.";
                paper2 = "Insausti, R., Amaral, D. G., & Cowan, W. M. (1987). The entorhinal cortex of the monkey: II. Cortical afferents. Journal of Comparative Neurology, 264(3), 356-395.";
                paper3 = "Gómez-Isla, T., Price, J. L., McKeel Jr, D. W., Morris, J. C., Growdon, J. H., & Hyman, B. T. (1996). Profound loss of layer II entorhinal cortex neurons occurs in very mild Alzheimer’s disease. The Journal of neuroscience, 16(14), 4491-4500.";
                break;

            case "Entorhinal Left":
                paper1 = "Hafting, T., Fyhn, M., Molden, S., Moser, M. B., & Moser, E. I. (2005). Microstructure of a spatial map in the entorhinal cortex. Nature, 436(7052), 801-806.";
                paper2 = "Insausti, R., Amaral, D. G., & Cowan, W. M. (1987). The entorhinal cortex of the monkey: II. Cortical afferents. Journal of Comparative Neurology, 264(3), 356-395.";
                paper3 = "Gómez-Isla, T., Price, J. L., McKeel Jr, D. W., Morris, J. C., Growdon, J. H., & Hyman, B. T. (1996). Profound loss of layer II entorhinal cortex neurons occurs in very mild Alzheimer’s disease. The Journal of neuroscience, 16(14), 4491-4500.";
                break;

            case "Middletemporal Right":
                paper1 = "Chao, L. L., Haxby, J. V., & Martin, A. (1999). Attribute-based neural substrates in temporal cortex for perceiving and knowing about objects. Nature neuroscience, 2(10), 913-919.";
                paper2 = "Chen, W. R., Lee, S., Kato, K., Spencer, D. D., Shepherd, G. M., & Williamson, A. (1996). Long-term modifications of synaptic efficacy in the human inferior and middle temporal cortex. Proceedings of the National Academy of Sciences, 93(15), 8011-8015.";
                paper3 = "Haxby, J. V., Gobbini, M. I., Furey, M. L., Ishai, A., Schouten, J. L., & Pietrini, P. (2001). Distributed and overlapping representations of faces and objects in ventral temporal cortex. Science, 293(5539), 2425-2430.";
                break;

            case "Middletemporal Left":
                paper1 = "Chao, L. L., Haxby, J. V., & Martin, A. (1999). Attribute-based neural substrates in temporal cortex for perceiving and knowing about objects. Nature neuroscience, 2(10), 913-919.";
                paper2 = "Chen, W. R., Lee, S., Kato, K., Spencer, D. D., Shepherd, G. M., & Williamson, A. (1996). Long-term modifications of synaptic efficacy in the human inferior and middle temporal cortex. Proceedings of the National Academy of Sciences, 93(15), 8011-8015.";
                paper3 = "Haxby, J. V., Gobbini, M. I., Furey, M. L., Ishai, A., Schouten, J. L., & Pietrini, P. (2001). Distributed and overlapping representations of faces and objects in ventral temporal cortex. Science, 293(5539), 2425-2430.";
                break;

            case "Bankssts Right":
                paper1 = "Zeki, S. M. (1974). Functional organization of a visual area in the posterior bank of the superior temporal sulcus of the rhesus monkey. The Journal of Physiology, 236(3), 549-573.";
                paper2 = "Seltzer, B., & Pandya, D. N. (1978). Afferent cortical connections and architectonics of the superior temporal sulcus and surrounding cortex in the rhesus monkey. Brain research, 149(1), 1-24.";
                paper3 = "Dubner, R., & Zeki, S. M. (1971). Response properties and receptive fields of cells in an anatomically defined region of the superior temporal sulcus in the monkey. Brain research, 35(2), 528-532.";
                break;

            case "Bankssts Left":
                paper1 = "Zeki, S. M. (1974). Functional organization of a visual area in the posterior bank of the superior temporal sulcus of the rhesus monkey. The Journal of Physiology, 236(3), 549-573.";
                paper2 = "Seltzer, B., & Pandya, D. N. (1978). Afferent cortical connections and architectonics of the superior temporal sulcus and surrounding cortex in the rhesus monkey. Brain research, 149(1), 1-24.";
                paper3 = "Dubner, R., & Zeki, S. M. (1971). Response properties and receptive fields of cells in an anatomically defined region of the superior temporal sulcus in the monkey. Brain research, 35(2), 528-532.";
                break;

            case "Superiortemporal Right":
                paper1 = "Friederici, A. D., Rüschemeyer, S. A., Hahne, A., & Fiebach, C. J. (2003). The role of Left inferior frontal and superior temporal cortex in sentence comprehension: localizing syntactic and semantic processes. Cerebral cortex, 13(2), 170-177.";
                paper2 = "Iacoboni, M., Koski, L. M., Brass, M., Bekkering, H., Woods, R. P., Dubeau, M. C., ... & Rizzolatti, G. (2001). Reafferent copies of imitated actions in the Right superior temporal cortex. Proceedings of the national academy of sciences, 98(24), 13995-13999.";
                paper3 = "Hasselmo, M. E., Rolls, E. T., & Baylis, G. C. (1989). The role of expression and identity in the face-selective responses of neurons in the temporal visual cortex of the monkey. Behavioural brain research, 32(3), 203-218.";
                break;

            case "Superiortemporal Left":
                paper1 = "Friederici, A. D., Rüschemeyer, S. A., Hahne, A., & Fiebach, C. J. (2003). The role of Left inferior frontal and superior temporal cortex in sentence comprehension: localizing syntactic and semantic processes. Cerebral cortex, 13(2), 170-177.";
                paper2 = "Iacoboni, M., Koski, L. M., Brass, M., Bekkering, H., Woods, R. P., Dubeau, M. C., ... & Rizzolatti, G. (2001). Reafferent copies of imitated actions in the Right superior temporal cortex. Proceedings of the national academy of sciences, 98(24), 13995-13999.";
                paper3 = "Hasselmo, M. E., Rolls, E. T., & Baylis, G. C. (1989). The role of expression and identity in the face-selective responses of neurons in the temporal visual cortex of the monkey. Behavioural brain research, 32(3), 203-218.";
                break;

            case "Transversetemporal Right":
                paper1 = "Chi, J. G., Dooling, E. C., & Gilles, F. H. (1977). Left-right asymmetries of the temporal speech areas of the human fetus. Archives of Neurology, 34(6), 346-348.";
                paper2 = "Nolte, J., & Sundsten, J. (2002). The human brain: an introduction to its functional anatomy (Vol. 5, p. 650). St. Louis: Mosby.";
                paper3 = "Puce, A., Allison, T., Bentin, S., Gore, J. C., & McCarthy, G. (1998). Temporal cortex activation in humans viewing eye and mouth movements. The Journal of Neuroscience, 18(6), 2188-2199.";
                break;

            case "Transversetemporal Left":
                paper1 = "Chi, J. G., Dooling, E. C., & Gilles, F. H. (1977). Left-right asymmetries of the temporal speech areas of the human fetus. Archives of Neurology, 34(6), 346-348.";
                paper2 = "Nolte, J., & Sundsten, J. (2002). The human brain: an introduction to its functional anatomy (Vol. 5, p. 650). St. Louis: Mosby.";
                paper3 = "Puce, A., Allison, T., Bentin, S., Gore, J. C., & McCarthy, G. (1998). Temporal cortex activation in humans viewing eye and mouth movements. The Journal of Neuroscience, 18(6), 2188-2199.";
                break;

            case "Lingual Right":
                paper1 = "Mechelli, Andrea, et al. 'Differential effects of word length and visual contrast in the fusiform and lingual gyri during.' Proceedings of the Royal Society of London. Series B: Biological Sciences 267.1455 (2000): 1909-1913.";
                paper2 = "Carter, Cameron S., et al. 'Anterior cingulate cortex, error detection, and the online monitoring of performance.' Science 280.5364 (1998): 747-749.";
                paper3 = "MacDonald, Angus W., et al. 'Dissociating the role of the dorsolateral prefrontal and anterior cingulate cortex in cognitive control.' Science 288.5472 (2000): 1835-1838.";
                break;

            case "Lingual Left":
                paper1 = "Mechelli, Andrea, et al. 'Differential effects of word length and visual contrast in the fusiform and lingual gyri during.' Proceedings of the Royal Society of London. Series B: Biological Sciences 267.1455 (2000): 1909-1913.";
                paper2 = "Carter, Cameron S., et al. 'Anterior cingulate cortex, error detection, and the online monitoring of performance.' Science 280.5364 (1998): 747-749.";
                paper3 = "MacDonald, Angus W., et al. 'Dissociating the role of the dorsolateral prefrontal and anterior cingulate cortex in cognitive control.' Science 288.5472 (2000): 1835-1838.";
                break;

            case "Precuneus Right":
                paper1 = "Fogassi, Leonardo, Pier Francesco Ferrari, Benno Gesierich, Stefano Rozzi, Fabian Chersi, and Giacomo Rizzolatti. 'Parietal lobe: from action organization to intention understanding.' Science 308, no. 5722 (2005): 662-667.";
                paper2 = "Karnath, Hans-Otto, Susanne Ferber, and Marc Himmelbach. Spatial awareness is a function of the temporal not the posterior parietal lobe.' Nature 411, no. 6840 (2001): 950-953.";
                paper3 = "Wagner, Anthony D., Benjamin J. Shannon, Itamar Kahn, and Randy L. Buckner. 'Parietal lobe contributions to episodic memory retrieval.' Trends in cognitive sciences 9, no. 9 (2005): 445-453.";
                break;

            case "Precuneus Left":
                paper1 = "Fogassi, Leonardo, Pier Francesco Ferrari, Benno Gesierich, Stefano Rozzi, Fabian Chersi, and Giacomo Rizzolatti. 'Parietal lobe: from action organization to intention understanding.' Science 308, no. 5722 (2005): 662-667.";
                paper2 = "Karnath, Hans-Otto, Susanne Ferber, and Marc Himmelbach. Spatial awareness is a function of the temporal not the posterior parietal lobe.' Nature 411, no. 6840 (2001): 950-953.";
                paper3 = "Wagner, Anthony D., Benjamin J. Shannon, Itamar Kahn, and Randy L. Buckner. 'Parietal lobe contributions to episodic memory retrieval.' Trends in cognitive sciences 9, no. 9 (2005): 445-453.";
                break;

            case "Parsorbitalis Right":
                paper1 = "Levitin, D. J., & Menon, V. (2003). Musical structure is processed in “language” areas of the brain: a possible role for Brodmann Area 47 in temporal coherence. Neuroimage, 20(4), 2142-2152.";
                paper2 = "Rilling, J. K., Glasser, M. F., Preuss, T. M., Ma, X., Zhao, T., Hu, X., & Behrens, T. E. (2008). The evolution of the arcuate fasciculus revealed with comparative DTI. Nature neuroscience, 11(4), 426-428.";
                paper3 = "Hirshorn, E. A., & Thompson-Schill, S. L. (2006). Role of the Left inferior frontal gyrus in covert word retrieval: neural correlates of switching during verbal fluency. Neuropsychologia, 44(12), 2547-2557.";
                break;

            case "Parsorbitalis Left":
                paper1 = "Levitin, D. J., & Menon, V. (2003). Musical structure is processed in “language” areas of the brain: a possible role for Brodmann Area 47 in temporal coherence. Neuroimage, 20(4), 2142-2152.";
                paper2 = "Rilling, J. K., Glasser, M. F., Preuss, T. M., Ma, X., Zhao, T., Hu, X., & Behrens, T. E. (2008). The evolution of the arcuate fasciculus revealed with comparative DTI. Nature neuroscience, 11(4), 426-428.";
                paper3 = "Hirshorn, E. A., & Thompson-Schill, S. L. (2006). Role of the Left inferior frontal gyrus in covert word retrieval: neural correlates of switching during verbal fluency. Neuropsychologia, 44(12), 2547-2557.";
                break;

            case "Parstriangularis Right":
                paper1 = "Foundas, A. L., Eure, K. F., Luevano, L. F., & Weinberger, D. R. (1998). MRI asymmetries of Broca's area: the pars triangularis and pars opercularis. Brain and language, 64(3), 282-296.";
                paper2 = "Foundas, A. L., Leonard, C. M., & Heilman, K. M. (1995). Morphologic cerebral asymmetries and handedness: The pars triangularis and planum temporale. Archives of Neurology, 52(5), 501-508.";
                paper3 = "Naeser, M. A., Martin, P. I., Theoret, H., Kobayashi, M., Fregni, F., Nicholas, M., ... & Pascual-Leone, A. (2011). TMS suppression of right pars triangularis, but not pars opercularis, improves naming in aphasia. Brain and language, 119(3), 206-213.";
                break;

            case "Parstriangularis Left":
                paper1 = "Foundas, A. L., Eure, K. F., Luevano, L. F., & Weinberger, D. R. (1998). MRI asymmetries of Broca's area: the pars triangularis and pars opercularis. Brain and language, 64(3), 282-296.";
                paper2 = "Foundas, A. L., Leonard, C. M., & Heilman, K. M. (1995). Morphologic cerebral asymmetries and handedness: The pars triangularis and planum temporale. Archives of Neurology, 52(5), 501-508.";
                paper3 = "Naeser, M. A., Martin, P. I., Theoret, H., Kobayashi, M., Fregni, F., Nicholas, M., ... & Pascual-Leone, A. (2011). TMS suppression of right pars triangularis, but not pars opercularis, improves naming in aphasia. Brain and language, 119(3), 206-213.";
                break;

            case "Parsopercularis Right":
                paper1 = "Foundas, A. L., Eure, K. F., Luevano, L. F., & Weinberger, D. R. (1998). MRI asymmetries of Broca's area: the pars triangularis and pars opercularis. Brain and language, 64(3), 282-296.";
                paper2 = "Tomaiuolo, F., MacDonald, J. D., Caramanos, Z., Posner, G., Chiavaras, M., Evans, A. C., & Petrides, M. (1999). Morphology, morphometry and probability mapping of the pars opercularis of the inferior frontal gyrus: an in vivo MRI analysis. European Journal of Neuroscience, 11(9), 3033-3046.";
                paper3 = "Molnar-Szakacs, I., Iacoboni, M., Koski, L., & Mazziotta, J. C. (2005). Functional segregation within pars opercularis of the inferior frontal gyrus: evidence from fMRI studies of imitation and action observation. Cerebral Cortex, 15(7), 986-994.";
                break;

            case "Parsopercularis Left":
                paper1 = "Foundas, A. L., Eure, K. F., Luevano, L. F., & Weinberger, D. R. (1998). MRI asymmetries of Broca's area: the pars triangularis and pars opercularis. Brain and language, 64(3), 282-296.";
                paper2 = "Tomaiuolo, F., MacDonald, J. D., Caramanos, Z., Posner, G., Chiavaras, M., Evans, A. C., & Petrides, M. (1999). Morphology, morphometry and probability mapping of the pars opercularis of the inferior frontal gyrus: an in vivo MRI analysis. European Journal of Neuroscience, 11(9), 3033-3046.";
                paper3 = "Molnar-Szakacs, I., Iacoboni, M., Koski, L., & Mazziotta, J. C. (2005). Functional segregation within pars opercularis of the inferior frontal gyrus: evidence from fMRI studies of imitation and action observation. Cerebral Cortex, 15(7), 986-994.";
                break;

            case "Rostralmiddlefrontal Right":
                paper1 = "Burgess, P. W., Scott, S. K., & Frith, C. D. (2003). The role of the rostral frontal cortex (area 10) in prospective memory: a lateral versus medial dissociation. Neuropsychologia, 41(8), 906-918.";
                paper2 = "Amodio, D. M., & Frith, C. D. (2006). Meeting of minds: the medial frontal cortex and social cognition. Nature Reviews Neuroscience, 7(4), 268-277.";
                paper3 = "Öngür, D., & Price, J. L. (2000). The organization of networks within the orbital and medial prefrontal cortex of rats, monkeys and humans. Cerebral cortex, 10(3), 206-219.";
                break;

            case "Rostralmiddlefrontal Left":
                paper1 = "Burgess, P. W., Scott, S. K., & Frith, C. D. (2003). The role of the rostral frontal cortex (area 10) in prospective memory: a lateral versus medial dissociation. Neuropsychologia, 41(8), 906-918.";
                paper2 = "Amodio, D. M., & Frith, C. D. (2006). Meeting of minds: the medial frontal cortex and social cognition. Nature Reviews Neuroscience, 7(4), 268-277.";
                paper3 = "Öngür, D., & Price, J. L. (2000). The organization of networks within the orbital and medial prefrontal cortex of rats, monkeys and humans. Cerebral cortex, 10(3), 206-219.";
                break;

            case "Precentral Right":
                paper1 = "Graziano, M. S., Taylor, C. S., & Moore, T. (2002). Complex movements evoked by microstimulation of precentral cortex. Neuron, 34(5), 841-851.";
                paper2 = "Kwan, H. C., MacKay, W. A., Murphy, J. T., & Wong, Y. C. (1978). Spatial organization of precentral cortex in awake primates. II. Motor outputs. Journal of Neurophysiology, 41(5), 1120-1131.";
                paper3 = "Lefaucheur, J. P., Drouot, X., Keravel, Y., & Nguyen, J. P. (2001). Pain relief induced by repetitive transcranial magnetic stimulation of precentral cortex. Neuroreport, 12(13), 2963-2965.";
                break;

            case "Precentral Left":
                paper1 = "Graziano, M. S., Taylor, C. S., & Moore, T. (2002). Complex movements evoked by microstimulation of precentral cortex. Neuron, 34(5), 841-851.";
                paper2 = "Kwan, H. C., MacKay, W. A., Murphy, J. T., & Wong, Y. C. (1978). Spatial organization of precentral cortex in awake primates. II. Motor outputs. Journal of Neurophysiology, 41(5), 1120-1131.";
                paper3 = "Lefaucheur, J. P., Drouot, X., Keravel, Y., & Nguyen, J. P. (2001). Pain relief induced by repetitive transcranial magnetic stimulation of precentral cortex. Neuroreport, 12(13), 2963-2965.";
                break;




            case "Paracentral Right":
                paper1 = "Northoff, G., Walter, M., Schulte, R. F., Beck, J., Dydak, U., Henning, A., ... & Boesiger, P. (2007). GABA concentrations in the human anterior cingulate cortex predict negative BOLD responses in fMRI. Nature neuroscience, 10(12), 1515-1517.";
                paper2 = "Inui, A., Asakawa, A., Kasuga, M., Kamikawa, S., Uemoto, M., & Watanabe, T. (2002). Paracentral cortical atrophy in patients with eating disorders. The American journal of medicine, 112(8), 681-683.";
                paper3 = "Albus, K. (1975). A quantitative study of the projection area of the central and the paracentral visual field in area 17 of the cat. Experimental Brain Research, 24(2), 159-179.";
                break;

            case "Paracentral Left":
                paper1 = "Northoff, G., Walter, M., Schulte, R. F., Beck, J., Dydak, U., Henning, A., ... & Boesiger, P. (2007). GABA concentrations in the human anterior cingulate cortex predict negative BOLD responses in fMRI. Nature neuroscience, 10(12), 1515-1517.";
                paper2 = "Inui, A., Asakawa, A., Kasuga, M., Kamikawa, S., Uemoto, M., & Watanabe, T. (2002). Paracentral cortical atrophy in patients with eating disorders. The American journal of medicine, 112(8), 681-683.";
                paper3 = "Albus, K. (1975). A quantitative study of the projection area of the central and the paracentral visual field in area 17 of the cat. Experimental Brain Research, 24(2), 159-179.";
                break;


        }

        // The citation text is appended unchanged after the query parameter.
        paper1_link = scholarUrl + paper1;
        paper2_link = scholarUrl + paper2;
        paper3_link = scholarUrl + paper3;
    }

    /// <summary>
    /// Builds nested JSON objects for the Brodmann areas from a CSV file, with one left and one
    /// right entry per row. The path is relative to the working directory, and ReadAllLines throws
    /// if the file is absent.
    /// </summary>
    void excelToJson()
    {
        JSONObject BA_L_bilat = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject L_bilat_array = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject L_bilat = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject L_unilat = new JSONObject(JSONObject.Type.OBJECT);


        JSONObject BA_R_bilat = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject R_bilat_array = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject R_bilat = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject R_unilat = new JSONObject(JSONObject.Type.OBJECT);

        JSONObject vasc = new JSONObject(JSONObject.Type.OBJECT);

        int n_columns = 82;
        string L_key = String.Empty;
        string R_key = String.Empty;

        const string path = "./Data/timeStamp/BA_function_VASC.csv";
        string[] files = System.IO.File.ReadAllLines(path);

        // reading file and building a string
        string all = string.Empty;    //file with BA functions and vasculars supplies

        // The lines are joined with "\n". Since the split below is on commas only, newlines
        // survive inside cells, which is why column 0 strips them and encodeJSON splits each cell
        // into lines.
        for (int n_file = 0; n_file < files.Length; n_file++)
        {
            all = all + files[n_file] + "\n";
        }

        // double quotes seem to break JSON, so strip them
        all = all.Replace("\"", String.Empty);
        // Every comma separates cells here, which is why encodeJSON turns the "%&%" marker back
        // into commas.
        string[] cells = all.Split(',');
        int counter_col = 0;

        for (int i =0; i<cells.Length; i++)
        {
            Debug.Log(("c " + counter_col + ": " + cells[i]));   //checking the correct lecture of CVS
            // For example, a column-0 cell "4" gives the keys "Brodmann Area 4 left" and "Brodmann
            // Area 4 right".
            if (counter_col == 0)  //col 0 = BA x
            {
                L_key = "Brodmann Area " + cells[i].Replace("\n", String.Empty) + " left";  //BA x_hemisphere - Left
                R_key = "Brodmann Area " + cells[i].Replace("\n", String.Empty) + " right"; //BA x_hemisphere - Right

                // For each row, each hemisphere gets a key mapped to an object with three fields:
                // "Bilateral function", "Unilateral function" and "Vascular supply". Each field is
                // created as 0 and then receives its own object through Add, and the later columns
                // fill those objects.
                BA_L_bilat = new JSONObject(JSONObject.Type.OBJECT); //initialization of a new item for json file
                BA_L_bilat.AddField(L_key, 0f);                  //added item "x_hemisphere - Left"
                BA_R_bilat = new JSONObject(JSONObject.Type.OBJECT); //initialization of a new item for json file
                BA_R_bilat.AddField(R_key, 0f);                  //added item "x_hemisphere - Right"


                vasc = new JSONObject(JSONObject.Type.OBJECT);

                //// LEFT....................

                L_bilat_array = new JSONObject(JSONObject.Type.OBJECT);
                BA_L_bilat[L_key].Add(L_bilat_array);                   //inside of 'BA_L_bilat' is an object for L_hemisphere 
                L_bilat_array.AddField("Bilateral function", 0f);
                L_bilat_array.AddField("Unilateral function", 0f);
                L_bilat_array.AddField("Vascular supply", 0f);

                L_bilat = new JSONObject(JSONObject.Type.OBJECT);
                L_unilat = new JSONObject(JSONObject.Type.OBJECT);
                L_bilat_array["Bilateral function"].Add(L_bilat);
                L_bilat_array["Unilateral function"].Add(L_unilat);
                // The same vasc object goes under both hemispheres, so column 81 fills both at
                // once.
                L_bilat_array["Vascular supply"].Add(vasc);


                //// RIGHT .....................
                R_bilat_array = new JSONObject(JSONObject.Type.OBJECT);
                BA_R_bilat[R_key].Add(R_bilat_array);               //inside of 'BA_R_bilat' is an object for R_hemisphere 
                R_bilat_array.AddField("Bilateral function", 0f);
                R_bilat_array.AddField("Unilateral function", 0f);
                R_bilat_array.AddField("Vascular supply", 0f);

                R_bilat = new JSONObject(JSONObject.Type.OBJECT);
                R_unilat = new JSONObject(JSONObject.Type.OBJECT);
                R_bilat_array["Bilateral function"].Add(R_bilat);
                R_bilat_array["Unilateral function"].Add(R_unilat);
                R_bilat_array["Vascular supply"].Add(vasc);
            }


            // Column 78 is encoded into both hemispheres' bilateral objects, while columns 79 and
            // 80 each go to one hemisphere.
            if (counter_col == 78)          //col 78 = Bilateral_function
            {
                encodeJSON (R_bilat, cells[i]);
                encodeJSON (L_bilat, cells[i]);
            }



            if (counter_col == 79)                     // col 79 = R unilateral function
            {
                encodeJSON(R_unilat, cells[i]);
            }



            if (counter_col == 80)         // col 80 = L unilateral function
            {
                encodeJSON(L_unilat, cells[i]);
            }


            if (counter_col == 81)         // col 81 = vascular supply
            {
                encodeJSON(vasc, cells[i]);
            }

            counter_col++;
            // counter_col cycles through 0 to 82, which is n_columns + 1 positions, and returns to
            // 0 after 82.
            counter_col = counter_col % (n_columns + 1); //to reset the counter at the end of each row
        } 
    }

    /// <summary>
    /// Turns one cell into nested entries under j_function_hemisphere. Each line is a heading (no
    /// prefix), a publication name ('-') or a publication title ('@'). A '-' line goes under the
    /// latest heading and an '@' line under the latest publication. For example, the cell
    /// "Motor\n-Study A\n@Title B" gives Motor → Study A → Title B → an empty object for the
    /// details.
    /// </summary>
    void encodeJSON (JSONObject j_function_hemisphere, string data)            //encoding data in NN  JSON
    {
        if (data != "X") //cells marked with "X" hold no data
        {
            string[] cell = data.Split('\n');

            JSONObject j_ArrayJSON = new JSONObject (JSONObject.Type.OBJECT);
            JSONObject j_ObjectJSON = new JSONObject (JSONObject.Type.OBJECT);
            JSONObject j_info_array = new JSONObject (JSONObject.Type.OBJECT);

            foreach (string c_sentence in cell)  //line by line
            {
                string clean_sentence = c_sentence.Replace("%&%", ","); //changing the comma wrongly written as "%&%" by a comma (",")
                // Empty lines and a lone "?" are skipped, and the indexing of clean_sentence[0]
                // below relies on this length check.
                if (clean_sentence.Length >= 1 && clean_sentence != "?")
                {
                    char c = clean_sentence [0];
                    if (c.ToString () != "-" && clean_sentence [0].ToString () != "@")
                    {
                        string tempInfo = clean_sentence;
                        tempInfo = cleanString (tempInfo);
                        j_function_hemisphere.AddField (tempInfo, 0f);
                        // A fresh holder is made per heading. A '-' line that appears before any
                        // heading attaches to the initial holder, which is not linked to anything.
                        j_ArrayJSON = new JSONObject (JSONObject.Type.OBJECT);          //the paper is not searched yet            
                        j_function_hemisphere [tempInfo].Add (j_ArrayJSON);                  //json array list of publications with unilateral functions and vasc supplies
                    }

                    c = clean_sentence [0];
                    if (c.ToString () == "-")  //-, name of the publication
                    {
                        string tempInfo = clean_sentence.Substring (1);            //we delete the '-' symbol
                        tempInfo = cleanString (tempInfo);
                        j_ArrayJSON.AddField (tempInfo, 0f);
                        j_ObjectJSON = new JSONObject (JSONObject.Type.OBJECT);

                        j_ArrayJSON [tempInfo].Add (j_ObjectJSON); //items of j_ObjectJSON are: authors, shortTitle, year, label...
                    }
                    if (clean_sentence [0].ToString () == "@")  //@, title of the publication
                    {
                        string TitlePublications = clean_sentence.Substring (1);            //we delete the '@' symbol
                        TitlePublications = cleanString (TitlePublications);
                        j_ObjectJSON.AddField (TitlePublications, 0f);
                        j_info_array = new JSONObject (JSONObject.Type.OBJECT);
                        j_ObjectJSON [TitlePublications].Add (j_info_array); //items of 'j_info_array' are: authors, shortTitle, year, label...
                    }
                }
            }
        }
    }


    string cleanString (string oldString)
    {
        //removes filler text and empty or malformed brackets
        string newString = oldString.Replace ("many articles", String.Empty);
        newString = newString.Replace ("Many articles", String.Empty);
        newString = newString.Replace ("more articles", String.Empty);
        newString = newString.Replace ("More articles", String.Empty);
        // The order matters: "Motor (many articles, )" loses the filler and becomes "Motor (, )",
        // then ", )" turns it into "Motor ()", and then "()" is removed, leaving "Motor ".
        newString = newString.Replace (", )", ")");
        newString = newString.Replace ("()", String.Empty);
        newString = newString.Replace ("( > )", String.Empty);
        newString = newString.Replace ("( ", "(");
        return newString;
    }




    //------------------------accesing JSON data --------------------------------
    private void unpackJSON(JSONObject obj)
    {
        // Flattens an object tree into BA_info depth-first: each object reached under a key other
        // than "nodes" or the empty key is recorded with its nesting depth. For {"A":{"B":{}}},
        // the root is skipped, and then (A, 1) and (B, 2) are added. Non-object values are not
        // recorded, array elements inherit the array's key, and j_key is cleared only when the
        // walk is back at depth 0.
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
                if (j_key != "nodes" && j_key != string.Empty)
                {
                    // Built with new directly, which the internal constructor allows inside this
                    // assembly.
                    var info = new Tuple<string, int>(j_key, j_level);
                    BA_info.Add(info);
                }
                j_level++;
                for (int i = 0; i < obj.list.Count; i++)
                {
                    j_key = obj.keys[i];
                    JSONObject j = obj.list[i];
                    unpackJSON(j);
                }
                // The depth goes back down after the children are visited, so siblings are
                // recorded at the same level.
                j_level--;

                if (j_level == 0)
                {
                    j_key = string.Empty;
                }
                break;
            case JSONObject.Type.ARRAY:
                foreach (JSONObject j in obj.list)
                {
                    unpackJSON(j);
                }
                break;
            case JSONObject.Type.STRING:
                break;
            case JSONObject.Type.NUMBER:
                break;
            case JSONObject.Type.BOOL:
                // Boolean values are only logged.
                Debug.Log(obj.b);
                break;
            case JSONObject.Type.NULL:
                break;
        }

    }

    /// <summary>
    /// Walks the parsed reply while remembering the latest key seen. A string under "*" becomes
    /// wikiContent and one under "title" becomes wikiTitle, with later matches overwriting earlier
    /// ones.
    /// </summary>
    private void accessData(JSONObject obj)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:

                for (int i = 0; i < obj.list.Count; i++)
                {
                    wikiKey = obj.keys[i];
                    JSONObject j = obj.list[i];
                    accessData(j);
                }
                break;
            case JSONObject.Type.ARRAY:

                foreach (JSONObject j in obj.list)
                {
                    accessData(j);
                }
                break;
            case JSONObject.Type.STRING:
                if (wikiKey == "*")
                {
                    wikiContent = obj.str;
                }
                if (wikiKey == "title")
                {
                    wikiTitle = obj.str;
                }
                break;
            case JSONObject.Type.NUMBER:
                break;
            case JSONObject.Type.BOOL:
                break;
            case JSONObject.Type.NULL:
                break;
        }
    }
    /// <summary>
    /// Reduces a wiki JSON reply to plain text. accessData pulls out the page text, regular
    /// expressions strip markup in several passes, escape remnants become punctuation, and runs of
    /// blank lines are shortened. wikiContent must have been set by accessData, or the first
    /// Replace throws.
    /// </summary>
    private string ParseData(string input)
    {
        //Parse new wikipedia output
        JSONObject wikiJSON = new JSONObject(input, -2, false, false);

        accessData(wikiJSON);
        
        // The JSON text still holds the two-character sequence backslash-n. Turning it into a
        // marker lets the lazy (.*?) groups span what were separate lines, because '.' does not
        // match a newline by default.
        string aux_wikiContent = wikiContent.Replace("\\n", "%^&");

        string myRegEx_All = @"(<ref>(.*?)</ref>)|(\<ref name(.*?)\<\/ref\>)|(\[\[File(.*?)\]\]\%\^\&)|(\{\{Infobox(.*?)\%\^\&\}\}\%\^\&)|(\{\{(.*?)\}\})|(\[http(.*?)\])|(\<gallery(.*?)<\/gallery\>)|==References==|==Additional images==|==External links==|==Gallery==|== References ==|== Additional images ==|== External links ==|== Gallery ==|==Images==|== Images ==";

        // The first pass removes references, file links, infoboxes, templates, bracketed http
        // links, galleries, and the reference, image, gallery and external-link headings.
        string result_wikiContent = Regex.Replace(aux_wikiContent, myRegEx_All, string.Empty);

        string new_result_wikiContent = result_wikiContent.Replace("%^&", "\n");

        string regEx_3 = @"(\[\[[^[|]*\|)|(\{\{hatnote(.*?)\}\})|(\{\{ref improve(.*?)\}\})|(\{\{expert-subject(.*?)\}\})|(\{\{technical(.*?)\}\})|(\{\{multiple issues(.*?)\}\})|(\{\{refimprove(.*?)\}\})|(\[\[)|(\]\])";

        // The second pass drops piped link targets and link brackets, so "[[Motor cortex|motor
        // area]]" becomes "motor area". It also removes a few notice templates.
        string result_wikiContent_3 = Regex.Replace(result_wikiContent, regEx_3, string.Empty);


        string regEx_4 = @"(<ref>(.*?)</ref>)|(\<ref name(.*?)\<\/ref\>)";
        string result_wikiContent_4 = Regex.Replace(result_wikiContent_3, regEx_4, string.Empty);


        // Removing backslashes leaves escapes such as u2018 behind, and the following replacements
        // map those to quotes and dashes.
        string aux_wikiContent_2 = result_wikiContent_4.Replace("\\", string.Empty);

        string aux_wikiContent_3 = aux_wikiContent_2.Replace("u2018", "'");

        string aux_wikiContent_4 = aux_wikiContent_3.Replace("u2019", "'");

        aux_wikiContent_4 = aux_wikiContent_4.Replace("u2013", "-");

        aux_wikiContent_4 = aux_wikiContent_4.Replace("u2014", "—");

        aux_wikiContent_4 = aux_wikiContent_4.Replace("u201c", "\"");

        aux_wikiContent_4 = aux_wikiContent_4.Replace("u201d", "\"");

        
        string aux_wikiContent_5 = aux_wikiContent_4.Replace("}}", string.Empty);

        // Each pass turns non-overlapping triples of markers into pairs, so a run of 5 becomes 4,
        // then 3, then 2. Each pass shortens a run by about a third, so twenty passes bring runs
        // of thousands of markers down to two.
        for (int i = 1; i <= 20; i++)
        {
            aux_wikiContent_5 = aux_wikiContent_5.Replace("%^&%^&%^&", "%^&%^&");
        }

        string result_wikiContent_5 = aux_wikiContent_5.Replace("%^&", "\n");

        return result_wikiContent_5;
    }

    /// <summary>
    /// Builds a solid-color texture: it fills width × height pixels with col, and Apply then
    /// uploads the pixels so the texture can be drawn.
    /// </summary>
    private Texture2D MakeTex(int width, int height, Color col)
    {
        Color[] pix = new Color[width * height];
        for (int i = 0; i < pix.Length; i++)
        {
            pix[i] = col;
        }
        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();
        return result;
    }

    /// <summary>
    /// Removes only the first query with this name. The log line and the DataBaseParser cleanSearch
    /// call run whether or not a query matched.
    /// </summary>
    public void removeThisQuery(string _name)
    {
        for (int i = 0; i < allQueries.Count; i++ )
        {
            if(allQueries[i].name == _name)
            {
                allQueries.RemoveAt(i);
                break;
            }
        }
        Debug.Log("removing " + _name);
        myBrodmannInformation.cleanSearch();
    }
    public void doTheSearch()
    {


        // Clearing first drops earlier highlights and queries before the new search starts.
        clean_button();

        // A query set in stringToEdit (CompositionEngine, speech) is taken now, before its caller
        // resets it; otherwise the one typed into the search field.
        StartCoroutine(DoTheSearchCoroutine(stringToEdit != _default ? stringToEdit : GameObject.Find("SearchInputField").GetComponent<InputField>().text));
        // Reset after the coroutine has been started with the text, so the next search reads the
        // input field again unless a caller sets a query.
        stringToEdit = _default;

    }

	private IEnumerator DoTheSearchCoroutine(string query)
	{
		// WaitForSeconds uses scaled time. The pause lets OnGUI handle clean_button's cleanOnce
		// request before the new query adds positions; with Time.timeScale at 0, the coroutine
		// does not continue.
		yield return new WaitForSeconds (0.2f);

        oneQuery = new SemanticQuery();
        // The new query's index is the list count before it is added.
        oneQuery.initialize(query, regionInfo, allQueries.Count);

        allQueries.Add(oneQuery);

        // For each matched region key, every node whose Brodmann label equals the key adds its
        // coordinates, its node index and the match value to the query. The cost is the number of
        // matches × the number of nodes.
        foreach (KeyValuePair<string, int> kvp in oneQuery.matchesDB)
        {
            string regionKey = kvp.Key;
            for (int i = 1; i <= ce.cc.CurrentGV.gm.Nodes.Count; i++)
            {
                string tempRegion = ce.cc.CurrentGV.gm.Nodes[i].regionBrodmannAreas;
                if (tempRegion == regionKey)
                {
                    oneQuery.addPositions(ce.cc.CurrentGV.gm.Nodes[i].currentCoordinates, i, kvp.Value);
                }
            }
        }

        searchClicked = true;
	}


    /// <summary>
    /// Builds the connection report for inName. First, each region in listOfRegions gets its node
    /// count and a factor of 100 / count. Then edges from nodes in inName are counted per target
    /// region, and each percentage is edge count × factor, capped at 100. Example: a target region
    /// with 4 nodes (factor 25) reached by 3 edges from inName reads 75%.
    /// </summary>
    public void porcentageCalculationAmongRegions(string inName = "Superiorfrontal Right")
    {
        float factor = 0;
        int numberOfNodesPerRegion = 0;
        string oldName = string.Empty;

        List<nodesPerRegion> nodesPerRegionList = new List<nodesPerRegion>();

        //Calculations of number of nodes per region -> factor -> number nodes / 100%
        if (listOfRegions != null)
        {
            foreach (string item in listOfRegions)
            {
                numberOfNodesPerRegion = 0;
                // Counts nodes by exact Talairach label; a region with no nodes gets a count of 0.
                for (int i = 1; i <= ce.cc.CurrentGV.gm.Nodes.Count; i++)
                {
                    string auxRegion =  ce.cc.CurrentGV.gm.Nodes[i].regionTalairach;

                    if (auxRegion == item)
                    {

                        numberOfNodesPerRegion++;
                        Debug.Log (" number of nodes " + numberOfNodesPerRegion);
                    }
                }

                // Only consecutive repeats are collapsed: [A, A, A, B] records A and B, but [A, B,
                // A] records A twice.
                if (oldName != item)
                {
                    // For example, 8 nodes give 12.5 per edge.
                    float subFactor = 100f / numberOfNodesPerRegion;
                    nodesPerRegionList.Add(new nodesPerRegion(item, numberOfNodesPerRegion, subFactor));
                    Debug.Log(item + " --> " + numberOfNodesPerRegion + " factor: " + subFactor);
                    oldName = item;
                }

            }
        }


        //Calculating the edges between the list of regions  - inName 

        int auxNodeTo = -1;
        int auxNodeFrom = 0;
        string auxName = string.Empty;


        string[] inNameSplited = inName.Split(' ');


        List<Data> dataList = new List<Data>();
        string auxName2 = string.Empty;
        int intValue = 1;
        int auxNodesPerRegion = 0;


        // The outer loop runs over the recorded regions, so the whole node table is scanned once
        // per region, and edges are grouped by target region in that order.
        for (int j = 0; j < nodesPerRegionList.Count; j++)
        {
            for (int i = 1; i <= ce.cc.CurrentGV.gm.Nodes.Count; i++)
            {
                string auxRegion =  ce.cc.CurrentGV.gm.Nodes[i].regionTalairach;

                // Only nodes of the source region inName contribute edges, and inName must match
                // the Talairach label exactly, as the default "Superiorfrontal Right" does.
                if (auxRegion == inName)
                {
                    List<GraphModel.Edge> auxEdgesList =  ce.cc.CurrentGV.gm.Nodes[i].EdgesTo;
                    for (int j2 = 0; j2 < auxEdgesList.Count; j2++)
                    {
                        // The target end of each outgoing edge decides which region the edge
                        // counts toward.
                        string auxRegion2 = ce.cc.CurrentGV.gm.Nodes[auxEdgesList[j2].NodeTo].regionTalairach;

                        if (nodesPerRegionList[j].getName() == auxRegion2)
                        {
                            // An edge is counted unless it is the last counted edge again (same
                            // target and source).
                            if (auxNodeTo != auxEdgesList[j2].NodeTo || auxNodeFrom != auxEdgesList[j2].NodeFrom)
                            {
                                    auxNodeFrom = auxEdgesList[j2].NodeFrom;
                                    auxNodeTo = auxEdgesList[j2].NodeTo;
                                    auxName = ce.cc.CurrentGV.gm.Nodes[auxNodeTo].regionTalairach;

                                    Debug.Log("-----------------------> " + ce.cc.CurrentGV.gm.Nodes[auxNodeTo].regionTalairach);

                                    // Records are matched by position, so the last record in
                                    // dataList is the one a repeated target updates.
                                    if (auxName2 != auxRegion2)
                                    {
                                        // The counter is reset to 1 for the new record, and the
                                        // next edge to the same region makes it 2.
                                        intValue = 1;
                                        dataList.Add(new Data(intValue, auxRegion2,  nodesPerRegionList[j].getFactor()));
                                        auxNodesPerRegion++;
                                        auxName2 = auxRegion2;
                                    }
                                    else
                                    {
                                        intValue++;
                                        dataList[auxNodesPerRegion-1].setInt(intValue);
                                    }

                            }
                        }
                    }
                }
            }
        }

        //Percentages

        string totalConnectionString = string.Empty;                    //string var showed in the GUI

        // Records are logged and formatted in the order their regions appear in listOfRegions.
        for (int i = 0; i < dataList.Count; i++)
        {
            Debug.Log("info: "+dataList[i].IntegerData+" "+dataList[i].StringData + " factor: "+dataList[i].getFactor());
            // One line per target, for example "region: A --> connected to: B = 75%".
            totalConnectionString = totalConnectionString+"region: " + inName + " --> connected to: " + dataList[i].StringData + " = " + dataList[i].getFactor() + "%\n";
           
        }

        // The report goes to the Canvas text found in Start, replacing any earlier text.
        if (textPorcentages != null)
            textPorcentages.GetComponent<Text>().text = totalConnectionString;


    }

    /// <summary>
    /// Highlights a region or a circuit. Nodes whose region index or Talairach label equals the
    /// name are marked, and for the four named networks every node of each listed region is marked
    /// as well. listOfRegions is cleared at the start and refilled by the network lookup.
    /// </summary>
    public void showCircuitInNetwork(string circuit)
    {
        Debug.Log("item clicked: " + circuit);
        listOfRegions.Clear();

        // Existing highlights are cleared first, so only this selection stays marked.
        for (int i = 1; i <= ce.cc.CurrentGV.gm.Nodes.Count; i++)
        {
            ce.cc.CurrentGV.gm.Nodes[i].isRegion = false; // Deselect isRegion nodes
        }


        for (int i = 1; i <= ce.cc.CurrentGV.gm.Nodes.Count; i++)
        {
            string tempRegion = ce.cc.CurrentGV.gm.Nodes[i].currentRegionIndex;
            string tempRegion2 = ce.cc.CurrentGV.gm.Nodes[i].regionBrodmannAreas;
            string tempRegion3 = ce.cc.CurrentGV.gm.Nodes[i].regionTalairach;

            if (tempRegion == circuit || tempRegion3 == circuit)
            {
                ce.cc.CurrentGV.gm.Nodes[i].isRegion = true; // Select isRegion nodes
            }
        }

        Vector3 centroidCoords = cn.gm.GetCentroidNodesCoordByRegion(circuit);

        float axisLength = 85f;  //85 mm control margin


        string[] ArrayDefinedCircuits = new string[4] { "Fronto-parietal network", "Fronto-striatal network", "Cortico-limbic network", "Default mode network" };

        
        List<string> listRegionsCircuit = new List<string>();

        // Only these four names read region lists from rAndC, and rAndC must already hold the
        // name, since its indexer throws KeyNotFoundException otherwise.
        foreach (string circuitSearch in ArrayDefinedCircuits)
        {
            if (circuit == circuitSearch)
            {
                listRegionsCircuit = rAndC[circuit];
                foreach (string s in listRegionsCircuit)
                {
                    
                    for (int i = 1; i <= ce.cc.CurrentGV.gm.Nodes.Count; i++)
                    {
                        string tempRegion = ce.cc.CurrentGV.gm.Nodes[i].regionTalairach;
                        if (tempRegion == s)
                        {
                            ce.cc.CurrentGV.gm.Nodes[i].isRegion = true; // Select isRegion nodes

                            // Added once per matching node, so a region with several nodes appears
                            // several times in a row.
                            listOfRegions.Add(s);  //adding the region to a list
                            Debug.Log(s);

                        }
                    }

                }  //foreach 's'

            }//if circuit
        }//foreach (string circuitSearch in ArrayDefinedCircuits)

        // The report describes the circuit's first region; a plain region lists none.
        porcentageCalculationAmongRegions(listOfRegions.Count > 0 ? listOfRegions[0] : circuit);


    }



    /// <summary>
    /// Returns true when any region in the list has exactly this name. The scan continues past the
    /// first match, and an empty list gives false.
    /// </summary>
    public bool containsRegion(List<region> _list, string _name)
    {
        bool ret = false;
        foreach (region _region in _list)
        {
            if (_region.Name == _name)
            {
                ret = true;
            }
        }

        return ret;

    }

    /// <summary>
    /// Note editor, run from OnGUI while makingAnnotation is set. Each call draws the text field,
    /// adds the currently grabbed node once, and handles done and cancel; done needs at least one
    /// node.
    /// </summary>
    public void createAnnotation()
    {
        noteMsn_pos = new Rect(tooltip_pos.x, tooltip_pos.y + 30, 300, 300);

        // The next id is one above the highest id among the Annotation objects in the scene: ids 2
        // and 5 give 6, and no annotations give 1. FindObjectsOfType sees only active objects, so
        // an inactive annotation's id is not counted.
        Annotation[] AnnotationList = FindObjectsOfType(typeof(Annotation)) as Annotation[];

        int max = 0;

        foreach (Annotation annotation in AnnotationList)
        {
            if (annotation.id > max)
            {
                max = annotation.id;
            }

        }
        int id = max + 1;

        noteBody = GUI.TextField(noteBody_pos, noteBody);

        // This sets the label font size on the shared active skin, so later labels drawn with that
        // skin use it too.
        GUI.skin.label.fontSize = 30;

        //Should we add nodes to the annotation?

        // nodeID is the grabbed node once Update has taken the grab.
        if (CompositionEngine.handStateSelection == CompositionEngine.HAND_STATES_SELECTION.GRAB && !noteNodes.Contains(nodeID) && GraphMLView.CurrentNodeSelected != -1 && nodeID == GraphMLView.CurrentNodeSelected)
        {
            // The check needs nodeID to equal the current selection, meaning Update has already
            // processed this grab. The Contains test stops the several OnGUI calls during one grab
            // from adding the node more than once.
            showNote = false;
            noteNodes.Add(nodeID);
            msn.write("node added", myStyleAddNote, youHaveToSelect_pos);

            // The node joins the noted-node list straight away; cancel rebuilds that list from the
            // existing annotations, which removes it again.
            nodosConNota.Add(nodeID);

        }

        if (GUI.Button(saveNote_pos, "done", myStyleButtons))
        {
            if (noteNodes.Count() == 0)
            {
                msn.write("You have to select at least one node", myStyleAddNote, youHaveToSelect_pos);
            }
            else
            {
                makingAnnotation = false;
                // On success the editor closes and the noted-node list is rebuilt from all
                // annotations in the scene.
                Annotation newNote = new Annotation(id, noteBody, noteNodes, "demo_user", "09032/2025", true);
                
                nodosConNota = getNodesWithNotes();

                noteBody = string.Empty;
                hideButtons= false;

            }
        }

        if (GUI.Button(cancelNote_pos, "cancel", myStyleButtons))
        {
            nodosConNota = getNodesWithNotes();
            makingAnnotation = false;
            hideButtons= false;

            noteBody = string.Empty;
        }
    }

    /// <summary>
    /// Removes the shown note from the database and then destroys it; the database call comes first
    /// because it is given the annotation.
    /// </summary>
    private void destroyAnnotation()
    {
        Debug.Log("current: " + currentAnnotation.body);
        specsDB.deleteAnnotation(currentAnnotation);

        DestroyImmediate(currentAnnotation);
    }

    /// <summary>
    /// Union of the node lists of all scene annotations: duplicates are dropped, and the order
    /// follows first appearance.
    /// </summary>
    private List<int> getNodesWithNotes()
    {
        List<int> newNodosConNota = new List<int>();
        Annotation[] AnnotationList = FindObjectsOfType(typeof(Annotation)) as Annotation[];

        foreach (Annotation annotation in AnnotationList)
        {
            newNodosConNota = newNodosConNota.Union(annotation.nodes).ToList();

        }
        return newNodosConNota;

    }


    void CallBacker()
    {
        Debug.Log("Called back");
    }

    /// <summary>
    /// Reads lines of the form "id,name,hemisphere,..." into brodmann_areas (id → "name
    /// hemisphere") and BA_nodes (name → ids). Column 0 is parsed as a float and truncated, so
    /// "12.0" gives 12. BA_nodes starts empty on each call, while brodmann_areas keeps its earlier
    /// entries.
    /// </summary>
    void getBrodmannAreas(string[] inFile)
    {
        Debug.Log("getBrodmannAreas():"+inFile);
        BA_nodes = new Dictionary<string, List<int>>();
        for (int i = 0; i < inFile.Length; i++)
        {
            string[] areaInformation = inFile[i].Split(',');
            
            float actualInt = float.Parse(areaInformation[0]);
            int auxInteger = (int)actualInt;
          
            List<int> auxList = new List<int>();

            // Rows with an empty name are skipped. A row with fewer than three fields throws at
            // the lookup below, which sits outside the try.
            if (areaInformation[1] != string.Empty)
            {

                // Spaces are removed from the hemisphere part only, so "4" and " Left" give "4
                // Left".
                string auxString = areaInformation[1] + " " + areaInformation[2].Replace(" ", string.Empty);


                //Filling a dictionary with ID -> Name Brodmann Area

                try
                {
                    // A duplicate id makes Add throw. The catch logs it, and the row is not added
                    // to BA_nodes either, because this Add comes first.
                    brodmann_areas.Add(auxInteger, auxString);
                    
                    if (!BA_nodes.ContainsKey(auxString))
                    {
                        auxList.Add(auxInteger);
                        BA_nodes.Add(auxString, auxList);
                    }
                    else
                    {
                        auxList = BA_nodes[auxString];
                        auxList.Add(auxInteger);
                        BA_nodes[auxString] = auxList;
                    }

                }
                catch
                {
                    Debug.Log("PROBLEMA CARGANDO BAs");

                }


            }   
        }
    }

    void updateBrodmannAreasNodesInDB()
    {
        // Each area is sent as "Brodmann area " + key, for example "Brodmann area 4 Left".
        foreach (KeyValuePair<string, List<int>> entry in BA_nodes)
        {
            specsDB.updateBrodmannAreaNodes("Brodmann area " + entry.Key, entry.Value); //Guarda nodos correspondientes a BA en sus TUPLAS
        }
    }


    void saveBrodmannAreasInDB()
    {
        //Save all brodmann areas

        foreach (KeyValuePair<string, List<int>> entry in BA_nodes)
        {
            string key = entry.Key;

            // Each insert receives its own copy of the node list.
            List<int> value = new List<int>(entry.Value);
            specsDB.insertBrodmannArea("Brodmann area " + key, value);
        }

    }
    /// <summary>
    /// Cuts text into chunks at the paragraph breaks found by AllIndexesOf. Text no longer than
    /// chunkSize comes back as one chunk; otherwise a chunk ends at the first break lying more than
    /// chunkSize past the current start.
    /// </summary>
    List<string> Split(string str, int chunkSize)
    {
        List<String> chunks = new List<string>();
        List<int> auxListIndex = new List<int>();
        auxListIndex = AllIndexesOf(str, "\n\n");
        int i = 0;

        if (str.Length > chunkSize)
        {
            foreach (int index in auxListIndex)
            {
                if (index > i + chunkSize)
                {
                    chunks.Add(str.Substring(i, index - i));
                    i = index;
                }
                else
                {
                    if (index == auxListIndex[auxListIndex.Count - 1])
                        chunks.Add(str.Substring(index));
                }

            }
        }
        else
            chunks.Add(str);

        return chunks;
    }

    /// <summary>
    /// Returns the start positions of non-overlapping matches, so searching "\n\n\n" for "\n\n"
    /// gives [0]. value must be non-empty, since the search position advances by its length.
    /// </summary>
    public static List<int> AllIndexesOf(string str, string value)
    {
        List<int> indexes = new List<int>();
        int index = 0;

        while (true)
        {

            index = str.IndexOf(value, index);

            if (index == -1)
            {
                return indexes;
            }

            indexes.Add(index);

            index += value.Length;
        }
    }

    /// <summary>
    /// Splits a query into terms to include and exclude. Whitespace runs collapse to one space, and
    /// the text is split on '+' and '-', with the signs kept as entries because the pattern has
    /// capture groups. A term right after '-' goes to the no-match list; others go to the match
    /// list. "memory + motor -vision" gives match ["memory ", " motor "] and no match ["vision"].
    /// Terms are not trimmed, a hyphenated word splits ("fronto-parietal" sends "parietal" to no
    /// match), and any listType other than "match" or "no match" returns null.
    /// </summary>
    public List<string> makeQueryLists(string query, string listType)
    {
        string tidyQuery;

        string extractForDataBase = "(\"(.*?)\")";
        string changeWhiteSpaces = "%$%";

        List<string> matchList = new List<string>();
        List<string> noMatchList = new List<string>();
        bool deletedBefore = false;

        var regex_WhiteSpacesAway = new Regex(@"\s\s+");
        tidyQuery = regex_WhiteSpacesAway.Replace(query, " ");

        MatchCollection matches = Regex.Matches(tidyQuery, extractForDataBase);

        string pattern = "(\\+)|(-)";

        string[] array = Regex.Split(tidyQuery, pattern);

        for (int i = 0; i < array.Count(); i++)
        {
            string vec = array[i];
            // The "%$%" marker stands for a space inside a term.
            vec = vec.Replace(changeWhiteSpaces, " ");

            if (vec == " " || vec == string.Empty || vec == "+")
            {
                continue;
            }
            if (vec == "-")
            {
                deletedBefore = true;
            }
            else
            {
                if (deletedBefore == false)
                {
                    matchList.Add(vec);
                }
                else
                {
                    noMatchList.Add(vec);
                }
                deletedBefore = false;

            }



        }

        if (listType == "match")
        {
            return matchList;
        }
        else if (listType == "no match")
        {
            return noMatchList;
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Builds one region entry per Brodmann record from the DataBaseParser, named "Brodmann area
    /// &lt;id + 1&gt;" (entry N-1 is area N), with its info text as the description used by searches. Each call appends
    /// again, so a repeat call duplicates the entries. Update calls it only while regionListDone is
    /// still false.
    /// </summary>
    void getRegionsAndCircuitsList()
    {
        for (int i = 0; i < myBrodmannInformation.myBrodmannAreas.Count; i++)
        {
            string auxRegion = "Brodmann area " + (myBrodmannInformation.myBrodmannAreas[i].id + 1);
            region newRegion = new region(auxRegion, myBrodmannInformation.myBrodmannAreas[i].info);            //the first term: "Brodmann area ", is the Name of the region, second term is the description

            regionInfo.Add(newRegion);
        }


        regionListDone = true;
        UnityEngine.Debug.Log("------------ No internet, Database loaded from CSV");
    }


    /// <summary>
    /// Reverses two storage markers: "%&amp;/" back to a comma, and "·$%" back to a newline.
    /// </summary>
    private string clean_DB_String(string original)
    {
        string modified = original;
        modified = modified.Replace("%&/", ",");
        modified = modified.Replace("·$%", "\n");
        return modified;
    }
    /// <summary>
    /// Circuit editor, run from OnGUI while makingCircuit is set. It edits the name, adds grabbed
    /// nodes and the chosen region, and on done saves the circuit to regionList, rAndC and the
    /// database.
    /// </summary>
    void createCircuit()
    {
        stringToEdit2 = GUI.TextField(newCircuitName_pos, stringToEdit2);
        List<string> region = new List<string>();

        // Input.mousePosition counts y from the bottom, so it is flipped into GUI coordinates
        // before the test. The placeholder is cleared while the pointer is over the field and
        // restored when the field is empty and the pointer is away.
        if (newCircuitName_pos.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
        {
            if (stringToEdit2 == _default2)
            {
                stringToEdit2 = string.Empty;
            }
        }
        else if (stringToEdit2 == string.Empty)
        {
            stringToEdit2 = _default2;
        }

        //Should we add nodes to the circuit?

        if (CompositionEngine.handStateSelection == CompositionEngine.HAND_STATES_SELECTION.GRAB && !regionsToAdd.Contains("n" + nodeID) && GraphMLView.CurrentNodeSelected != -1 && nodeID == GraphMLView.CurrentNodeSelected)
        {
            // Nodes are stored as "n" + id, for example "n42", alongside plain region names; the
            // Contains test stops repeated OnGUI calls during one grab from adding the node twice.
            regionsToAdd.Add("n" + nodeID);
            msn.write("node added", myStyleAddNote, youHaveToSelect_pos);
        }

        //Should we add regions to the circuit?

        if (reg != string.Empty && !regionsToAdd.Contains(reg))
        {
            // reg is not cleared here, so it stays set; the Contains check stops it from being
            // added again.
            regionsToAdd.Add(reg);
            msn.write("region added", myStyleAddNote, youHaveToSelect_pos);



        }
        //Which is the circuit's name?


        if (GUI.Button(saveCircuit_pos, "done", myStyleButtons))
        {
            if (regionsToAdd.Count() == 0)
            {
                noteMsn_pos2 = new Rect(onlineX + 930, onlineY + 100 + inputNoteHeight + 2 * buttonHeight + buttonHeight, 300, 300);
                msn.write("You have to include at least one region or node", myStyleAddNote, youHaveToSelect_pos);
            }
            else
            {

                string newCircuitName = stringToEdit2;

                // The name is checked only against regionList. A name that rAndC already holds,
                // such as one loaded from SpecsDB, makes rAndC.Add throw ArgumentException. The
                // placeholder text itself is accepted as a name.
                if (regionList.Contains(newCircuitName))
                {
                    msn.write("choose another name", myStyleAddNote, youHaveToSelect_pos);
                }
                else
                {
                    regionList.Add(newCircuitName);
                    // The regionsToAdd list object itself is stored here; newCircuit_button makes
                    // a new list for the next circuit.
                    rAndC.Add(newCircuitName, regionsToAdd);
                    specsDB.insertRegion(newCircuitName, regionsToAdd);
                    makingCircuit = false;
                    hideButtons= false;
                }
            }
        }

        if (GUI.Button(cancelCircuit_pos, "cancel", myStyleButtons))
        {
            hideButtons= false;
            makingCircuit = false;


        }

    }

    /// <summary>
    /// "motor" gives "Motor" and null gives the empty string. An empty string makes First throw,
    /// which the catch turns into a log line and the empty string. ToUpper uses the current
    /// culture.
    /// </summary>
    public static string FirstCharToUpper(string input)
    {
        try
        {
            if (input != null)
            {
                char first = input.First();

                return first.ToString().ToUpper() + input.Substring(1);
            }
            else
            {
                return string.Empty;
            }
        }
        catch
        {
            Debug.Log("Algo no puede pasar a mayusculas");
            return string.Empty;
        }
    }
        
    /// <summary>
    /// Returns true if some node in region1 has, in its EdgesFrom list, an edge whose NodeFrom node
    /// is in region2. The break leaves only the edge loop, so the node scan continues after a hit.
    /// </summary>
    public bool RegionsConnected(string region1, string region2)
    {
        bool connected = false;
        List<GraphModel.Edge> edges = new List<GraphModel.Edge>();
            
            for (int i = 1; i <= ce.cc.CurrentGV.gm.Nodes.Count; i++)
            {
                string tempRegion = ce.cc.CurrentGV.gm.Nodes[i].currentRegionIndex;

                if (region1 == tempRegion)
                {
                    edges = ce.cc.CurrentGV.gm.Nodes[i].EdgesFrom;

                    foreach (GraphModel.Edge edge in edges)
                    {
                        if (ce.cc.CurrentGV.gm.Nodes[edge.NodeFrom].currentRegionIndex == region2)
                        {
                            connected = true;
                            break;
                        }
                    }
                }
            }
            return connected;
        
    }



    

    /// <summary>
    /// Logs each node as "n&lt;i&gt; x, y, z", with numbers formatted in the current culture.
    /// </summary>
    void listNodesCoords()
    {
        for (int i = 1; i <= ce.cc.CurrentGV.gm.Nodes.Count; i++)
        {
            string[] ss = new string[3];

            ss[0] = ce.cc.CurrentGV.gm.Nodes[i].currentCoordinates.x.ToString();
            ss[1] = ce.cc.CurrentGV.gm.Nodes[i].currentCoordinates.y.ToString();
            ss[2] =ce.cc.CurrentGV.gm.Nodes[i].currentCoordinates.z.ToString();

            Debug.Log("n" + i + " " + string.Join ( ", ", ss));


        }
    }

    /// <summary>
    /// Asks the database to strip the trailing space from each stored "Brodmann area" name.
    /// </summary>
    void removeLastSpacesFromBANames()
    {
        foreach (KeyValuePair<string, List<int>> entry in BA_nodes)
        {
            string key = entry.Key;
 
            specsDB.removeBANameLastSpace("Brodmann area " + key);
        }
    }
}
