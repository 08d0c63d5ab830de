/*
 * Polls a YARP bottle port fed by /torneno/bpm/out on a background thread. The first integer of
 * each received bottle is stored in HR_monitor.BeatsPerMinute. On quit, the loop stops, the thread
 * is aborted and the port is closed.
 */
using System;
using System.Threading;
using UnityEngine;

public class bpmListener : MonoBehaviour
{
    public bool status=false;
    private BufferedPortBottle inPort;
    private Thread lThread;
    private bool run=true;

    void Awake()
    {
    }
    private void Start()
    {
        Network.init();
        inPort = new BufferedPortBottle();
        status = inPort.open("/connectome_vis/bpm/in");
        NetworkBase.connect("/torneno/bpm/out", "/connectome_vis/bpm/in");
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
    void listenYarpThread()
    {
        while (run)
        {
            try
            {
            Bottle msg = inPort.read(false);
                if (msg != null)
                {
                    HR_monitor.BeatsPerMinute = msg.get(0).asInt();
                
                }
            // Runs after every read, empty or not, which limits polling to about 33 reads per
            // second. A read that throws skips this pause.
            System.Threading.Thread.Sleep(30);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log(e.ToString());
            }
        }
    }
}
