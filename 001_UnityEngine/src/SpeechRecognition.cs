/*
 * Relays speech-command bottles from a YARP port to C# event subscribers. Start initialises the
 * network and launches a background thread that opens the input port, connects the speech source
 * to it and polls it, while OnApplicationQuit stops the loop and tears everything down.
 */
using UnityEngine;
using System.Threading;
using System;




public class SpeechListener : MonoBehaviour {


    public event SpeechListenerEventHandler speechCommand;

    BufferedPortBottle inPort;

    Thread lThread;

    bool run = true;

    public void Awake(){
		
	}
		// Use this for initialization
	void  Start (){
        Network.init();

        
        // The port is created inside this thread, so inPort stays null until the thread runs,
        // which is why the quit code checks it for null.
        lThread = new Thread (listenYarpThread);
        lThread.Name = "TrazaReceiver YARP listen thread";
        lThread.Start ();
    }
    
    
    
    void  OnApplicationQuit (){

         
        
        // Cleared first so the loop exits at its next check; Abort then ends a thread still inside
        // an iteration.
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
    /// 
    void listenYarpThread (){
        inPort = new BufferedPortBottle ();
        var result=inPort.open ("/ce/speechrecognition/in");

        NetworkBase.connect ("/ssi/kinect/speech/out", "/ce/speechrecognition/in");
        
        while(run)
        {
            try{
                Bottle b =inPort.read(false);
                if(b!=null && speechCommand!=null)
                {
                    // Handlers run on this worker thread, not on Unity's main thread.
                    speechCommand(b);
                }
                
            }catch(Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
        
        
    }
}
