/*
 * Forwards every bottle that arrives on a YARP input port, fed from the shore_sel output, to
 * ffeEvent subscribers. Start opens and connects the port and starts a polling thread. OnDestroy
 * clears run, aborts the thread, closes the port and shuts the network down. Handlers run on that
 * worker thread.
 */
using UnityEngine;
using System;
using System.Threading;

public class FfeListener : MonoBehaviour
{
    private BufferedPortBottle inPort;
    private Thread lThread;
    private bool run = true;

    public event FfeEventHandler ffeEvent;

    // Use this for initialization
    void Start()
    {
        Network.init();

        inPort = new BufferedPortBottle();

        bool status = inPort.open("/sensor-test/ffe/in");
        NetworkBase.connect("/ssi/ffe/shore_sel/out", "/sensor-test/ffe/in");

        Debug.Log("Opened YARP port: " + status);

        //Thread
        lThread = new Thread(listenYarpThread);
        lThread.Name = "TrazaReceiver YARP listen thread";
        lThread.Start();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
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
                // This read does not block: null means nothing has arrived yet, and the loop
                // simply tries again.
                inputBottle = inPort.read(false);
                if (inputBottle != null)
                {
                    if (ffeEvent != null)
                    {
                        ffeEvent(inputBottle);
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Exceptions from the read or from a handler are logged and the loop carries on,
                // so one bad message does not end listening.
                Debug.Log(exc.ToString());
            }
        }
    }

    #endregion
}
