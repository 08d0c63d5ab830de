/*
 * Listens on a YARP port for ECG bottles carried over UDP and forwards each one to subscribers.
 * Start opens the port, connects the source and starts the polling thread only when the open
 * succeeds, and OnDestroy stops the loop, closes the port and shuts the network down.
 */
using System;
using UnityEngine;
using System.Threading;



/// <summary>
/// Passes each ECG bottle to TornenotEvent subscribers. Handlers run on the listener thread, not
/// Unity's main thread.
/// </summary>
public class TornenoListener : MonoBehaviour {

    public event TornenoEventHandler TornenotEvent;

	BufferedPortBottle inPort;

    Thread lThread;

	bool run = true;

    float rawECG;

    void Start () {
         
       
        Network.init();
        inPort = new BufferedPortBottle ();
        bool result=inPort.open ("/ce/torneno/in");

        NetworkBase.connect ("/ssi/torneno/ecg/out", "/ce/torneno/in", "udp");
        if (result) {
            lThread = new Thread (new ThreadStart (listenYarpThread));
            lThread.Name = "Torneno YARP listen thread";
            lThread.Start ();
        } else {
            // With the port closed no thread starts, so lThread stays null and OnDestroy skips the
            // Abort.
            Debug.Log("Port /ssi/torneno/ecg/out is not active");
        }
    }


    /// <summary>
    /// Runs when this component or its object is destroyed, not only at application quit.
    /// </summary>
    void OnDestroy() {
		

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
                    // Element 0 is cast from double to float and kept in rawECG before the whole
                    // bottle is passed on.
                    rawECG=(float)reply.get(0).asDouble();

                    if (TornenotEvent != null)
                    {
                        //Call the handler
                        TornenotEvent(reply);
                    }
				}
                
                	}catch(Exception e)
			{
				Debug.Log(e.ToString());
			}
		}
		
		
	}
	
}
