/*
 * Receives Kinect skeleton frames and gesture messages over two YARP ports, each served by its own
 * blocking reader thread that raises the bottles as events. Start sets up the skeleton port and
 * thread before the gesture port and thread, all inside one try block. If an exception happens
 * part way, the later setup is left undone and the error is only logged. OnDestroy clears run,
 * aborts both threads, closes both ports and calls Network.fini. Event handlers run on the reader
 * threads, not on Unity's main thread.
 */
using UnityEngine;
using System;
using System.Threading;

public class KinectListener : MonoBehaviour
{
    private BufferedPortBottle kinectSkeletonPort;
    private BufferedPortBottle kinectGesturesPort;
    private Thread skeletonThread;
    private Thread kinectGesturesThread;
    private bool run = true;

    public event KinectEventHandler kinectSkeletonData;
    public event KinectEventHandler kinectGestureEvent;

    private string kinectRawValues;

    // Use this for initialization
    void Start()
    {

        try
        {
            Network.init();

            //Skeleton Input Port
            kinectSkeletonPort = new BufferedPortBottle();
            bool status = kinectSkeletonPort.open("/ce/kinect/skeleton/in");
            NetworkBase.connect("/ssi/kinect/skeleton/out", "/ce/kinect/skeleton/in");

            skeletonThread = new Thread(listenSkeletonThread);
            skeletonThread.Name = "Kinect Skeleton YARP listen thread";
            skeletonThread.Start();


            //Kinect Gestures Input Port

            kinectGesturesPort = new BufferedPortBottle();
            status = kinectGesturesPort.open("/ce/kinect/gestures/in");
            // The gesture port is fed from the right glove grab output, so gesture events carry
            // whatever that stream sends.
            NetworkBase.connect("/ssi/glove/right_grab/out", "/ce/kinect/gestures/in");

            kinectGesturesThread = new Thread(listenKinectGesturesThread);
            kinectGesturesThread.Name = "Kinect YARP listen thread";
            kinectGesturesThread.Start();

        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    void OnDestroy()
    {
        // Clearing run only ends a loop between reads. A thread blocked in read(true) keeps
        // waiting, so each thread is also aborted.
        run = false;
        if (skeletonThread != null)
        {
            skeletonThread.Abort();
        }

        if (kinectGesturesThread != null)
        {
            kinectGesturesThread.Abort();
        }

        if (kinectSkeletonPort != null)
        {
            kinectSkeletonPort.close();
        }
        if (kinectGesturesPort != null)
        {
            kinectGesturesPort.close();
        }
        Network.fini();
    }

    #region Yarp listener threads
    private void listenSkeletonThread()
    {
        while (run)
        {

            try
            {
                Bottle inputBottle;
                // read(true) blocks until a bottle arrives.
                inputBottle = kinectSkeletonPort.read(true);
                // A frame is processed only when kinectSkeletonData has a subscriber; otherwise it
                // is read and dropped.
                if (inputBottle != null && kinectSkeletonData != null)
                {
                    // Reads elements 0 through 59 into a semicolon-separated string, which is
                    // reset to empty at index 59, so the string is empty after each frame. The
                    // handler receives the bottle itself.
                    for (int i = 0; i <= 59; i++)
                    {
                        kinectRawValues += inputBottle.get(i).asDouble().ToString() + ";";
                        if (i == 59)
                            this.kinectRawValues = string.Empty;
                    }
                    kinectSkeletonData(inputBottle);
                }
            }
            catch (Exception exc)
            {
                Debug.Log(exc.ToString());
            }

        }

    }

    private void listenKinectGesturesThread()
    {
        while (run)
        {
            try
            {
                Bottle inputBottle;
                inputBottle = kinectGesturesPort.read(true);
                if (inputBottle != null)
                {
                    if (kinectGestureEvent != null)
                    {
                        kinectGestureEvent(inputBottle);
                    }
                }
            }
            catch (System.Exception exc)
            {
                Debug.Log(exc.ToString());
            }
        }
    }

    #endregion
}
