using System;
using System.IO;
using Xunit;

// The engine stand-in's scene is static, so the tests run one at a time, in one collection,
// whose order stays the same from run to run.
[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly, DisableTestParallelization = true)]

/// <summary>The Unity project folder, where the start runs and ./Assets resolves.</summary>
static class ProjectFolder
{
    public static readonly string Path = Find();

    static string Find()
    {
        var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!Directory.Exists(System.IO.Path.Combine(dir.FullName, "001_UnityEngine", "Assets")))
            dir = dir.Parent ?? throw new DirectoryNotFoundException("No 001_UnityEngine/Assets above " + AppDomain.CurrentDomain.BaseDirectory);
        return System.IO.Path.Combine(dir.FullName, "001_UnityEngine");
    }

    /// <summary>Works from the project folder, as the README's start command does.</summary>
    public static void Enter() => Directory.SetCurrentDirectory(Path);
}

/// <summary>The player's main scene, run through its Host with the given commands.</summary>
static class MainScene
{
    public static string Run(string commands, string scene = "main")
    {
        ProjectFolder.Enter();
        // A new process would start the scene state machine afresh.
        CompositionEngine.currentScene = CompositionEngine.SCENE_STATES.START;
        CompositionEngine.handStateSelection = CompositionEngine.HAND_STATES_SELECTION.DEFAULT;
        CompositionEngine.handStateNav = CompositionEngine.HAND_STATES_NAV.DEFAULT;
        CompositionEngine.MatlabMsg = string.Empty;
        LoadSimulation.waitingForNodeSelection = false;
        GraphModel.SimulationRunning = GraphModel.MatlabColors = false;
        GraphMLView.CurrentNodeSelected = GraphMLView.CurrentNodeGaze = -1;
        Selection.currentStatus = Selection.States.NAVIGATION;
        var output = new StringWriter();
        var host = new Host(output, realTime: false);
        Scenes.Build(scene);
        host.Run(new StringReader(commands));
        lock (output) return output.ToString(); // the scripts' threads may still log
    }
}
