/*
 * Reads eye-tracker bottles from YARP and stores one element as the current pupil value in
 * GrapherSignals.PUPIL_Value. Start opens and connects the port and starts a polling thread, and
 * OnApplicationQuit clears run, aborts the thread, closes the port and shuts the network down.
 */
using UnityEngine;
using System;
using System.Threading;

public class pupilListener : MonoBehaviour {
    BufferedPortBottle inPort;

    Thread lThread;

    public bool status;
    bool run = true;


    void  Awake () {

    }
    // Use this for initialization
    void Start () {
    Network.init(); 


        inPort = new BufferedPortBottle ();
        // status records whether the port opened, but the thread starts regardless.
        status = inPort.open ("/connectome_vis/pupil/in");

        NetworkBase.connect ("/eyetracker/output", "/connectome_vis/pupil/in");

        lThread = new Thread (new ThreadStart (listenYarpThread));
        lThread.Name = "TrazaReceiver YARP listen thread";
        lThread.Start ();

        Debug.Log("INitialized Gaze listener");
    }

    void OnApplicationQuit() {
        

        run = false;
        
        if (lThread != null) {
            lThread.Abort();
        }
        if (inPort != null) {
            inPort.close ();
        }
        Network.fini ();
    }



    
    
    /// <summary>
    /// YARP listening thread.
    /// </summary>
    void listenYarpThread()
    {
        while(run)
        {
            try {
                Bottle reply = inPort.read(false);
                if(reply!=null)
                {
                    // Reads element 3, the fourth value in the bottle, rather than element 0 as
                    // the other listeners do.
                    GrapherSignals.PUPIL_Value = (float)reply.get(3).asDouble();
                
                    
                }
                // The 30 ms pause follows every poll, hit or miss, so at most about 33 bottles are
                // taken per second.
                Thread.Sleep(30);
                    
            }catch(Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
        
        
    }
    
}
