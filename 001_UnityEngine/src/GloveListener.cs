/*
 * Polls the glove's gsr stream over YARP and stores the latest first value in
 * GrapherSignals.EDR_Value. Start opens and connects the port and launches the worker thread.
 * OnApplicationQuit stops the thread and releases the port and the network.
 */
using System;
using System.Threading;
using UnityEngine;

public class GloveListener : MonoBehaviour 
{
    BufferedPortBottle inPort;
    private Thread lThread;

    private bool run = true;

    public bool status;

    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
        Network.init();

        inPort = new BufferedPortBottle();

        status = inPort.open("/connectome_vis/gsr/in");

        NetworkBase.connect("/ssi/glove/gsr/out", "/connectome_vis/gsr/in");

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
                  // Only element 0 is used, narrowed from double to float. The static field is
                  // overwritten each time, so readers see just the most recent sample.
                  GrapherSignals.EDR_Value = (float)inputBottle.get(0).asDouble();                 
                }

                // Sleeps 30 ms after every pass, whether or not a bottle arrived, which caps
                // polling at about 33 reads per second.
                Thread.Sleep(30);
            }
            catch (Exception exc)
            {
                Debug.Log(exc.ToString());
            }

        }

    }

    #endregion
}
