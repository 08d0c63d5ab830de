/*
 * Exercises the main scene's menu panels. The tests cover default panel visibility, an epilepsy
 * recording with its electrodes, connectivity lines and time counter, vasculature drawing,
 * anatomical planes and region materials, the atlas dropdown, floor tiles that switch input mode,
 * and GL overlays. Lines counts the Vectrosity line objects with a given name and measures how
 * many connections a recording draws. Each test starts with MainScene.Run and continues in the
 * same scene through Run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuPanelsTests
{
    static T Component<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static void Run(string commands) => new Host(new StringWriter(), false).Run(new StringReader(commands));
    /// <summary>
    /// Counts only objects that carry a LineRecord, so other objects with the same name are
    /// ignored.
    /// </summary>
    static int Lines(string name) => Engine.Objects.Count(g => g.name == name && g.GetComponent<Vectrosity.LineRecord>() != null);

    [Fact]
    public void MenuShowsItsDefaultsAndRecordingsTurnSimulationsOff()
    {
        MainScene.Run("frames 40\nsend Menu ToggleEpilepsy true\nframes 2\n");
        var menu = Component<MenuVisibility>("Menu");
        Assert.True(menu.cortical.activeSelf && menu.subCortical.activeSelf && menu.mri.activeSelf && menu.semantomics.activeSelf);
        Assert.NotEqual(Vector3.zero, menu.vasculature.transform.localScale);
        // Turning epilepsy on shows its panel and turns the simulation panel and the
        // ShowSimulations toggle off.
        Assert.True(menu.epilepsy.activeSelf);
        Assert.False(menu.simulation.activeSelf);
        Assert.False(Component<Toggle>("ShowSimulations").isOn);
    }

    [Fact]
    public void RecordingBuildsElectrodesLinesAndPlaysItsSamples()
    {
        MainScene.Run("frames 40\nsend Menu ToggleEpilepsy true\nsend Electrodes loadData 0\nframes 1\nsend Electrodes Play\nframes 3\nsend Electrodes Stop\nframes 3\n");
        // The recording creates 75 objects carrying an Electrode component.
        Assert.Equal(75, Engine.Objects.Count(g => g.GetComponent<Electrode>() != null));
        // FC_all_RS.csv: 12 of the 15 pairs above the diagonal weigh more than 0.1.
        Assert.Equal(12, Lines("line"));
        // After the play frames and the stop frames, the counter stands at 6 out of 8 time points.
        Assert.Equal("6", Component<Text>("TimeCounter").text);
        Assert.Equal(" / 8", Component<Text>("MaxTime").text);
        // colorbar_new: the lines by weight, the electrodes by sample (A2: 0, then 106, the scale's red top).
        Assert.True(Engine.Objects.Where(g => g.name == "line").Select(g => g.GetComponent<Vectrosity.LineRecord>().line.material.color).Distinct().Count() > 1);
        Run("send Electrodes SetTimePoint 0\nframes 1\n");
        Color zero = Component<Renderer>("A2").material.color;
        Run("send Electrodes SetTimePoint 3\nframes 1\n");
        // At time point 3, A2 takes the colour bar's red top, which differs from its colour at
        // time point 0.
        Assert.Equal(new Color(1, 0.05f, 0.05f), Component<Renderer>("A2").material.color);
        Assert.NotEqual(zero, Component<Renderer>("A2").material.color);

        Run("send Electrodes OpenFile Data/recordings/epilepsy/example\nframes 2\n");
        // conn_example.csv (FC_diff.csv): 11 of its 15 pairs.
        Assert.Equal(11, Lines("line"));
        // readMatrixDataOnFile adds FC_all_RS.csv's pairs by the same cells: its 12 lines.
        Run("send Electrodes readMatrixDataOnFile Data/recordings/epilepsy/electrodes_coordinates/FC_all_RS.csv\nsend Electrodes readMatrix true\nframes 1\n");
        // 11 lines from the example plus 12 from FC_all_RS.csv gives 23.
        Assert.Equal(23, Lines("line"));

        // The example with its electrodes at y 20 (ep_example.csv's 10), opened while the old ones await destruction.
        string higher = Path.Combine(Path.GetTempPath(), "recording_higher");
        Directory.CreateDirectory(higher);
        foreach (string f in Directory.GetFiles("Data/recordings/epilepsy/example"))
            File.WriteAllText(Path.Combine(higher, Path.GetFileName(f)), File.ReadAllText(f).Replace(",10,", ",20,"));
        Run("send Electrodes OpenFile " + higher + "\nframes 1\n");
        // Any line still drawn at y 10 from the old electrodes would fail this check, so opening
        // the new recording must leave only its own lines.
        Assert.All(Engine.Objects.Where(g => g.name == "line"), g => Assert.All(g.GetComponent<Vectrosity.LineRecord>().line.points3D, p => Assert.Equal(20f, p.y)));
    }

    [Fact]
    public void VasculatureDrawsEveryConnectionAndHidesByScale()
    {
        MainScene.Run("frames 40\nsend Menu ToggleVasculature false\nframes 1\n");
        var vessels = GameObject.Find("vasculature");
        // The vasculature line has 8 points.
        Assert.Equal(8, vessels.GetComponent<Vectrosity.LineRecord>().line.pointCount);
        // The vessels are hidden by scaling to zero, not by deactivating the object.
        Assert.Equal(Vector3.zero, vessels.transform.localScale);
    }

    [Fact]
    public void AnatomicalPlanesHideInSelectModeAndRegionsTakeTheShownMaterial()
    {
        MainScene.Run("frames 2\n");
        Assert.Equal(new Rect(0.76f, 0.56f, 0.1f, 0.4f), Component<Camera>("CameraCoronal").rect);
        // Compared to 3 decimal places because 60/255 is not exact in float.
        Assert.Equal(60 / 255f, Component<Renderer>("PlaneCoronal").material.color.a, 3);
        Assert.True(Component<Renderer>("Minibrain").enabled);
        // SELECT is set for a single frame and then reset; the sagittal camera and plane must
        // still be hidden when checked afterwards.
        InteractionGUI.interaction_mode = InteractionGUI.INTERACTION_MODES.SELECT;
        Run("frames 1\n");
        InteractionGUI.interaction_mode = InteractionGUI.INTERACTION_MODES.NONE;
        Assert.Equal(new Rect(0, 0, 0, 0), Component<Camera>("CameraSagital").rect);
        Assert.Equal(0, Component<Renderer>("PlaneSagital").material.color.a);

        var selector = Component<BrainRegionSelector>("Complete_WhiteMatter");
        // A material built with a null shader serves only as a marker for Assert.Same.
        selector.showRegion = new Material((Shader)null);
        selector.setRigioinVisible("RostralMiddleFrontal", "Right");
        // Right selects the rh. mesh of the region; the lh. mesh keeps a different material.
        Assert.Same(selector.showRegion, Component<Renderer>("rh.pial.DK.rostralmiddlefrontal").material);
        Assert.NotSame(selector.showRegion, Component<Renderer>("lh.pial.DK.rostralmiddlefrontal").material);
    }

    [Fact]
    public void AtlasChoiceReinitialisesTheConnectomeWithThatAtlas()
    {
        MainScene.Run("frames 40\nsend AtlasDropdown SetTalairachAtlas 0\nframes 1\n");
        var connectome = Component<Connectome>("ConnectomeRoot");
        // Dropdown entry 0 makes the Hemisphere atlas object itself the current atlas.
        Assert.Same(connectome.gm.Atlases["Hemisphere"], connectome.currentAtlas);
    }

    [Fact]
    public void StandingOnTile35SwitchesToKinectAndOnTile59BackToKeyboard()
    {
        // Standing User1 at 3 0 4 triggers tile 35, which turns blue and switches the input mode
        // to Kinect.
        var log = MainScene.Run("frames 2\nmove User1 3 0 4\nframes 3\n");
        Assert.Contains("HCI Mode: Kinect", log);
        Assert.Equal(new Color(0, 0, 0.8f), Component<Renderer>("Tile_35").material.color);
        var after = new StringWriter();
        // User1 on tile 59 switches back to keyboard input; User2 placed 0.3 away from User1
        // triggers the collision log.
        new Host(after, false).Run(new StringReader("move User1 4 0 7\nframes 3\nmove User2 4.3 0 7\nframes 2\n"));
        Assert.Equal(HCI_Hub.HCI_MODES.STANDALONE, HCI_Hub.Instance.hciMode);
        lock (after) Assert.Contains("HCI Mode: Keyboard", after.ToString());
        lock (after) Assert.Contains("Collision with User2", after.ToString());
    }

    [Fact]
    public void OverlaysDrawLogosBuildAndClearLinesAndListAreas()
    {
        MainScene.Run("frames 5\nkey E\nframes 1\n");
        Assert.Contains("DrawTexture (48,36,1,1) [logoSpecs]", Engine.GuiDraws);
        // Reflection reads LinesGL's private lp field.
        var lines = typeof(LinesGL).GetField("lp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var gl = Component<LinesGL>("XIM_TrackerCameraCenter");
        // Two vertices for every EdgesTo entry, so an edge listed from both of its ends is drawn
        // twice.
        Assert.Equal(2 * Component<Connectome>("ConnectomeRoot").gm.Nodes.Values.Sum(n => n.EdgesTo.Count), ((Vector3[])lines.GetValue(gl)).Length);
        Run("key Q\nframes 1\n");
        Assert.Empty((Vector3[])lines.GetValue(gl));
        // The instruction overlay lists six areas.
        Assert.Equal(6, Component<InstructionAreas>("InstructionAreas").areaList.Count);
    }
}
