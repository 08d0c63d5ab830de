/*
 * Receives two scalar streams over YARP, arousal and cognitive load, and publishes the latest
 * value of each in a static GrapherSignals field. Start opens and connects both input ports, then
 * starts one polling thread per port. Both threads share the run flag, which OnApplicationQuit
 * clears before it aborts them, closes the ports and shuts the network down.
 */
using UnityEngine;
using System.Threading;
using System;

public class SsiListener : MonoBehaviour {

    BufferedPortBottle inPortArousal;
    BufferedPortBottle inPortCognitive;

    Thread lThread;
    Thread cThread;
    public bool status;
    bool run = true;

    void  Awake (){
		
	}
    // Use this for initialization
    void Start () {
        Network.init(); 

        inPortArousal = new BufferedPortBottle ();
        status = inPortArousal.open ("/arousal/in");

        NetworkBase.connect ("/arousal/out", "/arousal/in");

        inPortCognitive = new BufferedPortBottle ();
        // status ends true only if both ports opened, and the threads are started either way.
        status &= inPortCognitive.open ("/cognitive_load/in");

        NetworkBase.connect ("/cognitive_load/out", "/cognitive_load/in");

        lThread = new Thread (new ThreadStart (listenArousalThread));
        lThread.Name = "TrazaReceiver YARP arousal listen thread";
        lThread.Start ();

        cThread = new Thread (new ThreadStart (listenCognitiveThread));
        cThread.Name = "TrazaReceiver YARP cognitive listen thread";
        cThread.Start ();

        Debug.Log("Initialized Gaze listener");
    }



    void  OnApplicationQuit (){

        // Cleared before the aborts so each loop also stops at its next check of the flag.
        run = false;
        
        if (lThread != null) {
            lThread.Abort();
        }

        if (cThread != null) {
            cThread.Abort();
        }

        if (inPortArousal != null) {
            inPortArousal.close ();
        }

        if (inPortCognitive != null) {
            inPortCognitive.close ();
        }
        Network.fini ();
    }
    
    
    
    
    /// <summary>
    /// YARP listening thread.
    /// </summary>

    void  listenArousalThread (){
        while(run)
        {
            try {
                // A non-blocking read returns null when no bottle is waiting, so the update is
                // skipped and the thread just sleeps.
                Bottle reply = inPortArousal.read(false);
                if(reply!=null)
                {
                    // Only element 0 is used, and each sample overwrites the last, so readers see
                    // only the most recent value.
                    GrapherSignals.AR_Value = (float)reply.get(0).asDouble();


                }
                // The 30 ms pause follows every poll, so each port is read at most about 33 times
                // a second.
                Thread.Sleep(30);

            }catch(Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
        
        
    }

    void  listenCognitiveThread() {
        while (run) {
            try {
                Bottle reply = inPortCognitive.read (false);
                if (reply != null) {
                    GrapherSignals.CL_Value = (float)reply.get (0).asDouble ();



                }
                Thread.Sleep (30);

            } catch (Exception e) {
                Debug.Log (e.ToString ());
            }
        }


    }
    
}
