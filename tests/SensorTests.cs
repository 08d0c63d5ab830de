using System;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The YARP sensors of the main scene, fed as their programs would feed them.</summary>
public class SensorTests : IDisposable
{
    public SensorTests()
    {
        Environment.SetEnvironmentVariable("YARP_STANDIN_DIR", Path.Combine(Path.GetTempPath(), "yarp-" + Guid.NewGuid().ToString("N")));
    }

    public void Dispose() => Engine.Quit(); // closes the ports, as quitting the player does

    static T Component<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static HCI_Hub.CONTROLLERS Controllers => HCI_Hub.Instance.controllers;

    static void Write(string source, string bottle)
    {
        var port = new Port();
        port.open(source);
        port.write(new Bottle(bottle));
        port.close();
    }

    /// <summary>The main scene as the player starts it; its sensors' threads stay open until Engine.Quit.</summary>
    static StringBuilder Start()
    {
        ProjectFolder.Enter();
        CompositionEngine.currentScene = CompositionEngine.SCENE_STATES.START;
        var log = new StringBuilder();
        Engine.Log = line => { lock (log) log.AppendLine(line); };
        Engine.FixedDeltaTime = 1f / 60;
        Scenes.Build("main");
        Run(0.1);
        return log;
    }

    /// <summary>Runs 60 frames a second of game time, each after a pause in which the listeners' threads deliver.</summary>
    static void Run(double seconds)
    {
        for (int i = 0; i < seconds * 60; i++) { Thread.Sleep(15); Engine.Frame(); }
    }

    /// <summary>The next bottle that arrives at the port, running frames while it waits.</summary>
    static string Next(BufferedPortBottle port)
    {
        Bottle b = null;
        for (int i = 0; i < 100 && (b = port.read(false)) == null; i++) Run(0.05);
        return b?.toString();
    }

    static BufferedPortBottle Reader(string name)
    {
        var port = new BufferedPortBottle();
        port.open(name);
        return port;
    }

    const string WarningBar = "DrawTexture (0,1044,1920,36) []";

    [Fact]
    public void KinectSkeletonNavigatesAndPointsGesturesGrabAndTheBarShowsWhenTheStreamStops()
    {
        Start();
        HCI_Hub.Instance.SetKinect();
        Run(0.1);
        Assert.Contains(WarningBar, Engine.GuiDraws);
        // Hip 100 mm right at 2.3 m; the right forearm points at the screen's middle.
        var joints = new double[60];
        joints[0] = 100; joints[2] = 2300; joints[28] = 600; joints[29] = 2000; joints[31] = 550; joints[32] = 1800;
        Write("/ssi/kinect/skeleton/out", string.Join(" ", joints));
        Run(0.2);
        Assert.DoesNotContain(WarningBar, Engine.GuiDraws);
        Assert.Equal(0.104f, Controllers.x_axis, 3);
        Assert.InRange(Controllers.pointer_select.x, 1, 960);
        // The Kinect's tilt (acc, degrees about x) turns the arm before it meets the screen: at 90 the
        // elbow (600, 2000) and wrist (550, 1800) become (-2000, 600) and (-1800, 550), meeting it 400 mm up.
        var ce = Component<CompositionEngine>("CE");
        Vector2 pointer = Vector2.zero;
        bool pointing = false;
        ce.acc = 90;
        ce.Map_R_Pointer(ref pointer, ref pointing);
        ce.acc = 0;
        Assert.Equal(1080 * 0.4f, pointer.y, 0);

        Write("/ssi/glove/right_grab/out", "R_Grabbed");
        Run(0.2);
        Assert.Equal(CompositionEngine.HAND_STATES_SELECTION.GRAB, CompositionEngine.handStateSelection);
        Write("/ssi/glove/right_grab/out", "R_UnGrabbed");
        Run(0.4);
        Assert.Equal(CompositionEngine.HAND_STATES_SELECTION.DEFAULT, CompositionEngine.handStateSelection);
        Assert.Contains(WarningBar, Engine.GuiDraws);
    }

    [Fact]
    public void GazeMovesThePointerAndTheGazedRegionIsPublished()
    {
        Start();
        var heatmap = Reader("/heatmap/probe");
        NetworkBase.connect("/ce/heatmap/out", "/heatmap/probe");
        bool raised = false;
        Component<GazeListener>("Sensors").gazeRegion += () => raised = true;

        Write("/eyetracker/output", "4 0.0 0.5 3 0 0 0 0 0 0"); // the fourth screen's left edge: the middle of this one
        Run(0.3);
        Assert.Equal(new Vector2(960, 540), Component<Pointer>("ETCalibration").pointer);
        Assert.Equal("Brain", Next(heatmap));
        Assert.True(raised);
        var regions = Component<RegionsOfInterest>("ETCalibration");
        Assert.Contains(regions.GetNextAreaToVisit(), regions.subRegionNames);
        heatmap.close();
    }

    [Fact]
    public void LeapHandPointerAndGesturesDriveNavigationPointingAndGrab()
    {
        Start();
        HCI_Hub.Instance.SetLeap();
        Write("/leap/stream/nav/out", "0.5 0.2 -0.9");
        Write("/leap/stream/pointer/out", "0.25 0.75");
        Write("/leap/gesture/out", "R_Grabbed");
        Run(0.2);
        Assert.Equal(-0.972f, Controllers.z_axis, 3); // the scene's curve, smooth from 0 at 0 to 1 at -1
        Assert.Equal(new Vector2(480, 810), Controllers.pointer_select);
        Assert.Equal(CompositionEngine.HAND_STATES_NAV.GRAB, CompositionEngine.handStateNav);
        Write("/leap/gesture/out", "R_UnGrabbed");
        Run(0.2);
        Assert.Equal(CompositionEngine.HAND_STATES_NAV.DEFAULT, CompositionEngine.handStateNav);
    }

    [Fact]
    public void MatlabRoundTripAsksForModularityAndItsAnswerColoursTheNodes()
    {
        Start();
        var matlab = Reader("/matlab/in");
        Component<CompositionEngine>("CE").PrepareMatlab();
        Assert.Equal("A", Next(matlab));
        Write("/matlab/out", "0");
        Assert.Equal("M", Next(matlab));

        Write("/matlab/out", "\"4 1\"");
        Run(0.5);
        var model = Component<Connectome>("ConnectomeRoot").cc.currentCm;
        Assert.NotEqual(model.Nodes[1].myColor, model.Nodes[2].myColor);
        matlab.close();
    }

    [Fact]
    public void SpokenCommandActsAsARemoteCommand()
    {
        var log = Start();
        Write("/ssi/kinect/speech/out", "remoteCommand:controls:play");
        Run(0.3);
        lock (log) Assert.Contains("running simulation", log.ToString());
    }

    [Fact]
    public void SpeakSendsTheQuotedTextAtMostOnceIn03Seconds()
    {
        Start();
        Run(0.6); // SpeechEngine drops what comes in its first 0.3 s
        var speech = Reader("/xim/iSpeak");
        var ce = Component<CompositionEngine>("CE");
        ce.Speak("hello there");
        ce.Speak("dropped");
        Assert.Equal("\"hello there\"", Next(speech));
        Assert.Null(speech.read(false));
        speech.close();
    }
}
