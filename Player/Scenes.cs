// The scenes, built in code as the Unity editor's scene files would hold them: the objects that
// the scripts look up by name, their components, and the inspector values and links.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Build(string name)
    {
        Engine.Reset();
        switch (name)
        {
            case "main": MainScene(); break;
            case "calibration": Calibration(); break;
            case "intro": Intro(); break;
            case "heatmap": HeatMap(); break;
            case "path": UserPath(); break;
            case "signals": Signals(); break;
            case "sentient": MainScene(); SentientAgentLoop(); break;
            case "sonification": case "sonification2": MainScene(); Tour(name == "sonification2"); break;
            case "csa": MainScene(); CsaScene(); break;
            default: throw new ArgumentException("unknown scene: " + name + " (scenes: main, calibration, intro, heatmap, path, signals, sonification, sonification2, sentient, csa)");
        }
    }

    /// <summary>
    /// Adds a script as the scene holds it: the art its inspector links (textures, materials,
    /// fonts, skins, sounds) is not here, so each such field gets a blank placeholder.
    /// </summary>
    static T Add<T>(GameObject g) where T : Component
    {
        T c = g.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.GetValue(c) == null && (typeof(Texture).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(Material)
                || f.FieldType == typeof(Font) || f.FieldType == typeof(GUISkin) || f.FieldType == typeof(AudioClip)))
                f.SetValue(c, Resources.Load(f.Name, f.FieldType == typeof(Texture) ? typeof(Texture2D) : f.FieldType));
        return c;
    }

    static GameObject Child(string name, GameObject parent, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g;
    }

    /// <summary>
    /// The connectome scene: CompositionEngine on "CE" and the objects the scripts find by name.
    /// </summary>
    static void MainScene()
    {
        // The camera rig: the pivot Main/Navigation orbits the connectome at the origin, starting where
        // the desktop's reset puts it; XIM_TrackerCameraCenter is the desktop camera.
        var main = new GameObject("Main");
        var selector = main.AddComponent<XIM_CameraSelector>();
        var navigation = Child("Navigation", main);
        navigation.transform.position = new Vector3(0, 36, 160);
        var center = Child("XIM_TrackerCameraCenter", navigation, typeof(Camera));
        center.tag = "MainCamera";
        selector.desktop = center.GetComponent<Camera>();
        // The XIM room's screens, on in the XIM display mode.
        var ximCameras = Child("XIM_Cameras", center, typeof(Camera));
        ximCameras.tag = "MainCamera";
        ximCameras.SetActive(false);
        selector.xim = ximCameras;
        var navigate = Add<CameraNavigation>(center);
        navigate.resetPosition = navigation.transform.position;
        var floorCamera = Child("FloorCamera", main, typeof(Camera));
        floorCamera.SetActive(false);

        var connectome = new GameObject("ConnectomeRoot");
        Add<VisualizationProperties>(connectome);
        connectome.AddComponent<AudioSource>();
        Add<Connectome>(connectome);
        connectome.AddComponent<SimulationController>();

        var sensors = new GameObject("Sensors");
        foreach (Type t in new[] { typeof(KinectListener), typeof(EyeTrackerListener), typeof(MatlabListener), typeof(MatlabListenerUDP),
            typeof(SpeechListener), typeof(SendEventsAndStreams), typeof(LeapListener), typeof(UDPlistener), typeof(ActivityListener), typeof(WiiMoteListener),
            typeof(GloveListener), typeof(LeftGloveListener), typeof(TornenoListener), typeof(FfeListener), typeof(CSAReceiver), typeof(GazeListener), typeof(IQRBridge) })
            sensors.AddComponent(t);
        var effectors = new GameObject("Effectors");
        Add<SpeechEngine>(effectors);
        Add<IqrSender>(effectors);
        Add<Vibrotactile>(effectors);
        Add<HeatmapSender>(effectors);
        // The eye tracker's gaze pointer and the regions it visits; the brain is one placeholder region.
        var eyeTracking = new GameObject("ETCalibration");
        Add<Pointer>(eyeTracking);
        Add<RegionsOfInterest>(eyeTracking);
        var region = new GameObject("Region_Brain", typeof(BoxCollider), typeof(ReferenceRegion)) { layer = LayerMask.NameToLayer("Level_1_Region") };
        region.GetComponent<BoxCollider>().size = new Vector3(140, 170, 120);

        var interaction = new GameObject("Interaction");
        Add<Selection>(interaction);

        var gui = new GameObject("GUI");
        var legend = Add<Legend>(gui);
        legend.enabled = false;
        // Inspector values: the serialized lists start empty, and the search's map of regions shows.
        legend.listOfRegions = new System.Collections.Generic.List<string>();
        legend.nodosConNota = new System.Collections.Generic.List<int>();
        legend.networkVisible = true;
        Add<PointerNeuroscience>(gui).enabled = false;
        Add<FobiaGUI>(gui).enabled = false;
        Add<DisplayModeGUI>(gui).guiOn = true;
        Add<HelpGUI>(gui);

        var canvasDesktop = new GameObject("CanvasDesktop", typeof(RectTransform));
        Child("SearchInputField", canvasDesktop, typeof(RectTransform), typeof(InputField));
        navigate.zoomSlider = Child("ZoomSlider", canvasDesktop, typeof(RectTransform), typeof(Slider));
        // The Brodmann-area panel: its text and scroll bar.
        Child("Scrollbar Vertical", canvasDesktop, typeof(RectTransform), typeof(Scrollbar));
        Add<DataBaseParser>(Child("Content", canvasDesktop, typeof(RectTransform), typeof(Text_Extend)));
        Child("Brodmann", canvasDesktop, typeof(RectTransform));
        var areas = Child("BrainAreaDropdown", canvasDesktop, typeof(RectTransform), typeof(Dropdown)).GetComponent<Dropdown>();
        areas.AddOptions(Enumerable.Range(1, 47).Select(n => "Brodmann area " + n).ToList());
        Add<BrainAreaSelector>(areas.gameObject).dropDown = areas;
        // The connection report, the search's map of regions and its query markers.
        Child("Text", new GameObject("Canvas", typeof(RectTransform)), typeof(RectTransform), typeof(Text));
        new GameObject("Network");
        new GameObject("Query");
        // The 3D labels of the superior frontal regions, tagged by hemisphere, lit when listed.
        var labels = new GameObject("RegionLabels");
        Add<LabelsOfRegions>(labels).myColorOn = Color.yellow;
        foreach (string side in new[] { "left", "right" })
            Child("superiorfrontal", labels, typeof(TextMesh)).tag = side + "_hemisphere_labels";
        Add<DatasetAnalysis>(new GameObject("Datasets"));
        new GameObject("Point_light", typeof(Light));
        new GameObject("fMRI_Images");
        Child("simulationCtr", canvasDesktop, typeof(RectTransform), typeof(Text));
        Add<QuitScript>(Child("QuitButton", canvasDesktop, typeof(RectTransform), typeof(Button)));
        // The simulation panel (its list, Play, Stop, Hide, Activate) and the edge filter's slider.
        var simulationPanel = Child("SimulationPanel", canvasDesktop, typeof(RectTransform));
        Add<LoadSimulation>(simulationPanel).simList = Child("SimulationList", simulationPanel, typeof(RectTransform), typeof(Dropdown)).GetComponent<Dropdown>();
        Child("RealtimeSimHelpText", simulationPanel, typeof(RectTransform), typeof(Text));
        Add<EdgeFilter>(Child("EdgeFilter", canvasDesktop, typeof(RectTransform), typeof(Slider)));
        // The node tooltip: Tooltip follows the pointer and fills the texts of its panel.
        var tooltip = Child("Tooltip_GUI", Add<Tooltip>(Child("Tooltip", canvasDesktop, typeof(RectTransform))).gameObject, typeof(RectTransform));
        foreach (string t in new[] { "RegionTalairach_txt", "RegionBA_txt", "CurrentRegionID_txt", "NodeName_txt", "NodeNumber_txt", "NodeConnections_txt", "Hemisphere" })
            Child(t, tooltip, typeof(RectTransform), typeof(Text));
        // The NAV and SELECT buttons, the fMRI slider and the arousal axes.
        var navSelector = Add<NavSelectorBh>(new GameObject("NavSelector"));
        navSelector.navBt = Child("NAV", canvasDesktop, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
        navSelector.grabBt = Child("SELECT", canvasDesktop, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
        var fmri = Child("fmriSlider", canvasDesktop, typeof(RectTransform), typeof(Slider));
        Add<slider>(fmri).fmriSlider = fmri.GetComponent<Slider>();
        new GameObject("x axis arousal", typeof(LineRenderer));
        new GameObject("y axis arousal", typeof(LineRenderer));
        Add<positionAxes>(new GameObject("ArousalAxes"));
        // Objects that follow the camera rig, face it or keep its orientation, and spinning decorations.
        Add<followMainCamera>(new GameObject("RigFollower"));
        Add<LookAtCamera>(new GameObject("FacingLabel"));
        Add<LoolAtMainCam>(new GameObject("RigLabel"));
        Add<rotate>(new GameObject("Spinner"));
        Add<AutoRotation>(new GameObject("AutoSpinner")).amount = 10;
        Add<RandomAutoRotation>(new GameObject("Drifter"));
        // The brain's surface, which F8 hides and shows.
        Add<ShowHideGameObject>(new GameObject("Complete_Mesh", typeof(MeshFilter), typeof(MeshRenderer)));
        Add<ScreenCapture>(main);
        Add<SpecsDB>(new GameObject("SpecsDB"));
        var canvasXim = new GameObject("CanvasXIM", typeof(RectTransform));
        // The dome that heart rate tints and pulses; the particle graph of the signals.
        Add<ImplicitSignalMapping>(new GameObject("dome", typeof(MeshFilter), typeof(MeshRenderer)));
        Add<Grapher2>(new GameObject("Grapher2", typeof(ParticleSystem)));

        var csaSound = new GameObject("CsaSoundControl", typeof(AudioSource));
        Add<CsaAudioController>(csaSound);
        var sonification = new GameObject("Sonification", typeof(AudioSource));
        Add<Sonification>(sonification);
        foreach (string lobe in new[] { "frontal", "temporal", "parietal", "occipital", "cingulate" })
            foreach (string side in new[] { "left", "right" })
                Add<AudioSource>(new GameObject(lobe + "_" + side + "_area")).clip = (AudioClip)Resources.Load(lobe, typeof(AudioClip));
        Add<SpatialSonification>(sonification);
        // The activity sound: SonifyParam picks one of its clips by an activity value.
        var activitySound = new GameObject("ActivitySound", typeof(AudioSource), typeof(AudioLowPassFilter));
        Add<SonifyParam>(activitySound).aClips = new[] { "low", "medium", "high", "peak" }.Select(n => (AudioClip)Resources.Load(n, typeof(AudioClip))).ToArray();
        Add<SoundWave>(activitySound);

        // The WiiMote's on-screen keyboard: the first circle's eight keys, each opening a second circle of four.
        var keyboard = new GameObject("NaturalKeyboard");
        foreach (string circle in new[] { "First", "circle12p", "circle2p", "circle3p", "circle4p", "circle6p", "circle8p", "circle9p", "circle10p" })
        {
            var keys = Child(circle, keyboard);
            for (int i = 0; i < (circle == "First" ? 8 : 4); i++)
                Child("Sprite", Child("Key", keys), typeof(SpriteRenderer));
            keys.SetActive(circle == "First");
        }

        MenuPanels(canvasDesktop, center);

        var ce = new GameObject("CE");
        ce.SetActive(false);
        var engine = Add<CompositionEngine>(ce);
        engine.guiGO = gui;
        engine.connectomeGO = connectome;
        engine.canvasDesktop = canvasDesktop;
        engine.canvasXIM = canvasXim;
        engine.environmentGO = new GameObject("Environment_XIM");
        engine.environmentPximGO = new GameObject("Environment_PXIM");
        engine.environmentDesktopGO = new GameObject("Environment_Desktop");
        engine.cf = floorCamera;
        // Kinect pointing (mm, Kinect at the origin): a 2 m wide screen 1 m high in the Kinect's plane.
        engine.lx = -1000; engine.rx = 1000; engine.rz = 0; engine.top = 1000; engine.bottom = 0;
        // The curves map a normalised sensor reading (-1..1) onto a navigation speed; the engine
        // negates them on the negative side, so each is symmetric about 0.
        foreach (FieldInfo f in typeof(CompositionEngine).GetFields().Where(f => f.FieldType == typeof(AnimationCurve)))
            f.SetValue(engine, new AnimationCurve(new Keyframe(-1, 1), new Keyframe(0, 0), new Keyframe(1, 1)));
        ce.SetActive(true);
    }

    /// <summary>
    /// The signal monitor: a graph a signal with its listeners, the demo graphs, and SSI's peak
    /// display (two bars and two traces).
    /// </summary>
    static void Signals()
    {
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        // The blip prefab that the graphs clone, kept out of the scene under an inactive holder.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var blip = Child("Blip", prefabs, typeof(MeshFilter), typeof(MeshRenderer), typeof(TrailRenderer));
        var sensors = new GameObject("Sensors");
        foreach (Type t in new[] { typeof(GloveListener), typeof(SsiListener), typeof(pupilListener), typeof(bpmListener) })
            sensors.AddComponent(t);
        // Workload and arousal on the left, EDR and pupil on the right, each a band 1 high.
        string[] signals = { "cl", "arousal", "edr", "pupil" };
        for (int i = 0; i < 4; i++)
        {
            var graph = Add<GrapherSignals>(new GameObject("Graph_" + signals[i]));
            graph.Blip = blip;
            graph.inputSignal = signals[i];
            graph.offSetX = i < 2 ? -6 : 1;
            graph.DisplayXEnd = graph.offSetX + 5;
            graph.offSetY = 2 - 3 * (i % 2);
            graph.maxY_2 = 1;
        }
        var demo = Add<graphEvrinix2>(new GameObject("graphEvrinix2"));
        demo.Blip = blip;
        demo.inputSignal = "arousal";
        demo.arousalValue = 0.5f;
        new GameObject("signal", typeof(MeshRenderer), typeof(TrailRenderer));
        Add<Grapher_evrinix>(new GameObject("Grapher_evrinix")).arousalValue = 0.5f;

        var ssi = new GameObject("SSIEngine");
        ssi.AddComponent<UnityToSSI>();
        ssi.AddComponent<PeakDisplay>();
        foreach (string bar in new[] { "arousalBar", "cognitiveBar" })
            Add<BarController>(new GameObject(bar, typeof(MeshFilter), typeof(MeshRenderer)));
        foreach (string painter in new[] { "arousalPainter", "cognitivePainter" })
            Add<SignalPainter>(new GameObject(painter, typeof(TrailRenderer)));
    }

    /// <summary>
    /// The sentient agent's loop on the main scene: SentientAgent, DetectStates, AffectUser and the
    /// agent's sender on "SentientAgent"; UnityToSSI on "Sensors"; GuiInterface's panel on "SSIEngine"
    /// and the agent's listener on "saListener", as each finds the other; and a DutyCycle.
    /// </summary>
    static void SentientAgentLoop()
    {
        var agent = new GameObject("SentientAgent");
        Add<SentientAgent>(agent);
        Add<DetectStates>(agent);
        Add<AffectUser>(agent);
        Add<SentientAgentSender>(agent);
        GameObject.Find("Sensors").AddComponent<UnityToSSI>();
        Add<GuiInterface>(new GameObject("SSIEngine"));
        Add<SentientAgentListener>(new GameObject("saListener"));
        Add<DutyCycle>(new GameObject("DutyCycle"));
    }

    /// <summary>
    /// A sonification tour on the main scene (SonificationExp, or SonificationExp2 when second): the
    /// first 15 Freesurfer regions of the left hemisphere, then the same of the right (the tour's
    /// +15 variants), each a ReferenceRegion holding its first node, with the camera's target at
    /// that node's model coordinates.
    /// </summary>
    static void Tour(bool second)
    {
        const string dataSets = "./Assets/Connectome/Resources/DataSets/";
        var coords = XDocument.Load(dataSets + "ConnectomeFiles/Hagmann_998.graphml").Descendants().Where(e => e.Name.LocalName == "node")
            .ToDictionary(e => (string)e.Attribute("id"), e => e.Elements().First().Value.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray());
        var groups = XDocument.Load(dataSets + "Atlases/Freesurfer.xml").Descendants("nodegroup").ToList();
        var regions = new GameObject("Landmarks");
        var landmarks = groups.Take(15).Concat(groups.Skip(groups.Count / 2).Take(15)).Select(group =>
        {
            string node = (string)group.Element("node").Attribute("id");
            float[] c = coords[node];
            var g = Child((string)group.Attribute("regionid"), regions);
            Add<ReferenceRegion>(g).nodeToRegion[0] = int.Parse(node.Substring(1));
            return new { g, target = new Vector3(c[0], c[2], c[1]) };
        }).ToArray();
        var tour = new GameObject("SonificationTour");
        if (second)
            Add<SonificationExp2>(tour).Landmarks = landmarks.Select(l => new SonificationExp2.landmark { referenceRegion = l.g, tag = l.g.name, target = l.target, position = l.target + new Vector3(0, -4, 240) }).ToArray();
        else
            Add<SonificationExp>(tour).Landmarks = landmarks.Select(l => new SonificationExp.landmark { referenceRegion = l.g, tag = l.g.name, target = l.target, position = l.target }).ToArray();
    }

    /// <summary>
    /// The CSA experiment on the main scene: "CsaExperiment" with its actions, path interaction, action
    /// listener and log, the regions it counts, and the black end screen. The path task runs on the
    /// first 36 nodes (1 the start, 36 the goal), each with its neighbours among them from the
    /// connectome's edges; the path holds the start node.
    /// </summary>
    static void CsaScene()
    {
        new GameObject("BlackCamera", typeof(Camera)).GetComponent<Camera>().enabled = false;
        var csa = new GameObject("CsaExperiment", typeof(AudioSource));
        Add<RegionsOfInterest>(csa);
        var exp = Add<CsaExperiment>(csa);
        exp.total_nodes = exp.n_end = 36;
        exp.n_begin = 1;
        exp.CsaPath.Add(1);
        var edges = XDocument.Load("./Assets/Connectome/Resources/DataSets/ConnectomeFiles/Hagmann_998.graphml").Descendants().Where(e => e.Name.LocalName == "edge")
            .Select(e => new[] { int.Parse(((string)e.Attribute("source")).Substring(1)), int.Parse(((string)e.Attribute("target")).Substring(1)) }).Where(e => e.Max() <= 36).ToList();
        for (int i = 1; i <= 36; i++)
            exp.CsaNodes[i] = edges.Where(e => e.Contains(i)).Select(e => e[0] + e[1] - i).ToArray();
        Add<CsaActions>(csa);
        Add<InteractionCsaExp>(csa);
        Add<CsaActionsListener>(csa);
        Add<CsaLogs>(csa);
        var sound = GameObject.Find("CsaSoundControl").GetComponent<CsaAudioController>();
        sound.left = Vector3.left;
        sound.right = Vector3.right;
        // The connectome's view turns into the experiment's once its edges have shown.
        exp.StartCoroutine(CsaView());
    }

    static System.Collections.IEnumerator CsaView()
    {
        while (Time.time < 0.5f) yield return null;
        // The legend's search and grab work on the connectome's own view, so the legend is off.
        GameObject.Find("GUI").GetComponent<Legend>().enabled = false;
        GameObject.Find("ConnectomeRoot").GetComponent<GraphMLView>().SetGeometryProvider("CsaExpGeometryProvider");
    }

    /// <summary>
    /// The menu (MenuVisibility) and what it shows: the cortical surface (BrainRegionSelector's
    /// hemispheres), the subcortical structure, the MRI, semantomics, the splash screen, the
    /// simulation panel, and the epilepsy panel with Electrodes' time slider; the vasculature; the
    /// anatomical planes, their cameras and background; the atlas choice; the minibrain; LinesGL on
    /// the main camera; the event logos and the instruction areas; the XIM room's floor. Objects
    /// another panel already built are reused.
    /// </summary>
    static void MenuPanels(GameObject canvasDesktop, GameObject camera)
    {
        GameObject Panel(string name) => GameObject.Find(name) ?? Child(name, canvasDesktop, typeof(RectTransform));
        var cortical = new GameObject("Complete_WhiteMatter");
        foreach (string side in new[] { "right", "left" })
            Child(side[0] + "h.pial.DK.rostralmiddlefrontal", Child("All_" + side, cortical), typeof(MeshFilter), typeof(MeshRenderer)).tag = side + "_hemisphere";
        Add<BrainRegionSelector>(cortical);
        var menu = Add<MenuVisibility>(Child("Menu", canvasDesktop, typeof(RectTransform)));
        menu.cortical = cortical;
        menu.subCortical = new GameObject("SubCortical", typeof(MeshFilter), typeof(MeshRenderer));
        menu.mri = GameObject.Find("fMRI_Images") ?? new GameObject("fMRI_Images");
        menu.semantomics = Panel("Semantomics");
        menu.splashScreen = Panel("SplashScreen");
        menu.simulation = GameObject.Find("SimulationPanel");
        if (menu.simulation == null)
        {
            menu.simulation = Panel("SimulationPanel");
            Add<LoadSimulation>(menu.simulation).simList = Child("SimulationList", menu.simulation, typeof(RectTransform), typeof(Dropdown)).GetComponent<Dropdown>();
            Child("RealtimeSimHelpText", menu.simulation, typeof(RectTransform), typeof(Text));
        }
        // The menu's toggles call it; the simulations' starts on, as its panel does.
        var showSimulations = Child("ShowSimulations", menu.gameObject, typeof(RectTransform), typeof(Toggle)).GetComponent<Toggle>();
        showSimulations.isOn = true;
        showSimulations.onValueChanged.AddListener(menu.ToggleSimulation);
        Child("ShowRecordings", menu.gameObject, typeof(RectTransform), typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(menu.ToggleEpilepsy);

        // The epilepsy panel: the time slider with its event labels, the time counter and length.
        menu.epilepsy = Panel("EpilepsyPanel");
        var electrodes = Add<Electrodes>(new GameObject("Electrodes"));
        electrodes.slider = Child("Time Slider", menu.epilepsy, typeof(RectTransform), typeof(Slider));
        electrodes.slider.GetComponent<Slider>().onValueChanged.AddListener(electrodes.SetTimePoint);
        electrodes.labelTimeCounter = Child("TimeCounter", menu.epilepsy, typeof(RectTransform), typeof(Text));
        electrodes.labelMaxTime = Child("MaxTime", menu.epilepsy, typeof(RectTransform), typeof(Text));
        electrodes.labelPrefabIn = new GameObject("Label_Event_In", typeof(RectTransform), typeof(Text));
        electrodes.labelPrefabOut = new GameObject("Label_Event_Out", typeof(RectTransform), typeof(Text));
        electrodes.labelPrefabIn.SetActive(false);
        electrodes.labelPrefabOut.SetActive(false);
        menu.epilepsy.SetActive(false);
        Add<BrainVasculature>(new GameObject("Vasculature"));

        // The anatomical planes: three cameras in the panel, their planes, the panel's background.
        Add<AnatCamBehav>(new GameObject("AnatomicalPlanes"));
        foreach (string plane in new[] { "Coronal", "Sagital", "Transversal" })
        {
            Child("Camera" + plane, null, typeof(Camera));
            Add<AnatPlanesBehav>(new GameObject("Plane" + plane, typeof(MeshFilter), typeof(MeshRenderer)));
        }
        Add<AnatPlansBg>(Child("AnatPlanesBackground", canvasDesktop, typeof(RectTransform)));
        var atlases = Child("AtlasDropdown", canvasDesktop, typeof(RectTransform), typeof(Dropdown));
        atlases.GetComponent<Dropdown>().onValueChanged.AddListener(Add<GUI_Handler>(atlases).SetTalairachAtlas);
        Add<MinibrainAlpha>(Child("Minibrain", GameObject.Find("Main/Navigation"), typeof(MeshFilter), typeof(MeshRenderer)));
        Add<LinesGL>(camera);

        // Left and top are screen fractions' divisors, as set in the inspector.
        var logos = Add<EventLogos>(new GameObject("CameraManager"));
        logos.leftSpecs = 40;
        logos.leftCeeds = 1.15f;
        Add<InstructionAreas>(new GameObject("InstructionAreas"));
        XimFloor();
    }

    /// <summary>
    /// The XIM room's floor: 72 tiles of a metre, 8 a row, numbered along each row and back along
    /// the next, each a trigger; FloorInteraction, which updates after them; and two users off the
    /// floor, each a collider with a Rigidbody and Interest's collision log, moved with `move`.
    /// </summary>
    static void XimFloor()
    {
        var floor = new GameObject("XIM_Floor");
        for (int id = 0; id < 72; id++)
        {
            var tile = Child("Tile_" + id, floor, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
            tile.GetComponent<BoxCollider>().isTrigger = true;
            tile.transform.localPosition = new Vector3(id / 8 % 2 == 0 ? id % 8 : 7 - id % 8, 0, id / 8);
            tile.transform.localScale = new Vector3(1, 0.1f, 1);
            Add<TileProperties>(tile).XIM_tile_ID = id;
        }
        Add<FloorInteraction>(new GameObject("FloorInteraction"));
        foreach (string user in new[] { "User1", "User2" })
        {
            var body = new GameObject(user, typeof(SphereCollider), typeof(Rigidbody), typeof(Interest));
            body.GetComponent<Rigidbody>().useGravity = false;
            body.transform.position = new Vector3(user == "User1" ? -3 : 10, 0, 0);
            body.transform.localScale = Vector3.one * 0.5f;
        }
    }

    /// <summary>The eye-tracker calibration screen: a camera and the targets.</summary>
    static void Calibration()
    {
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        var points = new GameObject("CalibrationPoints").AddComponent<CalibrationPoints>();
        points.pointTex = new Texture2D { name = "point" };
    }

    /// <summary>The intro: the 589-node graph with flickering nodes (IntroAnim) and its splash.</summary>
    static void Intro()
    {
        var intro = new GameObject("Intro");
        Add<VisualizationProperties>(intro);
        Add<IntroAnim>(intro);
        Add<IntroGui>(intro);
    }

    /// <summary>
    /// The gaze heat map: the connectome (ConnectomeHeatMap), the listener of the eye tracker's
    /// fixations, and the sixteen parcels of "BrainLR" that MapGazing colours by them.
    /// </summary>
    static void HeatMap()
    {
        new GameObject("Sensors").AddComponent<GazeListener>();
        var connectome = new GameObject("ConnectomeRoot");
        Add<VisualizationProperties>(connectome);
        Add<ConnectomeHeatMap>(connectome);
        var brain = new GameObject("BrainLR");
        foreach (string area in new[] { "cereb", "corpus", "pitua", "stem" }.SelectMany(a => new[] { a + "_L", a + "_R" })
            .Concat(new[] { "frontal", "occipital", "parietal", "temporal" }.SelectMany(a => new[] { a + "_left", a + "_right" })))
            Child(area, brain, typeof(MeshFilter), typeof(MeshRenderer));
        Add<MapGazing>(brain).HeatMap = VisualizationProperties.sHeatMap;
    }

    /// <summary>The user's path: TaskPath draws the positions sent to its PushNode.</summary>
    static void UserPath()
    {
        var path = new GameObject("Path");
        Add<VisualizationProperties>(path);
        Add<TaskPath>(path);
    }
}
