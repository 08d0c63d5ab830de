/*
 * Watches a YARP heatmap port and raises gazeRegion whenever any message arrives on it. Start
 * opens the port, connects it to the heatmap output and starts a polling thread. OnApplicationQuit
 * stops the loop, aborts the thread, closes the port and shuts down the network.
 */
using UnityEngine;
using System;
using System.Threading;


public class GazeListener : MonoBehaviour
{
    BufferedPortBottle inPort;
    private Thread lThread;

    public event GazeEventHandler gazeRegion;

    private bool run = true;

    /// <summary>
    /// True when the input port opened; it is public so other code can inspect it.
    /// </summary>
    public bool status;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        Network.init();

        inPort = new BufferedPortBottle();

        status = inPort.open("/backlog/heatmap/in");

        NetworkBase.connect("/ce/heatmap/out", "/backlog/heatmap/in");

        //Thread
        lThread = new Thread(listenYarpThread);
        lThread.Name = "TrazaReceiver YARP listen thread";
        lThread.Start();

        Debug.Log("INitialized Gaze listener");
    }

    void OnApplicationQuit()
    {
        run = false;
        if (lThread != null)
        {
            lThread.Abort();
        }
        if (inPort != null)
        {
            inPort.close();
        }

        Network.fini();
    }
    #region Yarp listener threads

    private void listenYarpThread()
    {
        while (run)
        {

            try
            {
                Bottle inputBottle;
                inputBottle = inPort.read(false);


                if (inputBottle != null)
                {
                    if (gazeRegion != null)
                    {
                        // The event takes no arguments, so the message content is dropped and
                        // subscribers only learn that something arrived. They are called on the
                        // worker thread.
                        gazeRegion();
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
