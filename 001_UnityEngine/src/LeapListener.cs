/*
 * Receives three Leap streams over YARP: hand position, pointer direction and gestures. Each
 * stream has its own input port and a dedicated thread that blocks on read and forwards every
 * bottle to the matching event. Start sets up the ports one after another inside a single try
 * block, so if an earlier step throws, the later ports and threads are never created and the error
 * is only logged. OnDestroy clears run, aborts all three threads, then closes the ports and shuts
 * down the network. Subscribers are called on these worker threads.
 */
using UnityEngine;
using System;
using System.Threading;

public class LeapListener : MonoBehaviour
{
    private BufferedPortBottle leapStreamHandPort;
    private BufferedPortBottle leapStreamPointerPort;
    private BufferedPortBottle leapGesturePort;
    private Thread leapStreamHandThread;
    private Thread leapStreamPointerThread;
    private Thread leapGestureThread;
    /// <summary>
    /// All three reader threads share this flag. Setting it to false stops each loop only once its
    /// current read returns.
    /// </summary>
    private bool run = true;

    public event LeapEventHandler leapStreamHand;
    public event LeapEventHandler leapStreamPointer;
    public event LeapEventHandler leapGesture;

    // Use this for initialization
    void Start()
    {
        try
        {
            Network.init();

            //Leap Input Ports

            //Leap Hand (position)
            leapStreamHandPort = new BufferedPortBottle();
            bool status = leapStreamHandPort.open("/ce/leap/stream/nav/in");
            NetworkBase.connect("/leap/stream/nav/out", "/ce/leap/stream/nav/in");

            leapStreamHandThread = new Thread(ListenLeapStreamHandThread);
            leapStreamHandThread.Name = "Leap YARP listen thread";
            leapStreamHandThread.Start();



            //Leap Pointer (direction)
            leapStreamPointerPort = new BufferedPortBottle();
            status = leapStreamPointerPort.open("/ce/leap/stream/pointer/in");

            NetworkBase.connect("/leap/stream/pointer/out", "/ce/leap/stream/pointer/in");

            leapStreamPointerThread = new Thread(ListenLeapStreamPointerThread);
            leapStreamPointerThread.Name = "Leap YARP listen thread";
            leapStreamPointerThread.Start();


            //Leap gestures

            leapGesturePort = new BufferedPortBottle();
            status = leapGesturePort.open("/ce/leap/gesture/in");

            NetworkBase.connect("/leap/gesture/out", "/ce/leap/gesture/in");

            leapGestureThread = new Thread(listenGestureThreadThread);
            leapGestureThread.Name = "Leap YARP listen thread";
            leapGestureThread.Start();

        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    void OnDestroy()
    {
        run = false;
        // A thread blocked in read(true) would not see run change until another bottle arrived, so
        // the threads are aborted. They are stopped before their ports are closed.
        if (leapStreamHandThread != null) leapStreamHandThread.Abort();
        if (leapStreamPointerThread != null) leapStreamPointerThread.Abort();
        if (leapGestureThread != null) leapGestureThread.Abort();


        if (leapStreamHandPort != null) leapStreamHandPort.close();
        if (leapStreamPointerPort != null) leapStreamPointerPort.close();
        if (leapGesturePort != null) leapGesturePort.close();

        Network.fini();
    }

    #region Yarp listener threads

    // Listens Leap raw joints values from the stream port
    private void ListenLeapStreamHandThread()
    {
        while (run)
        {
            try
            {
                Bottle hand;
                // Blocks until a hand bottle arrives; a null result is skipped.
                hand = leapStreamHandPort.read(true);
                if (hand != null)
                {
                    if (leapStreamHand != null)
                    {
                        // The raw bottle is passed on unchanged, and the handler is left to parse
                        // the joint values.
                        leapStreamHand(hand);
                    }
                }
            }
            catch (System.Exception e)
            {
                // A failed read or a handler exception is logged, and the loop continues with the
                // next read.
                Debug.Log(e.ToString());
            }
        }
    }

    // Listens Leap raw joints values from the stream port
    private void ListenLeapStreamPointerThread()
    {
        while (run)
        {
            try
            {
                Bottle pointer;
                pointer = leapStreamPointerPort.read(true);
                if (pointer != null)
                {
                    if (leapStreamPointer != null)
                    {
                        // Pointer bottles are forwarded the same way as hand bottles, on this
                        // thread.
                        leapStreamPointer(pointer);
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
    }

    private void listenGestureThreadThread()
    {
        while (run)
        {
            try
            {
                Bottle inputBottle;
                inputBottle = leapGesturePort.read(true);
                if (inputBottle != null)
                {
                    if (leapGesture != null)
                    {
                        // Gesture bottles go to leapGesture; with no subscriber they are read and
                        // dropped.
                        leapGesture(inputBottle);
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
