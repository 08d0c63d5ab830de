/*
 * Tests the sound output. The scene sends OSC messages over UDP to port 9000, and OSC messages
 * received on UDP port 8000 control the area audio sources. The tests also cover the activity clip
 * chosen for a given level and the node each sonification tour selects. Packets are built and
 * parsed by hand in the OSC layout: an address padded with zeros to a multiple of 4 bytes, a type
 * tag, then a big-endian float.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The sound: OSC to PD (Config.xml's pdPort, 9000) and from the tablet (UDP 8000).</summary>
public class SonificationTests
{
    static void Frames(string commands) => new Host(new StringWriter(), false).Run(new StringReader(commands));

    static AudioSource Audio(string name) => GameObject.Find(name).GetComponent<AudioSource>();

    [Fact]
    public void StreamSendsPositionAreaBeepActivityAndLesionToPd()
    {
        var addresses = new HashSet<string>();
        // The socket is bound before the scene runs, so datagrams sent during the run wait in its
        // buffer. The loop below drains only what has arrived by then.
        using (var pd = new UdpClient(new IPEndPoint(IPAddress.Loopback, 9000)))
        {
            MainScene.Run("frames 3\nkey J\nframes 2\nsend ConnectomeRoot StartRealTimeSimulation 5\nframes 2\nsend ConnectomeRoot StopRealTimeSimulation\n");
            GameObject.Find("Sonification").GetComponent<Sonification>().SetSonificationController("simulatelession", 1);
            var from = new IPEndPoint(IPAddress.Any, 0);
            while (pd.Available > 0)
            {
                byte[] b = pd.Receive(ref from);
                // An OSC address ends at its first zero byte.
                addresses.Add(Encoding.ASCII.GetString(b, 0, System.Array.IndexOf(b, (byte)0)));
            }
        }
        foreach (string a in new[] { "/ratio", "/theta", "/phi", "/current/area", "/beep", "/activity", "/simulator/lession/true" })
            Assert.Contains(a, addresses);
    }

    [Fact]
    public void TabletPlaysTheChosenHemisphereAndSetsVolumes()
    {
        MainScene.Run("frames 2\n");
        using (var tablet = new UdpClient())
            foreach (var m in new (string, float)[] { ("/audio/toggle3", 1), ("/audio/toggle1", 1), ("/audio/fader2", 0.25f) })
            {
                // BitConverter gives the machine's byte order. Reversing it yields the big-endian
                // float OSC needs on a little-endian machine.
                byte[] a = Encoding.ASCII.GetBytes(m.Item1), v = System.BitConverter.GetBytes(m.Item2).Reverse().ToArray();
                // Pads with 4 - len % 4 zero bytes, always at least one. For example, the 14-byte
                // "/audio/toggle3" gets 2, making 16. The next four bytes are the type tag ",f"
                // padded to four.
                byte[] packet = a.Concat(new byte[4 - a.Length % 4]).Concat(new byte[] { 44, 102, 0, 0 }).Concat(v).ToArray();
                tablet.Send(packet, packet.Length, "127.0.0.1", 8000);
                // Two frames run after each message, so the messages take effect in order.
                Frames("frames 2\n");
            }
        Assert.True(Audio("occipital_right_area").isPlaying);
        Assert.False(Audio("occipital_left_area").isPlaying);
        Assert.Equal(0.25f, Audio("temporal_right_area").volume);
    }

    [Fact]
    public void HighActivityPlaysTheLastClip()
    {
        MainScene.Run("frames 2\nsend ActivitySound Play 0.9\n");
        Assert.Equal("peak", Audio("ActivitySound").clip.name);
        Assert.True(Audio("ActivitySound").isPlaying);
    }

    [Fact]
    public void TourSelectsEachLandmarksNodeAndSkipsAMissingOne()
    {
        MainScene.Run("frames 2\n", "sonification");
        var tour = GameObject.Find("SonificationTour").GetComponent<SonificationExp>();
        // Clearing the reference regions of landmarks 0 and 15 makes the tour skip them. Single
        // then requires the selected node to belong to exactly one of landmarks 1 and 16.
        tour.Landmarks[0].referenceRegion = tour.Landmarks[15].referenceRegion = null;
        Frames("key Space\nframes 610\n");
        int node = GraphMLView.CurrentNodeSelected;
        var shown = new[] { tour.Landmarks[1], tour.Landmarks[16] }.Single(l => l.referenceRegion.GetComponent<ReferenceRegion>().GetNodeToRegion() == node);
        // The camera's reset position must equal the shown landmark's CorrectPosition.
        Assert.Equal(shown.CorrectPosition(), GameObject.Find("XIM_TrackerCameraCenter").GetComponent<CameraNavigation>().resetPosition);
        Assert.True(GameObject.Find("Sonification").GetComponent<Sonification>().sendCoordinates);
    }

    [Fact]
    public void SecondTourVisitsALandmarkAtSubregionLevel()
    {
        MainScene.Run("frames 2\nkey Space\nframes 305\n", "sonification2");
        var tour = GameObject.Find("SonificationTour").GetComponent<SonificationExp2>();
        // sort[0] is the index of the first landmark the tour visits.
        var shown = tour.Landmarks[tour.sort[0]];
        Assert.Equal(shown.referenceRegion.GetComponent<ReferenceRegion>().GetNodeToRegion(), GraphMLView.CurrentNodeSelected);
        Assert.Equal(InteractionGUI.NAVIGATION_LEVEL.SUBREGION, InteractionGUI.navigation_level);
    }
}
