using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class CsaTests
{
    /// <summary>
    /// GameObject.Find returns null for a missing name, so a wrong path fails here with a
    /// NullReferenceException rather than an assertion.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>More commands on the running scene; returns what they printed.</summary>
    static string More(string commands)
    {
        var output = new StringWriter();
        // A fresh Host on the same engine, so the scene keeps its state between calls; output
        // collects only what these commands print.
        new Host(output, false).Run(new StringReader(commands));
        lock (output) return output.ToString();
    }

    /// <summary>SSI in-process: each request to /ssi/peekcommand/in is answered with this line.</summary>
    static BufferedPortBottle Ssi(string answer)
    {
        var ssi = new BufferedPortBottle();
        // The core field and PortCore are internal, and the stub grants its internals only to
        // yarp-tool, so the test reaches them by reflection.
        object core = typeof(BufferedPortBottle).GetField("core", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ssi);
        // With a Replier set, a request is answered and never queued for read. Each answer is the
        // same text parsed anew: "0 -0.5 0 0.5" gives int 0, double -0.5, int 0 and double 0.5.
        core.GetType().GetField("Replier").SetValue(core, (Func<Bottle, Bottle>)(b => new Bottle(answer)));
        // Opened before the scene starts, so the scene's first request already finds the name
        // registered.
        ssi.open("/ssi/peekcommand/in");
        return ssi;
    }

    /// <summary>The experiment's scene with SSI answering, the commands run, then the checks; the scene quits after.</summary>
    static void Run(string answer, string commands, Action<string> check)
    {
        BufferedPortBottle ssi = Ssi(answer);
        // Forty frames run before the test's own commands; the string this returns is the log each
        // check receives.
        try { check(MainScene.Run("frames 40\n" + commands, "csa")); }
        finally
        {
            Engine.Quit();
            ssi.close();
            // Removing logs keeps one CsaExperiment.csv per run, which the Single() call in the
            // listener test relies on.
            if (Directory.Exists(Path.Combine(ProjectFolder.Path, "logs"))) Directory.Delete(Path.Combine(ProjectFolder.Path, "logs"), true);
        }
    }

    [Fact]
    public void ActivatedExperimentSamplesAfterTheOffsetThenEachPeriodAndEndsOnTheBlackScreen()
    {
        Run("0 0 0 0", "", log =>
        {
            // Config.xml's 60 s and 90 s, shortened to 1 s and 2 s.
            var exp = Find<CsaExperiment>("CsaExperiment");
            typeof(CsaExperiment).GetField("csaOffset", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(exp, 1f);
            typeof(CsaExperiment).GetField("csaFreq", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(exp, 2f);
            var samples = Find<CsaActions>("CsaExperiment").arousalHistory;
            // With offset 1 s and period 2 s, samples fall at 1 s, 3 s and 5 s after Activate, so
            // none is in by 0.9 s and one is in by 1.1 s.
            Assert.Contains("speak: Activating Sentient Agent", More("send CsaExperiment Activate\nwait 0.9\n"));
            Assert.Empty(samples);
            More("wait 0.2\n");
            Assert.Single(samples);
            // Deactivate comes at 3.1 s, after the 3 s sample; the 4 s wait then takes in the 5 s
            // one.
            More("wait 2\nsend CsaExperiment Deactivate\nwait 4\n");
            Assert.Equal(3, samples.Count); // the sample already scheduled still comes
            More("send CsaExperiment EndGame\nframes 2\n");
            Assert.True(Find<Camera>("BlackCamera").enabled);
        });
    }

    [Fact]
    public void LowArousalAndHighLoadSpeedUpHighlightAndRefocusOnTheSameArea()
    {
        Run("0 -0.5 0 0.5", "send CsaExperiment iterateCSA\nsend CsaExperiment iterateCSA\nsend CsaExperiment iterateCSA\nframes 1\n", log =>
        {
            Assert.Equal("audioPitchHigh", Find<AudioSource>("CsaSoundControl").clip.name);
            Assert.Equal(10f, HCI_Hub.Instance.embodiedNavSpeed);
            var gm = Find<GraphMLView>("ConnectomeRoot").gm;
            var marked = gm.Nodes.Values.Where(n => n.property == GraphModel.Node.NODE_PROPERTY.HIGH_SALIENT).ToList();
            Assert.NotEmpty(marked);
            Vector3 centroid = marked.Aggregate(Vector3.zero, (s, n) => s + n.currentCoordinates) / marked.Count;
            // The reset position is the centroid of the highlighted nodes moved 85 along z.
            Assert.Equal(centroid + new Vector3(0, 0, 85), Find<CameraNavigation>("XIM_TrackerCameraCenter").resetPosition);

            var csa = Find<CsaActions>("CsaExperiment");
            More("key 9\nframes 1\n"); // the next arousal reading is +0.2
            Assert.Equal("TableInfo;-2;3", csa.storeUserHistory());
            Find<CsaExperiment>("CsaExperiment").expCondtion = CONDITIONS.incongruent;
            Assert.Equal("TableInfo;-1;2", csa.storeUserHistory());
        });
    }

    [Fact]
    public void ListenerFillsTheActionLogAndLevelsAndTheSessionLogHasEachEvent()
    {
        // The action log is static and outlives a test, so it is emptied before the run.
        GrapherSignals.SA_actionsLog = "";
        Run("0 0.5 0 0.5", "send CsaExperiment Activate\nsend CsaExperiment iterateCSA\nsend CsaExperiment iterateCSA\nsend CsaExperiment iterateCSA\n", log =>
        {
            // Frames run with a short sleep until "Reset" shows up, bounded at 2000 tries, so a
            // missing entry fails the assertion instead of hanging.
            for (int i = 0; i < 2000 && !GrapherSignals.SA_actionsLog.Contains("Reset"); i++) { Engine.Frame(); Thread.Sleep(1); }
            Assert.Contains("Sonification Arousal Low\nNavigation Speed Low\nPointer Speed Low\nMark Area As High Salient\nReset\n", GrapherSignals.SA_actionsLog);
            Assert.Equal(6, GrapherSignals.ar_level);
            Assert.Equal(6, GrapherSignals.cl_level);
            Assert.Equal(new Vector3(0, 36, 160), Find<CameraNavigation>("XIM_TrackerCameraCenter").resetPosition);
            Assert.Contains("speak: Reset view", log);
            // The scene is quit before its CSV is read; Run's finally block quits it once more.
            Engine.Quit();
            string[] lines = File.ReadAllLines(Directory.GetFiles(Path.Combine(ProjectFolder.Path, "logs"), "CsaExperiment.csv", SearchOption.AllDirectories).Single());
            Assert.StartsWith("Timestamp;TimeSinceStart;", lines[0]);
            Assert.EndsWith(";TableInfo;3;3;;", lines.Last());
            Assert.Equal(13, lines.Count(l => l.Contains("#CSA;")));
        });
    }

    [Fact]
    public void ArousalSoundLoopsTheChosenClipAndMovesSideways()
    {
        Run("0 0 0 0", "", log =>
        {
            var sound = Find<CsaAudioController>("CsaSoundControl");
            var source = Find<AudioSource>("CsaSoundControl");
            Assert.True(source.isPlaying && source.loop);
            Assert.Equal("audioPitchNeutral", source.clip.name);
            sound.SetArousal(CsaAudioController.ArousalState.LOW);
            Assert.Equal("audioPitchLow", source.clip.name);
            Assert.True(source.isPlaying && source.loop);
            sound.SetLocation(CsaAudioController.Location.LEFT);
            Assert.Equal(Vector3.left, sound.transform.localPosition);
        });
    }

    [Fact]
    public void PointingClicksGrabbingLocksTheNodeTimesOutAndReleasingUnlocks()
    {
        CompositionEngine.handStateSelection = CompositionEngine.HAND_STATES_SELECTION.DEFAULT; // another test may have left a grab
        Run("0 0 0 0", "send ConnectomeRoot ForceSelectedNode 10\nframes 3\n", log =>
        {
            var csa = Find<CsaExperiment>("CsaExperiment");
            Material node = Find<Renderer>("ConnectomeRoot/10/Sphere").material;
            Assert.Equal(new Color(0.72f, 0.72f, 1f), node.color); // pointed at
            Assert.Contains("[audio] ConnectomeRoot plays", log);
            Assert.Equal(-1, csa.lockedSelection);

            More("button 0 down\nframes 3\n");
            Assert.Equal(10, csa.lockedSelection);
            Assert.Equal(Selection.States.GRAB_REGION, Selection.currentStatus);
            Assert.Equal(0.006f, node.GetFloat("_Outline")); // selected
            // The grab timeout lands between 3.9 s and 4.1 s after the grab.
            Assert.DoesNotContain("AcEnter", More("wait 3.9\n"));
            Assert.Contains("[audio] CsaExperiment plays AcEnter", More("wait 0.2\n"));

            More("button 0 up\nframes 2\n");
            Assert.Equal(-1, csa.lockedSelection);
            Assert.Equal(Selection.States.POINTING_REGION, Selection.currentStatus);
            // This first call only restarts the timer; after the one-second wait, the second call
            // must report between 0.9 and 1.05.
            Find<InteractionCsaExp>("CsaExperiment").ResetNavigationTime();
            More("send ConnectomeRoot ForceSelectedNode -1\nmouse 0 0\nwait 1\n");
            Assert.InRange(Find<InteractionCsaExp>("CsaExperiment").ResetNavigationTime(), 0.9f, 1.05f);
        });
    }
}
