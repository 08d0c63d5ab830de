/*
 * Drives the main scene's GUI legend with Host scripts. The tests cover searches that light
 * matching nodes and leave Query markers, circuits shown from database regions, notes stored in
 * the database and read back onto nodes, and Brodmann area text with PubMed links. WithDatabase
 * starts a DBmanager on a free loopback port and points Config.xml at it while a job runs, then
 * restores the file. Several steps poll with short sleeps because the notes and regions show up
 * some time after they are requested.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class LegendTests
{
    static T Component<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Evaluated on every access, so it returns the nodes of whichever graph view the CE object's
    /// CompositionEngine holds at that moment, including after a scene is run again.
    /// </summary>
    static Dictionary<int, GraphModel.Node> Nodes => Component<CompositionEngine>("CE").cc.CurrentGV.gm.Nodes;

    /// <summary>Runs the job with the database's stand-in on a free port, named by the setting dbPath.</summary>
    static void WithDatabase(System.Action<string> job)
    {
        // Listening on port 0 makes the OS pick a free port; the listener stops at once so that
        // DBmanager can bind the same number.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        var db = new DBmanager(port, Path.Combine(ProjectFolder.Path, "../stubs/DBmanager/regions.txt"));
        string config = Path.Combine(ProjectFolder.Path, "Assets/Resources/Config.xml"), settings = File.ReadAllText(config);
        try
        {
            File.WriteAllText(config, settings.Replace("127.0.0.1:8088", "127.0.0.1:" + port));
            job("http://127.0.0.1:" + port + "/DBmanager.php?");
        }
        finally
        {
            db.Stop();
            File.WriteAllText(config, settings);
        }
    }

    [Fact]
    public void SearchLightsTheNodesOfTheMatchingAreasAndCleanClearsIt()
    {
        // A search that matches nothing is cleaned by the next one.
        MainScene.Run("frames 240\ntype SearchInputField qqqzzz\nsend GUI doTheSearch\nframes 30\ntype SearchInputField visual\nsend GUI doTheSearch\nframes 30\n");
        // A search leaves a marker under Query named by the query text plus _0.
        Assert.NotNull(GameObject.Find("Query/visual_0"));
        // Area 7 and 17 mention "visual", area 6 does not.
        Assert.All(Nodes.Values.Where(n => n.regionBrodmannAreas == "Brodmann area 17" || n.regionBrodmannAreas == "Brodmann area 7"), n => Assert.True(n.search));
        Assert.DoesNotContain(Nodes.Values, n => n.search && n.regionBrodmannAreas == "Brodmann area 6");

        // A query set in stringToEdit (speech, the WiiMote keyboard) replaces the last one.
        Component<Legend>("GUI").stringToEdit = "auditory";
        // Each later Host run continues the scene that MainScene.Run built, so search state
        // carries over from the previous step.
        new Host(new StringWriter(), false).Run(new StringReader("send GUI doTheSearch\nframes 30\n"));
        Assert.Null(GameObject.Find("Query/visual_0"));
        Assert.NotNull(GameObject.Find("Query/auditory_0"));

        new Host(new StringWriter(), false).Run(new StringReader("send GUI clean_button\nframes 3\n"));
        Assert.Null(GameObject.Find("Query/auditory_0"));
        // The clean button removes the marker and clears the search flag on every node.
        Assert.DoesNotContain(Nodes.Values, n => n.search);

        // Dragging the query's marker keeps the query; a click on the marker removes it.
        new Host(new StringWriter(), false).Run(new StringReader("type SearchInputField visual\nsend GUI doTheSearch\nframes 30\n"));
        Vector2 tp = GameObject.Find("Query/visual_0").GetComponent<SemanticQuery>().tp;
        // tp is flipped against Screen.height to give a mouse position, then moved 50 pixels right
        // and 50 down, onto the marker.
        float x = tp.x + 50, y = Screen.height - tp.y - 50;
        // Presses, drags 100 pixels right and releases; the marker must survive a drag that ends
        // in a click.
        new Host(new StringWriter(), false).Run(new StringReader($"mouse {x} {y}\nbutton 0 down\nframes 2\nmouse {x + 100} {y}\nframes 10\nbutton 0 up\nclick\nframes 2\n"));
        Assert.NotNull(GameObject.Find("Query/visual_0"));
        // A press and release at the dragged spot with no movement in between counts as a click on
        // the marker and removes the query.
        new Host(new StringWriter(), false).Run(new StringReader($"mouse {x + 100} {y}\nbutton 0 down\nframes 2\nbutton 0 up\nclick\nframes 2\n"));
        Assert.Null(GameObject.Find("Query/visual_0"));

        // With the network shown, cleaning the last of three searches made at once leaves the
        // other two maps with their lines.
        Component<Legend>("GUI").networkVisible = true;
        new Host(new StringWriter(), false).Run(new StringReader("type SearchInputField visual\nsend GUI doTheSearch\ntype SearchInputField auditory\nsend GUI doTheSearch\n" +
            "type SearchInputField motor\nsend GUI doTheSearch\nframes 30\nsend GUI clean_button\nframes 3\n"));
        NetworkMap[] maps = GameObject.Find("Network").GetComponents<NetworkMap>();
        // Cleaning removes only the last search, motor, so the two maps left are visual and
        // auditory in the order they were made.
        Assert.Equal(new[] { "visual", "auditory" }, maps.Select(m => m.queryName));
        Assert.All(maps, m => Assert.NotNull(m.myLine));
    }

    [Fact]
    public void DatabaseRegionsShowACircuitWithItsConnectionReportAndLabels()
    {
        WithDatabase(url =>
        {
            MainScene.Run("frames 240\n");
            // Polls up to 50 times at 100 ms, about 5 seconds, for SpecsDB to finish loading
            // regions before the circuit is requested.
            for (int i = 0; i < 50 && !Component<SpecsDB>("SpecsDB").regionsLoaded; i++, Thread.Sleep(100)) { }
            // Everything after the method name, Default mode network, is passed as the circuit's
            // name.
            new Host(new StringWriter(), false).Run(new StringReader("frames 2\nsend GUI showCircuitInNetwork Default mode network\nframes 3\n"));
        });
        // A search finds the regions by their specs as well.
        new Host(new StringWriter(), false).Run(new StringReader("type SearchInputField fronto\nsend GUI doTheSearch\nframes 30\n"));
        Assert.Contains("Fronto-parietal network", Component<Legend>("GUI").oneQuery.matchesDB.Keys);
        string report = Component<UnityEngine.UI.Text>("Canvas/Text").text;
        // Every edge from the first region's nodes into a region counts, over that region's nodes.
        var from = Nodes.Values.Where(n => n.regionTalairach == "Superiorfrontal Right");
        int into = Nodes.Values.Count(n => n.regionTalairach == "Posteriorcingulate Right");
        int edges = from.Sum(n => n.EdgesTo.Count(e => Nodes[e.NodeTo].regionTalairach == "Posteriorcingulate Right"));
        // The percentage is edges × (100 / into), capped at 100; for example, 3 edges into a
        // region of 12 nodes gives 3 × 8.33 = 25%.
        Assert.Contains("region: Superiorfrontal Right --> connected to: Posteriorcingulate Right = " + Mathf.Min(100, edges * (100f / into)) + "%", report);
        // Every region label of the shown circuit is drawn in yellow.
        Assert.All(GameObject.Find("RegionLabels").GetComponentsInChildren<TextMesh>(), t => Assert.Equal(Color.yellow, t.color));
    }

    [Fact]
    public void NotesGoToTheDatabaseAndComeBackOnTheirNodes()
    {
        WithDatabase(url =>
        {
            MainScene.Run("frames 5\n");
            // The test relies on the constructor alone to store the note, then polls getNotes
            // until the reply stops being 0 results.
            new Annotation(0, "a note", new List<int> { 25 }, "me", "today", true);
            string notes = "0 results";
            for (int i = 0; i < 50 && notes == "0 results"; i++, Thread.Sleep(100))
                notes = new WebClient().DownloadString(url + "&action=getNotes");
            // The reply joins id, body, node, date and user with #;#.
            Assert.Equal("1#;#a note#;#25#;#today#;#me", notes);

            // The note is read back at start and reaches its node.
            MainScene.Run("frames 5\n");
            // Each empty poll advances one frame so the scene can hand the loaded notes to their
            // node.
            for (int i = 0; i < 50 && Nodes[25].getNodeAnnotations().Count == 0; i++, Thread.Sleep(100))
                new Host(new StringWriter(), false).Run(new StringReader("frames 1\n"));
            // Single requires exactly one note with this body on node 25, so notes read at start
            // are not added twice.
            Annotation note = Nodes[25].getNodeAnnotations().Single(a => a.body == "a note");
            Assert.Equal("me", note.userName);
            Assert.Equal("today", note.date);
        });
    }

    [Fact]
    public void NoteEditorStoresANoteThatShowsWhenItsNodeIsGrabbed()
    {
        WithDatabase(url =>
        {
            // Opens the note editor, forces node 25 as the selection and presses the button, then
            // types the note, clicks done and releases.
            MainScene.Run("frames 200\nsend GUI makeNote_button\nsend ConnectomeRoot ForceSelectedNode 25\nbutton 0 down\nframes 3\n" +
                "text a new note\nframes 2\nclick done\nframes 2\nbutton 0 up\nframes 3\n");
            string notes = "0 results";
            // Up to 200 polls at 100 ms, about 20 seconds, because storing waits on the editor's
            // frames as well as the database.
            for (int i = 0; i < 200 && notes == "0 results"; i++, Thread.Sleep(100))
                notes = new WebClient().DownloadString(url + "&action=getNotes");
            Assert.Equal("1#;#a new note#;#25#;#09032/2025#;#demo_user", notes);

            // Pressing again on the still-selected node draws a Label that ends with the stored
            // note's text.
            new Host(new StringWriter(), false).Run(new StringReader("button 0 down\nframes 3\n"));
            Assert.Contains(Engine.GuiDraws, d => d.StartsWith("Label") && d.EndsWith("\"a new note\""));
        });
    }

    [Fact]
    public void SelectingANodeShowsItsBrodmannAreaWithPubMedLinks()
    {
        // Node 25 is in Brodmann area 17.
        MainScene.Run("frames 200\nsend ConnectomeRoot ForceSelectedNode 25\nframes 2\nbutton 0 down\nframes 3\nbutton 0 up\nframes 2\n");
        string text = Component<UnityEngine.UI.Text_Extend>("Content").OriginText;
        Assert.StartsWith("<b> <size=25>Broadmann area 17</size>", text);
        Assert.Contains("primary visual processing", text);
        Assert.Contains("(reference [url=https://www.ncbi.nlm.nih.gov/pubmed/10017][u]10017[/u][/url])", text);
        // The dropdown index is the area number minus one, so area 17 shows as 16; myBrodmannAreas
        // is indexed the same way, while UpdateContent takes the area number.
        Assert.Equal(16, Component<UnityEngine.UI.Dropdown>("BrainAreaDropdown").value);

        // A number cited twice is linked once in each place.
        var parser = Component<DataBaseParser>("Content");
        // Adding a second citation of 10017 must produce two [url= links, one per place it is
        // cited.
        parser.myBrodmannAreas[16].info += " (reference 10017)";
        parser.UpdateContent(17);
        Assert.Equal(2, Regex.Matches(Component<UnityEngine.UI.Text_Extend>("Content").OriginText, @"\[url=").Count);
    }
}
