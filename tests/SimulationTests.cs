/*
 * Tests the connectome's simulations and views in the main scene. They cover recorded and
 * real-time activity colouring, the provider panel's plotting, comparing and saving, phase
 * colouring, the cluster layout, edge filtering, edge variability and keyboard playback in the
 * other geometry provider. Each test starts with MainScene.Run, which resets the static state and
 * builds the scene. It can then continue with More, which runs commands through a new Host on that
 * same scene. Some tests write files into the project folder, and the test deletes them once it
 * has read them.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SimulationTests
{
    static T Component<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static Color NodeColor(int id) => GameObject.Find("node_" + id).GetComponent<Renderer>().material.color;
    /// <summary>
    /// Does not reset state or rebuild, so it continues whatever scene the last MainScene.Run left.
    /// </summary>
    static void More(string commands) => new Host(new StringWriter(), false).Run(new StringReader(commands));
    /// <summary>
    /// Looked up again on each use, so it follows whatever GraphModel the Connectome currently
    /// holds.
    /// </summary>
    static GraphModel Model => Component<Connectome>("ConnectomeRoot").gm;

    [Fact]
    public void RecordedSimulationColoursTheNodesByTheirActivity()
    {
        MainScene.Run("frames 5\nkey F1\nframes 2\nkey Space\nframes 6\n");
        // In the file's last row node 30 is near 96 and node 95 near 11: red and blue ends of colorRange.
        Assert.True(NodeColor(30).r > 0.8f && NodeColor(30).b < 0.1f);
        Assert.True(NodeColor(95).b > 0.7f && NodeColor(95).r < 0.1f);
    }

    [Fact]
    public void GrabbedSourceAfterActivateRaisesItsNeighbours()
    {
        MainScene.Run("frames 5\nsend SimulationPanel ActivateRTSimulation\nframes 3\nsend ConnectomeRoot ForceSelectedNode 5\nbutton 0 down\nframes 2\nbutton 0 up\nframes 20\n");
        Assert.Equal("[Select the source node to inject activity]", Component<UnityEngine.UI.Text>("RealtimeSimHelpText").text);
        // EdgesTo[0].NodeTo is node 5's first neighbour. Its activity must be above 0 after 20
        // frames.
        int neighbour = Model.Nodes[5].EdgesTo[0].NodeTo;
        Assert.True(Model.Nodes[neighbour].currentActivity > 0);
        More("send SimulationPanel StopRTSimulation\nframes 2\n");
        // Stopping the real-time simulation sets the neighbour's activity back to 0.
        Assert.Equal(0, Model.Nodes[neighbour].currentActivity);
    }

    [Fact]
    public void ProviderPanelPlotsComparesAndSaves()
    {
        // The comparison file is named "<first dataset> - <second dataset>.csv". It is deleted
        // first, so the read below sees only this run's output.
        string compared = Path.Combine(ProjectFolder.Path, "Data", "timeStamp", "Healthy_brain_resting_state - Schizophrenia_resting_state.csv");
        File.Delete(compared);
        MainScene.Run("frames 5\nsend SimulationPanel LoadSimulationByFile 5\nframes 4\nclick Plot\nframes 2\nsend ConnectomeRoot ForceSelectedNode 5\nframes 2\n"
            + "click Compare with Healthy_brain_resting_state\nframes 2\nsend ConnectomeRoot Save 5\n");
        Assert.Contains(Engine.GuiDraws, d => d.EndsWith("\"Node activity\""));
        Assert.Contains(Engine.Objects, g => g.name == "axis");
        string[] rows = File.ReadAllLines(compared);
        File.Delete(compared);
        Assert.Equal(21, rows.Length);
        string saved = Path.Combine(ProjectFolder.Path, "Assets", "Saved_data.csv");
        // The saved file must hold one non-empty line plus one for each edge of node 5.
        Assert.Equal(1 + Model.Nodes[5].EdgesTo.Count, File.ReadAllLines(saved).Count(l => l.Length > 0));
        File.Delete(saved);

        // A phase simulation: every other node drifts away, so the whole brain's synchrony falls from 1.
        string phase = Path.Combine(ProjectFolder.Path, "Data", "timeStamp", "sim998.csv");
        // Writes 61 rows of 998 values. In row t, odd-numbered nodes hold t * 0.05 and even ones
        // hold 0, so by row 60 the odd nodes have reached 3.
        File.WriteAllLines(phase, Enumerable.Range(0, 61).Select(t => string.Join(",", Enumerable.Range(0, 998).Select(i => (i % 2 * t * 0.05f).ToString(CultureInfo.InvariantCulture)))));
        var nogp = Component<NeuroscienceOldGeometryProvider>("ConnectomeRoot");
        // The added name is the last entry of allFiles, which is why it is loaded by index Count -
        // 1 below.
        nogp.allFiles.Add("sim998");
        More("click hide plot\nframes 2\nsend SimulationPanel LoadSimulationByFile " + (nogp.allFiles.Count - 1) + "\nframes 20\nclick Plot\nframes 2\n");
        File.Delete(phase);
        // Takes the last white line among the engine's Vectrosity line records. That curve must
        // not be flat.
        var curve = Engine.Objects.Select(g => g.GetComponent<Vectrosity.LineRecord>()?.line).Last(l => l?.points2D != null && l.material != null && l.material.color == Color.white);
        Assert.True(curve.points2D.Max(q => q.y) > curve.points2D.Min(q => q.y));
    }

    [Fact]
    public void PhaseDataColoursNodesAroundTheWheel()
    {
        MainScene.Run("frames 5\nsend ConnectomeRoot loadPhase\nsend ConnectomeRoot runPhase\nframes 2\n");
        // Nodes 1 and 61 lie 3 radians apart on the phase circle.
        Assert.NotEqual(NodeColor(1), NodeColor(61));
    }

    [Fact]
    public void ClusterViewLaysNodesOutByWeightedDegree()
    {
        MainScene.Run("frames 5\nclick Cluster view\nframes 60\n");
        // After cluster view, the ConnectomeRoot child named "5" must have moved away from node
        // 5's model coordinates.
        Assert.NotEqual(Model.Nodes[5].currentCoordinates, GameObject.Find("ConnectomeRoot").transform.Find("5").localPosition);
    }

    [Fact]
    public void EdgeFilterSetsTheThresholdAndRedraws()
    {
        MainScene.Run("frames 5\nsend EdgeFilter FilterEdges 60\nframes 2\n");
        var nogp = Component<NeuroscienceOldGeometryProvider>("ConnectomeRoot");
        // A filter of 60 sets hSliderValue to 10, and one line is drawn for each node whose
        // totalWeight is at least 10. A filter of 70 draws 998 lines.
        Assert.Equal(10, nogp.hSliderValue);
        Assert.Equal(Model.Nodes.Values.Count(n => n.totalWeight >= 10), nogp.myLine.Count);
        More("send EdgeFilter FilterEdges 70\nframes 2\n");
        Assert.Equal(998, nogp.myLine.Count);
        // The detection regions' edges are drawn white.
        nogp.explicitDetection = new[] { "Cuneus Left" };
        More("send ConnectomeRoot checkGroupRegions\nframes 2\n");
        Assert.Equal(Color.white, nogp.myLine.Single(l => l.name == "cuneus_left_25").material.color);
    }

    [Fact]
    public void EdgeVariabilityIsTheStandardDeviationOfTheTwoDatasets()
    {
        MainScene.Run("frames 5\nclick Edges variability\nframes 2\n");
        // e1_3 lasts 6 in dataset1 and 6 in dataset2; e1_4 lasts 7 and 9.
        var dA = Component<DatasetAnalysis>("Datasets");
        // Durations 6 and 6 give 0. For 7 and 9 the mean is 8 and each value lies 1 from it, so
        // the population deviation is 1; the sample deviation would be about 1.414.
        Assert.Equal(0, dA.edgesSd["e1_3"]);
        Assert.Equal(1, dA.edgesSd["e1_4"], 4);
    }

    [Fact]
    public void OtherViewPlaysItsOwnFilesFromTheKeyboard()
    {
        MainScene.Run("frames 5\nsend ConnectomeRoot SetGeometryProvider NeuroscienceGeometryProvider\nframes 5\nkey K\nframes 2\nkey Period\nframes 2\n");
        var gp = Component<NeuroscienceGeometryProvider>("ConnectomeRoot");
        Color stepped = gp.myLine[4].material.color;
        Material steppedMaterial = gp.myLine[4].material;
        More("key Minus\nframes 3\n");
        Assert.False(gp.playTimeStamp);
        Assert.NotEqual(stepped, gp.myLine[4].material.color);
        // A rebuilt line's old material goes with it.
        Assert.True(steppedMaterial == null);
        // Node 1 lies in the bank of the superior temporal sulcus.
        Assert.Equal("BSTS", Model.Nodes[1].shortName);
        // Every edge of a node is drawn: two points an edge.
        Assert.Equal(2 * Model.Nodes[5].EdgesTo.Count, gp.myLine[4].points3D.Count);
    }
}
