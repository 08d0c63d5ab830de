/*
 * Runs the whole main scene through MainScene.Run and later Host scripts. It checks the state
 * reached after start-up, the keyboard shortcuts, the help overlay, the F8 mesh toggle, PNG
 * capture and the quit button. Results are read from static fields, the list of GUI draws,
 * component flags and the Host's log, which is read under a lock on the writer.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainSceneTests
{
    static T Component<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void MainSceneReachesNeuroscienceWithTheConnectomeNodesAndEdges()
    {
        MainScene.Run("frames 240\n");

        Assert.Equal(CompositionEngine.SCENE_STATES.NEUROSCIENCE, CompositionEngine.currentScene);
        Transform root = GameObject.Find("ConnectomeRoot").transform;
        // Passing true also counts inactive transforms, so all 998 node objects must exist whether
        // or not they are shown.
        Assert.Equal(998, root.GetComponentsInChildren<Transform>(true).Count(t => t.name.StartsWith("node_")));
        // A Vectrosity line other than vasculature must exist, meaning the connectome's edges have
        // been drawn.
        Assert.Contains(Engine.Objects, g => g.GetComponent<Vectrosity.LineRecord>() != null && g.name != "vasculature");
    }

    [Fact]
    public void KeysSwitchDisplaysGuiFloorCameraInputModeAndSimulation()
    {
        MainScene.Run("frames 5\nkey X\nframes 2\n");
        var ce = Component<CompositionEngine>("CE");
        // X switches to the XIM display: its label is drawn and its environment replaces the
        // desktop one.
        Assert.Equal(CompositionEngine.DISPLAY_TYPE.XIM, ce.xim);
        Assert.Contains("Label (120,972,200,30) \"XIM\"", Engine.GuiDraws);
        Assert.True(ce.environmentGO.activeSelf);
        Assert.False(ce.environmentDesktopGO.activeSelf);

        new Host(new StringWriter(), false).Run(new StringReader("key Z\nframes 2\n"));
        // Z reverses X, turning the desktop environment back on and the XIM one off.
        Assert.Equal(CompositionEngine.DISPLAY_TYPE.DESKTOP, ce.xim);
        Assert.True(ce.environmentDesktopGO.activeSelf);
        Assert.False(ce.environmentGO.activeSelf);

        // G hides the GUI with the desktop's environment.
        new Host(new StringWriter(), false).Run(new StringReader("key G\nkey F11\nkey 2\nframes 2\n"));
        Assert.False(Component<Legend>("GUI").enabled);
        Assert.False(ce.environmentDesktopGO.activeSelf);
        // After G, F11 and 2 are pressed together, the GUI is disabled, the desktop environment is
        // hidden, cf is active and the input mode is SSI_KINECT_POINTING.
        Assert.True(ce.cf.activeSelf);
        Assert.Equal(HCI_Hub.HCI_MODES.SSI_KINECT_POINTING, HCI_Hub.Instance.hciMode);

        var log = new StringWriter();
        new Host(log, false).Run(new StringReader("key F1\nframes 2\nkey Space\nframes 2\nkey Escape\nframes 2\n"));
        // F1 loads the resting-state brain, Space starts its simulation and Escape asks the engine
        // to quit.
        lock (log) Assert.Contains("Loaded: Healthy_brain_resting_state", log.ToString());
        lock (log) Assert.Contains("running simulation", log.ToString());
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void HelpOverlayShowsTheKeysOnH()
    {
        MainScene.Run("frames 5\nkey H\nframes 2\n");
        Assert.Contains(Engine.GuiDraws, d => d.EndsWith("\"H - Show / Hides this help\""));
    }

    [Fact]
    public void F8HidesTheMeshAndShowsItAgain()
    {
        MainScene.Run("frames 2\nkey F8\nframes 2\n");
        var mesh = Component<MeshRenderer>("Complete_Mesh");
        Assert.False(mesh.enabled);
        new Host(new StringWriter(), false).Run(new StringReader("key F8\nframes 2\n"));
        Assert.True(mesh.enabled);
    }

    [Fact]
    public void RightControlSavesOnePngAFrameUntilPressedAgain()
    {
        MainScene.Run("frames 2\nkey RightControl\nframes 3\nkey RightControl\nframes 3\n");
        // Single requires exactly one capture folder under screenshots.
        string folder = Directory.GetDirectories(Path.Combine(ProjectFolder.Path, "screenshots")).Single();
        string[] shots = Directory.GetFiles(folder, "*.png");
        byte[] first = File.ReadAllBytes(shots[0]);
        // The folder is deleted before the asserts so that a failing check does not leave files
        // behind for the next run.
        Directory.Delete(Path.Combine(ProjectFolder.Path, "screenshots"), true);
        // Three frames pass between the two presses; the range from 3 to 6 also allows captures
        // made on the frames where a key is pressed.
        Assert.InRange(shots.Length, 3, 6);
        // Every PNG file starts with these four signature bytes.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, first.Take(4));
    }

    [Fact]
    public void QuitButtonQuits()
    {
        MainScene.Run("frames 2\nsend QuitButton Quit\nframes 2\n");
        Assert.True(Engine.QuitRequested);
    }
}
