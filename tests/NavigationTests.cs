/*
 * Checks camera and pointer navigation in the main scene: keyboard movement, orbiting with the
 * right button, scripted pivot moves, hovering over and grabbing nodes, WiiMote pointer smoothing
 * and helper objects that follow the rig. PointAtLeftmostNode projects every ConnectomeRoot child
 * through Camera.main, puts the mouse on the leftmost one and returns its number, which the hover
 * and grab tests compare with the selection state. The pivot is the Navigation transform, and the
 * rig is XIM_TrackerCameraCenter.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NavigationTests
{
    static void Run(string commands) => new Host(new StringWriter(), false).Run(new StringReader(commands));
    static Transform Find(string name) => GameObject.Find(name).transform;

    /// <summary>The leftmost node on the screen, under the mouse.</summary>
    static int PointAtLeftmostNode()
    {
        // Children of ConnectomeRoot are named by node number, which is why int.Parse on the name
        // works below.
        Transform node = Find("ConnectomeRoot").Cast<Transform>().OrderBy(t => Camera.main.WorldToScreenPoint(t.position).x).First();
        // Aims at the first child's position instead of the parent's.
        Vector3 p = Camera.main.WorldToScreenPoint(node.GetChild(0).position);
        // Invariant formatting keeps '.' as the decimal mark in the script, whatever the current
        // culture.
        Run(System.FormattableString.Invariant($"mouse {p.x} {p.y}\nframes 3\n"));
        return int.Parse(node.name);
    }

    [Fact]
    public void WAndDMoveTheRigAndTheRightButtonOrbitsIt()
    {
        MainScene.Run("frames 5\nhold W\nframes 10\nrelease W\nhold D\nframes 10\n");
        // Ten frames of W move the pivot 100 to 160 units from the origin, and D then moves the
        // rig sideways to x above 0.5.
        Assert.InRange(Find("Navigation").position.magnitude, 100, 160);
        Assert.True(Find("XIM_TrackerCameraCenter").localPosition.x > 0.5f);

        // Dragging 440 pixels right with the right button orbits the pivot and sets the ROTATE
        // state.
        Run("release D\nmouse 960 540\nbutton 1 down\nframes 2\nmouse 1400 540\nframes 10\n");
        Assert.Equal(Selection.States.ROTATE, Selection.currentStatus);
        Assert.True(Find("Navigation").position.x > 10);
        Run("button 1 up\nframes 2\n");
        Assert.NotEqual(Selection.States.ROTATE, Selection.currentStatus);
    }

    [Fact]
    public void ResetPositionMovesThePivotThereAndGivesControlBack()
    {
        MainScene.Run("frames 2\n");
        var navigation = Find("XIM_TrackerCameraCenter").GetComponent<CameraNavigation>();
        navigation.ResetPosition(new Vector3(0, 36, 200));
        Run("frames 30\n");
        // Within 30 frames the pivot reaches the given position exactly, and movingCam turns off,
        // which returns control to the user.
        Assert.Equal(new Vector3(0, 36, 200), Find("Navigation").position);
        Assert.False(navigation.movingCam);

        // Turning right orbits about the vertical.
        navigation.rotateRight();
        Assert.Equal(36, Find("Navigation").position.y, 3);

        // A new target: the pivot goes to the given start and faces that target.
        navigation.SetTarget(new Vector3(20, 0, 0), new Vector3(20, 36, 160));
        Run("frames 30\n");
        Transform pivot = Find("Navigation");
        Assert.True(Vector3.Angle(pivot.forward, new Vector3(20, 0, 0) - pivot.position) < 0.1f);
    }

    [Fact]
    public void TheNodeUnderTheMouseIsHoveredAndTheTooltipShowsIt()
    {
        MainScene.Run("frames 120\n");
        int node = PointAtLeftmostNode();
        GraphModel.Node n = GameObject.Find("CE").GetComponent<CompositionEngine>().cc.CurrentGV.gm.Nodes[node];
        // Hovering sets both the selected node and the hovered region to those of the node under
        // the mouse.
        Assert.Equal(node, GraphMLView.CurrentNodeSelected);
        Assert.Equal(n.currentRegionIndex, Selection.currentOverRegion);
        Assert.Equal("Talaraich: <b>" + n.regionTalairach + "</b>", Find("RegionTalairach_txt").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void LeftButtonGrabsTheNodeAndLegendShowsOnlyItsNetwork()
    {
        MainScene.Run("frames 120\n");
        int node = PointAtLeftmostNode();
        Run("button 0 down\nframes 2\n");
        var nodes = GameObject.Find("CE").GetComponent<CompositionEngine>().cc.CurrentGV.gm.Nodes;
        string saved = Path.Combine(ProjectFolder.Path, "Assets", "Saved_data.csv");
        // After the grab, only the grabbed node shows its network.
        Assert.Equal(new[] { node }, nodes.Keys.Where(k => nodes[k].iShowMyNetwork));
        // The grabbed node's number is written to Saved_data.csv between commas; the file is
        // deleted afterwards.
        Assert.Contains("," + node + ",", File.ReadAllText(saved));
        File.Delete(saved);
        Run("button 0 up\nframes 2\n");
        Assert.Equal(CompositionEngine.HAND_STATES_SELECTION.DEFAULT, CompositionEngine.handStateSelection);
    }

    [Fact]
    public void WiiMotePointerMovesByThePointerSpeed()
    {
        MainScene.Run("mouse 960 540\nframes 2\nkey 4\nframes 2\n");
        var ce = GameObject.Find("CE").GetComponent<CompositionEngine>();
        ce.SetPointerSpeed(HCI_Hub.POINTER_SPEED.LOW);
        ce.WiiMote.IR_X = 0;
        Run("frames 1\n");
        // Two frames at 1/60 of the way each.
        Assert.Equal(HCI_Hub.HCI_MODES.WIIMOTE, HCI_Hub.Instance.hciMode);
        // With IR_X at 0 the pointer starts at 960 and moves 1/60 of the way per frame: 960 ×
        // (59/60)² ≈ 928.3, compared at precision 0.
        Assert.Equal(960 * (59 / 60f) * (59 / 60f), HCI_Hub.Instance.controllers.pointer_select.x, 0);
    }

    [Fact]
    public void ViewHelpersFollowFaceAndSpinAndTheNavButtonSwitches()
    {
        MainScene.Run("frames 2\nmouse 960 540\nbutton 1 down\nframes 2\nmouse 1400 700\nframes 10\nbutton 1 up\nsend NavSelector ActivateNavigation\nframes 1\n");
        Transform rig = Find("XIM_TrackerCameraCenter");
        // RigFollower sits on the rig, FacingLabel faces along the rig's position vector, and
        // RigLabel points the way the pivot faces.
        Assert.Equal(rig.position, Find("RigFollower").position);
        Assert.True(Vector3.Angle(Find("FacingLabel").forward, rig.position) < 1);
        Assert.True(Vector3.Angle(Find("Navigation").forward, Find("RigLabel").forward) < 0.1f);
        Assert.NotEqual(Quaternion.identity, Find("Spinner").rotation);
        // ActivateNavigation sets navigation status and leaves the SELECT button clickable, so the
        // user can switch back.
        Assert.Equal(HCI_Hub.NAV_STATUS.NAV, HCI_Hub.navStatus);
        Assert.True(Find("SELECT").GetComponent<UnityEngine.UI.Button>().interactable);
    }
}
