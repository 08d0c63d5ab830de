// The scenes, built in code as the Unity editor's scene files would hold them: the objects that
// the scripts look up by name, their components, and the inspector values and links.
using System;
using System.Linq;
using System.Reflection;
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
            default: throw new ArgumentException("unknown scene: " + name + " (scenes: main, calibration, intro, heatmap, path)");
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
        // The camera rig: Main/Navigation/XIM_TrackerCameraCenter orbits the connectome at the origin.
        var main = new GameObject("Main");
        var selector = main.AddComponent<XIM_CameraSelector>();
        var navigation = Child("Navigation", main);
        var center = Child("XIM_TrackerCameraCenter", navigation);
        var camera = Child("Main Camera", center, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 0, -250);
        selector.desktop = camera.GetComponent<Camera>();
        // The XIM room's screens, on in the XIM display mode.
        var ximCameras = Child("XIM_Cameras", center, typeof(Camera));
        ximCameras.tag = "MainCamera";
        ximCameras.transform.localPosition = new Vector3(0, 0, -250);
        ximCameras.SetActive(false);
        selector.xim = ximCameras;
        var navigate = Add<CameraNavigation>(center);
        var floorCamera = Child("FloorCamera", main, typeof(Camera));
        floorCamera.SetActive(false);

        var connectome = new GameObject("ConnectomeRoot");
        Add<VisualizationProperties>(connectome);
        connectome.AddComponent<AudioSource>();
        Add<Connectome>(connectome);
        connectome.AddComponent<SimulationController>();

        var sensors = new GameObject("Sensors");
        foreach (Type t in new[] { typeof(KinectListener), typeof(EyeTrackerListener), typeof(MatlabListener), typeof(MatlabListenerUDP),
            typeof(SpeechListener), typeof(SendEventsAndStreams), typeof(LeapListener), typeof(UDPlistener), typeof(ActivityListener), typeof(WiiMoteListener) })
            sensors.AddComponent(t);
        var effectors = new GameObject("Effectors");
        Add<SpeechEngine>(effectors);
        Add<IqrSender>(effectors);
        Add<Vibrotactile>(effectors);

        var interaction = new GameObject("Interaction");
        Add<Selection>(interaction);

        var gui = new GameObject("GUI");
        Add<Legend>(gui).enabled = false;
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
        Add<DatasetAnalysis>(new GameObject("Datasets"));
        new GameObject("Point_light", typeof(Light));
        Child("simulationCtr", canvasDesktop, typeof(RectTransform), typeof(Text));
        Add<QuitScript>(Child("QuitButton", canvasDesktop, typeof(RectTransform), typeof(Button)));
        // The brain's surface, which F8 hides and shows.
        Add<ShowHideGameObject>(new GameObject("Complete_Mesh", typeof(MeshFilter), typeof(MeshRenderer)));
        Add<ScreenCapture>(main);
        Add<SpecsDB>(new GameObject("SpecsDB"));
        var canvasXim = new GameObject("CanvasXIM", typeof(RectTransform));

        var csaSound = new GameObject("CsaSoundControl", typeof(AudioSource));
        Add<CsaAudioController>(csaSound);
        var sonification = new GameObject("Sonification", typeof(AudioSource));
        Add<Sonification>(sonification);
        foreach (string lobe in new[] { "frontal", "temporal", "parietal", "occipital", "cingulate" })
            foreach (string side in new[] { "left", "right" })
                Add<AudioSource>(new GameObject(lobe + "_" + side + "_area")).clip = (AudioClip)Resources.Load(lobe, typeof(AudioClip));

        MenuPanels(canvasDesktop, camera);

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
        // The curves map a normalised sensor reading onto a navigation speed.
        foreach (FieldInfo f in typeof(CompositionEngine).GetFields().Where(f => f.FieldType == typeof(AnimationCurve)))
            f.SetValue(engine, AnimationCurve.Linear(0, 0, 1, 1));
        ce.SetActive(true);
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
