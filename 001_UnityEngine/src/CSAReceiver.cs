/*
 * Opens a YARP bottle input port, connects /csa/state/out to it, and runs a background thread that
 * passes each received bottle to csaEvent subscribers. The object is kept across scene loads. On
 * quit, the loop flag is cleared, the thread is aborted, the port is closed and the network is
 * shut down.
 */
using System;
using System.Threading;
using UnityEngine;

public class CSAReceiver : MonoBehaviour
{
    private BufferedPortBottle inPort;
    private Thread lThread;
    private bool run = true;

    public event CSAEventHandler csaEvent;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Network.init();
        inPort = new BufferedPortBottle();
        bool ok = inPort.open("/unity/ce/csa/in");
        Debug.Log("CSAReceiver " + ok);
        NetworkBase.connect("/csa/state/out", "/unity/ce/csa/in");
        lThread = new Thread(listenYarpThread);
        lThread.Name = "CSAReceiver YARP listen thread";
        lThread.Start();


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
    void listenYarpThread()
    {
        while (run)
        {
            try
            {
                // This read blocks until a bottle arrives. Handlers are invoked on this thread,
                // not Unity's main thread.
                Bottle msg = inPort.read(true);
                if ((msg != null) && (csaEvent != null))
                {
                    csaEvent(msg);
                }

            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log(e.ToString());
            }
        }
    }
}
