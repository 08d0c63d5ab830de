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
            default: throw new ArgumentException("unknown scene: " + name + " (scenes: main, calibration)");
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
        var legend = Add<Legend>(gui);
        legend.enabled = false;
        // Inspector values: the serialized list starts empty, and the search's map of regions shows.
        legend.listOfRegions = new System.Collections.Generic.List<string>();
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

    /// <summary>The eye-tracker calibration screen: a camera and the targets.</summary>
    static void Calibration()
    {
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        var points = new GameObject("CalibrationPoints").AddComponent<CalibrationPoints>();
        points.pointTex = new Texture2D { name = "point" };
    }
}
