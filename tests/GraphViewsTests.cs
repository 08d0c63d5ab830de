/*
 * Builds single scenes (intro, path, heatmap) and checks node colours, edge mesh sizes and GUI
 * draws. The intro and path tests drive their scene with a Host command script. The heat-map test
 * instead writes region names to a Port on /ce/heatmap/out and waits for MapGazing's fixation
 * counts before it advances frames. Its finally block closes the port and quits the engine even
 * when an assertion fails.
 */
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class GraphViewsTests
{
    /// <summary>
    /// ProjectFolder.Enter runs before the scene is built; the Host's output goes to a StringWriter
    /// that is thrown away.
    /// </summary>
    static void Run(string scene, string commands)
    {
        ProjectFolder.Enter();
        var host = new Host(new StringWriter(), realTime: false);
        Scenes.Build(scene);
        host.Run(new StringReader(commands));
    }

    /// <summary>
    /// A node's fill is the material colour of its first child's renderer.
    /// </summary>
    static Color Fill(Transform node) => node.GetChild(0).GetComponent<Renderer>().material.color;

    [Fact]
    public void IntroFlickersThe589NodesAndShowsItsEdgesAndSplash()
    {
        Run("intro", "frames 10\nsend Intro ShowEdges\nframes 1\n");
        // Only children of Intro that have exactly one child are counted as nodes.
        var nodes = GameObject.Find("Intro").transform.Cast<Transform>().Where(t => t.childCount == 1).ToList();
        Assert.Equal(589, nodes.Count);
        // Finding both the dark and the light fill among the nodes at the same moment shows that
        // they flicker between the two.
        Assert.Contains(nodes, n => Fill(n) == new Color(0.2f, 0.12f, 0.2f));
        Assert.Contains(nodes, n => Fill(n) == new Color(0.72f, 0.72f, 1f));
        // 152 edges at 12 vertices each is 1824 vertices; the path test shows that one edge adds
        // 12.
        Assert.Equal(152 * 12, GameObject.Find("edges_path").GetComponent<MeshFilter>().mesh.vertices.Length);
        Assert.Contains("DrawTexture (960,540,1,1) [text]", Engine.GuiDraws);
    }

    [Fact]
    public void EachPushedPositionBecomesAPathNodeJoinedToThePreviousOne()
    {
        // Two pushes create nodes named 1 and 2, and the single edge joining them accounts for the
        // 12 vertices checked below.
        Run("path", "send Path PushNode 0 0 0\nframes 6\nsend Path PushNode 10 0 5\nframes 2\n");
        Transform path = GameObject.Find("Path").transform;
        Assert.Equal(new Vector3(10, 0, 5), path.Find("2").position);
        Assert.All(new[] { "1", "2" }, n => Assert.Equal(new Color(0.2f, 0.12f, 0.2f), Fill(path.Find(n))));
        Assert.Equal(12, path.Find("edges_path").GetComponent<MeshFilter>().mesh.vertices.Length);
    }

    [Fact]
    public void FixationsFromTheHeatMapPortRecolourTheGazedParcel()
    {
        ProjectFolder.Enter();
        Scenes.Build("heatmap");
        Engine.Frame();
        var eyeTracker = new Port();
        Assert.True(eyeTracker.open("/ce/heatmap/out"));
        try
        {
            // Each bottle written is expected to raise the frontal_left count by 50, so n runs 51
            // and then 101.
            for (int n = 51; n <= 101; n += 50)
            {
                eyeTracker.write(new Bottle("frontal_left"));
                // Polls for up to 10 seconds because the count changes some time after write
                // returns; a timeout returns false and fails the test.
                Assert.True(SpinWait.SpinUntil(() => MapGazing.areasFixs["frontal_left"] == n, 10000));
            }
            for (int i = 0; i < 30; i++) Engine.Frame();
            // The expected colour is the heat-map pixel at x 101, the fixation count, with alpha
            // set to 0.3; frontal_right, which got no fixations, must not match it.
            Color gazed = VisualizationProperties.sHeatMap.GetPixel(101, 0);
            Assert.Equal(new Color(gazed.r, gazed.g, gazed.b, 0.3f), GameObject.Find("frontal_left").GetComponent<Renderer>().material.color);
            Assert.NotEqual(gazed, GameObject.Find("frontal_right").GetComponent<Renderer>().material.color);

            // After 100 fixations they go to parietal_left.
            MapGazing.cont = 101;
            MapGazing.Map("frontal_left");
            Assert.Equal(51, MapGazing.areasFixs["parietal_left"]);
        }
        finally
        {
            eyeTracker.close();
            Engine.Quit();
        }
    }
}
