/*
 * Tests that the YARP listeners of the "main" and "signals" scenes carry written bottles into the
 * components that use them. Each test builds a scene with Build and writes bottles through
 * short-lived ports. It then runs frames with FramesUntil until the expected values show, because
 * delivery happens on the listeners' threads. Engine.Quit closes the ports at the end of each
 * test. The peak-display test calls it in a finally block, so its own reply port closes as well
 * when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class SignalTests
{
    static Host Build(string scene, TextWriter log = null)
    {
        // Only the scene state is reset here, not the other statics that MainScene.Run clears.
        ProjectFolder.Enter();
        CompositionEngine.currentScene = CompositionEngine.SCENE_STATES.START;
        // With no log given, the host's output goes to TextWriter.Null and is dropped.
        var host = new Host(log ?? TextWriter.Null, realTime: false);
        Scenes.Build(scene);
        Engine.Frame(); // the listeners open their ports and connect their sources
        return host;
    }

    static void FramesUntil(Func<bool> done, int most = 3000)
    {
        // Stops when done returns true or after most frames. It never fails by itself, so a
        // timeout shows up in the assertions that follow. The 1 ms sleep gives the listener
        // threads time to deliver between frames.
        for (int i = 0; i < most && !done(); i++) { Engine.Frame(); Thread.Sleep(1); }
    }

    static void Write(string port, string bottle)
    {
        // Each bottle goes through its own port: opened, written once, closed.
        var p = new Port();
        p.open(port);
        p.write(new Bottle(bottle));
        p.close();
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void MainSceneListenersFeedCompositionEngineAndRaiseTheirEvents()
    {
        Build("main");
        var ce = Find<CompositionEngine>("CE");
        string ffe = null, csa = null;
        Find<FfeListener>("Sensors").ffeEvent += b => ffe = b.toString();
        Find<CSAReceiver>("Sensors").csaEvent += b => csa = b.toString();
        Write("/ssi/torneno/ecg/out", "72");
        Write("/ssi/glove/left_gsr/out", "0.3");
        Write("/ssi/glove/left_grab/out", "0 0 0 Grabbed");
        Write("/ssi/ffe/shore_sel/out", "smile 0.9");
        Write("/csa/state/out", "idle");
        // leftGrabbedValue is private, so it is read through reflection. The bottle "0 0 0
        // Grabbed" must set it to 1.
        FieldInfo grab = typeof(CompositionEngine).GetField("leftGrabbedValue", BindingFlags.NonPublic | BindingFlags.Instance);
        // Waits for all five values together, so the assertions below don't race the listener
        // threads.
        FramesUntil(() => ce.HRvalue == 72 && ce.leftEDAvalue == 0.3f && (int)grab.GetValue(ce) == 1 && ffe != null && csa != null);
        // Quit comes before the assertions, so the ports are closed even when one of them fails.
        Engine.Quit();

        Assert.Equal(72, ce.HRvalue);
        Assert.Equal(0.3f, ce.leftEDAvalue);
        Assert.Equal(1, (int)grab.GetValue(ce));
        Assert.Equal("smile 0.9", ffe);
        Assert.Equal("idle", csa);
    }

    [Fact]
    public void HeartRateTintsAndPulsesTheDomeAndSkinConductanceSwapsNodeMeshesWithHysteresis()
    {
        Build("main");
        var ce = Find<CompositionEngine>("CE");
        // The node objects appear only after some frames.
        FramesUntil(() => GameObject.Find("node_1") != null);
        Func<string> mesh = () => Find<MeshFilter>("node_1").sharedMesh.name;
        Write("/ssi/torneno/ecg/out", "130");
        Write("/ssi/glove/gsr/out", "80");
        // A skin conductance of 80 must turn node_1's mesh into a Cube.
        FramesUntil(() => mesh() == "Cube");
        Material dome = Find<MeshRenderer>("dome").material;
        Assert.Equal(0.5f, dome.color.g, 2); // 130 is half way through 110..150

        // A beat each 60/130 s: two in a second.
        int beats = 0;
        // Counts frames, not pulses: the total of 2 holds only if each pulse keeps the emission's
        // red above 0.6 for exactly one frame.
        for (int i = 0; i < 60; i++) { Engine.Frame(); if (dome.GetColor("_Emission").r > 0.6f) beats++; }
        Assert.Equal(2, beats);

        Write("/ssi/glove/gsr/out", "50"); // between 0.4 and 0.6 the meshes stay as they are
        // Waits until 50 has arrived. The extra frame lets the mesh logic act on it before the
        // check.
        FramesUntil(() => ce.EDAvalue == 50);
        Engine.Frame();
        Assert.Equal("Cube", mesh());
        Write("/ssi/glove/gsr/out", "10");
        // 10 lies below the lower bound, so the meshes turn back to Sphere.
        FramesUntil(() => mesh() == "Sphere");
        Engine.Quit();
        Assert.Equal("Sphere", mesh());
    }

    [Fact]
    public void MonitorPlotsWhatTheListenersReceiveAndHighlightsTheChosenLevelsDescription()
    {
        var log = new StringWriter();
        Host host = Build("signals", log);
        Write("/arousal/out", "0.7");
        Write("/cognitive_load/out", "0.2");
        Write("/eyetracker/output", "1 0.5 0.5 4.5");
        Write("/torneno/bpm/out", "72");
        Write("/ssi/glove/gsr/out", "1500");
        // Waits for all five listeners before any assertion.
        FramesUntil(() => GrapherSignals.AR_Value == 0.7f && GrapherSignals.CL_Value == 0.2f && GrapherSignals.PUPIL_Value == 4.5f
            && HR_monitor.BeatsPerMinute == 72 && GrapherSignals.EDR_Value == 1500);
        Engine.Frame();
        Assert.Equal(72, HR_monitor.BeatsPerMinute);
        // EDR's band is y 2..3 for 0..2000.
        Assert.Equal(2.75f, GameObject.Find("Graph_edr").transform.Cast<Transform>().Last().position.y, 2);

        host.Execute("click 0"); // workload level 0: the default complexity
        Engine.Frame();
        Engine.Frame();
        // The static levels are reset before the assertion, so a failure here does not leave them
        // changed for later tests.
        GrapherSignals.ar_level = GrapherSignals.cl_level = 0;
        // Joining the draws into one string lets the substring match against any of them.
        Assert.Contains("SelectionGrid (125,25,50,150) 2 Maximum Dataset Complexity|High Dataset Complexity|Default Dataset Complexity|", string.Join("\n", Engine.GuiDraws));

        // The demo graphs: old blips go once their trail has faded.
        FramesUntil(() => false, 900);
        string logged;
        // Read under the lock because script threads may still be writing to the log.
        lock (log) logged = log.ToString();
        Engine.Quit();
        // After about 900 frames the demo graph must keep between 1 and 3 blips.
        Assert.InRange(GameObject.Find("graphEvrinix2").transform.childCount, 1, 3);
        Assert.DoesNotContain("NullReferenceException", logged);
    }

    [Fact]
    public void PeakDisplayAsksSsiEveryFiveSecondsAndBothTracesWrap()
    {
        Host host = Build("signals");
        var ssi = new BufferedPortBottle();
        // Reflection reaches the port's private core and sets its Replier, so every request sent
        // to /ssi/peekStream/in is answered with "0 0.4 0 0.6".
        object core = typeof(BufferedPortBottle).GetField("core", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ssi);
        core.GetType().GetField("Replier").SetValue(core, (Func<Bottle, Bottle>)(b => new Bottle("0 0.4 0 0.6")));
        ssi.open("/ssi/peekStream/in");
        var pd = Find<PeakDisplay>("SSIEngine");
        // Waits for the first answer to be stored.
        FramesUntil(() => pd.arousalHistory.Count > 0);
        try
        {
            // The first request is answered between frames 300 and 303.
            Assert.InRange(Time.frameCount, 300, 303);
            // The reply's fourth value, 0.6, goes to arousal and its second, 0.4, to cognitive
            // load.
            Assert.Equal(0.6f, pd.arousalHistory[0]);
            Assert.Equal(0.4f, pd.cognitiveHistory[0]);
            Assert.Equal(Find<BarController>("arousalBar").firstScale.y + 6, Find<BarController>("arousalBar").newScale.y, 3);
            var painters = new[] { Find<SignalPainter>("arousalPainter"), Find<SignalPainter>("cognitivePainter") };
            // The cognitive painter's end lies 0.4 * 5 / 3, about 0.667, above its start.
            Assert.Equal(painters[1].startPosition.y + 0.4f * 5 / 3, painters[1].endPosition.y, 3);

            // With the counter at 24, this CallSsi call is the 25th sample. Both painters' end x
            // must then equal their start x.
            pd.SSIcallsCounter = 24; // the 25th sample goes back to the start
            host.Execute("send SSIEngine CallSsi");
            Assert.All(painters, p => Assert.Equal(p.startPosition.x, p.endPosition.x));
        }
        finally
        {
            Engine.Quit();
            ssi.close();
        }
    }
}
