using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainSceneTests
{
    [Fact]
    public void MainSceneReachesNeuroscienceWithTheConnectomeNodesAndEdges()
    {
        ProjectFolder.Enter();
        var output = new StringWriter();
        var host = new Host(output, realTime: false);
        Scenes.Build("main");
        host.Run(new StringReader("frames 240\n"));

        Assert.Equal(CompositionEngine.SCENE_STATES.NEUROSCIENCE, CompositionEngine.currentScene);
        Transform root = GameObject.Find("ConnectomeRoot").transform;
        Assert.Equal(998, root.GetComponentsInChildren<Transform>(true).Count(t => t.name.StartsWith("node_")));
        Assert.Contains(Engine.Objects, g => g.GetComponent<Vectrosity.LineRecord>() != null);
    }
}
