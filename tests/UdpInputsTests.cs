using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main scene's UDP inputs, fed with datagrams sent to their ports on this machine.</summary>
public class UdpInputsTests
{
    static GraphModel Model => GameObject.Find("CE").GetComponent<CompositionEngine>().cc.CurrentGV.gm;
    static Color NodeColour(int id) => GameObject.Find("node_" + id).GetComponent<Renderer>().material.color;
    static string SearchField => GameObject.Find("SearchInputField").GetComponent<InputField>().text;

    /// <summary>Sends each datagram and runs a few frames of the main scene once its listener had time to take it.</summary>
    static string Send(int port, params string[] datagrams)
    {
        var log = new StringWriter();
        using (var client = new UdpClient())
            foreach (string d in datagrams)
            {
                client.Send(Encoding.ASCII.GetBytes(d), d.Length, "127.0.0.1", port);
                Thread.Sleep(500); // each listener keeps one message, so the next must not come before it is taken
                new Host(log, false).Run(new StringReader("frames 2\n"));
            }
        lock (log) return log.ToString();
    }

    static string Receive(UdpClient listener)
    {
        var from = new IPEndPoint(IPAddress.Any, 0);
        return Encoding.ASCII.GetString(listener.Receive(ref from));
    }

    [Fact]
    public void NodeActivityDatagramColoursTheNodes()
    {
        MainScene.Run("frames 10\n");
        Model.Nodes[998].myColor = Color.black;
        Send(9901, "t," + string.Join(",", Enumerable.Repeat("0.25", 998)));
        var gp = GameObject.Find("ConnectomeRoot").GetComponent<NeuroscienceOldGeometryProvider>();
        Assert.Equal(gp.readColorWheelActivity(0.25f), Model.Nodes[998].myColor);
    }

    [Fact]
    public void FourMatlabDatagramsMakeOneColourMessageAndACommandCarriesItsParameter()
    {
        MainScene.Run("frames 10\n");
        Texture2D heatMap = VisualizationProperties.sHeatMap;
        Send(9092, "0 ", "1 ", "2 ");
        Assert.NotEqual(heatMap.GetPixel(0, 0), Model.Nodes[1].myColor);
        Send(9092, "3");
        Assert.Equal(heatMap.GetPixel(0, 0), Model.Nodes[1].myColor);
        Assert.Equal(heatMap.GetPixel(heatMap.width - 1, 0), Model.Nodes[4].myColor);

        using (var matlab = new UdpClient(new IPEndPoint(IPAddress.Loopback, 9091)))
        {
            matlab.Client.ReceiveTimeout = 5000;
            MatlabListenerUDP.sendCommandToMatlab("M", "7");
            Assert.Equal("M 7", Receive(matlab));
        }
    }

    [Fact]
    public void WiiMotePointsGrabsAndTypesASearchOnItsKeyboard()
    {
        MainScene.Run("frames 10\nkey 4\nframes 2\n");
        var target = new Vector2(480, 540);
        float before = Vector2.Distance(target, HCI_Hub.Instance.controllers.pointer_select);
        Send(6909, "0.25:0.5:1.00:0.00:0.00:0.5:0.5:0.00");
        // The pointer moves toward the IR point at the pointer speed.
        Assert.True(Vector2.Distance(target, HCI_Hub.Instance.controllers.pointer_select) < before);
        Assert.Equal(CompositionEngine.HAND_STATES_SELECTION.GRAB, CompositionEngine.handStateSelection);
        Send(6909, "0.5:0.5:0.00:0.00:1.00:0.5:1.0:0.00"); // Z with the stick forward zooms
        Assert.Equal(0.2f, HCI_Hub.Instance.controllers.z_axis);

        // B held: stick up picks the "e o t a" circle, centre opens it, up and centre type "e".
        Send(6909, "0.5:0.5:0.00:1.00:0.00:0.5:0.9:0.00", "0.5:0.5:0.00:1.00:0.00:0.5:0.5:0.00",
            "0.5:0.5:0.00:1.00:0.00:0.5:0.9:0.00", "0.5:0.5:0.00:1.00:0.00:0.5:0.5:0.00");
        Assert.Equal("e", GameObject.Find("GUI").GetComponent<Legend>().stringToEdit);
        Send(6909, "0.5:0.5:0.00:0.00:0.00:0.5:0.5:0.00");
        Assert.Equal("e", SearchField);
        Assert.Null(GameObject.Find("NaturalKeyboard")); // hidden with B up

        // A message is handled once: a mouse grab in keyboard mode is not undone by the last one.
        new Host(new StringWriter(), false).Run(new StringReader("key 1\nframes 2\nbutton 0 down\nframes 3\n"));
        Assert.Equal(CompositionEngine.HAND_STATES_SELECTION.GRAB, CompositionEngine.handStateSelection);
    }

    [Fact]
    public void IPadRemoteDrivesNoiseSoundInputModeAndSearch()
    {
        MainScene.Run("frames 10\n");
        int port = int.Parse(ConfigurationManager.currentConfig.getSetting("iPadPort"));
        string log = Send(port, "noise:on", "remoteCommand:sonification:left", "remoteCommand:sonification:switch",
            "remoteCommand:controls:kinect", "remoteCommand:search:any:memory");
        Assert.True(Model.Nodes[1].AllowPerlin);
        Assert.True(GameObject.Find("frontal_left_area").GetComponent<AudioSource>().isPlaying);
        Assert.False(GameObject.Find("frontal_right_area").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(HCI_Hub.HCI_MODES.SSI_KINECT_POINTING, HCI_Hub.Instance.hciMode);
        Assert.Contains("my message: on", log);
        Assert.Equal("memory", SearchField);
    }

    [Fact]
    public void IqrColoursNodesWithTheLatestValueAndSendsToTheSetAddress()
    {
        MainScene.Run("frames 10\n");
        using (var client = new UdpClient())
            client.Send(Encoding.ASCII.GetBytes("n1:1;n1:1e-12;n2:1;"), 19, "127.0.0.1", 61000);
        Thread.Sleep(500);
        Engine.Frame();
        Assert.Equal(new Color(0, 0, 1), NodeColour(1));
        Assert.Equal(new Color(1, 0, 0), NodeColour(2));

        using (var iqr = new UdpClient(new IPEndPoint(IPAddress.Loopback, 5444)))
        {
            iqr.Client.ReceiveTimeout = 5000;
            IQRBridge.SendNodeActivity(0.5f, new[] { "3" });
            Assert.Equal("cmd:param;itemType:NEURON;itemID:n3;paramID:probability;value:0.5;\r\n", Receive(iqr));
        }
    }
}
