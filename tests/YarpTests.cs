/*
 * Tests the YARP layer. One test writes a 60-value bottle to the port the KinectListener connects
 * from and waits for its event. The other checks how a Bottle parses and prints text.
 */
using System.Threading;
using UnityEngine;
using Xunit;

public class YarpTests
{
    [Fact]
    public void KinectListenerRaisesSkeletonDataWithTheBottleWrittenToItsSource()
    {
        Engine.Reset();
        var listener = new GameObject("Sensors").AddComponent<KinectListener>();
        Engine.Frame(); // Start opens /ce/kinect/skeleton/in and connects /ssi/kinect/skeleton/out to it

        Bottle received = null;
        var arrived = new ManualResetEventSlim();
        // The event lets the test block for up to ten seconds until the bottle arrives, instead of
        // running frames and polling.
        listener.kinectSkeletonData += b => { received = b; arrived.Set(); };

        var sensor = new Port();
        Assert.True(sensor.open("/ssi/kinect/skeleton/out"));
        // The finally block closes both ends even when an assertion fails.
        try
        {
            var skeleton = new Bottle();
            // Values run 0.5, 1.5 … 59.5, so checking the size and the first and last values shows
            // that count and order survived the trip.
            for (int i = 0; i < 60; i++) skeleton.addDouble(i + 0.5); // 20 joints, x y z each
            Assert.True(sensor.write(skeleton));

            Assert.True(arrived.Wait(10000), "kinectSkeletonData was not raised");
            Assert.Equal(60, received.size());
            Assert.Equal(0.5, received.get(0).asDouble());
            Assert.Equal(59.5, received.get(59).asDouble());
        }
        finally
        {
            sensor.close();
            Object.DestroyImmediate(listener.gameObject); // OnDestroy closes the listener's ports
        }
    }

    [Fact]
    public void BottleTextIsYarps()
    {
        var b = new Bottle("1 2.5 \"two words\" R_Grabbed");
        // The quoted phrase is one element, which gives four.
        Assert.Equal(4, b.size());
        Assert.Equal(1, b.get(0).asInt());
        Assert.Equal("1", b.get(0).toString());
        Assert.Equal(2.5, b.get(1).asDouble());
        Assert.Equal("two words", b.get(2).toString());
        Assert.Equal("R_Grabbed", b.get(3).toString());
        Assert.Equal("1 2.5 \"two words\" R_Grabbed", b.toString());
        Assert.Equal(0.0, b.get(60).asDouble()); // past the end: nothing, not an exception
    }
}
