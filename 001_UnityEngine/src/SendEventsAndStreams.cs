using System.Threading;
using UnityEngine;

/// <summary>
/// This class shows how to send events and data streams (transform positions) to the network.
/// The script shows only one direction of the communication.
/// </summary>
public class SendEventsAndStreams : MonoBehaviour {
	//port for sending events
	private Port outEventPort;
	//bottles for sending data
	private BufferedPortBottle outStreamPort;

	//thread
	private Thread lThread;
	//Current angle for testing
	public float rho, theta, phi;

	// flag for terminating the thread
	private bool run;

	/// <summary>
	/// Only the event port is opened; outStreamPort and lThread are never assigned in this code, so
	/// their cleanup checks find null.
	/// </summary>
	void Start () 
	{
		// start the network if not done yet
		Network.init();
		// open the port for events
		outEventPort = new Port();
		// The open result goes unchecked, and the connect below is tried either way.
		bool flag = outEventPort.open("/unityEvents/out");

		//UDP
		NetworkBase.connect("/unityEvents/out", "/unityEvents/in", "udp");

		// set the flag for running the tread
		run = true;
	}
	
	// Unity calls this when it terminates the application
	// Abort () -- May generate an exception and have little immediate effect if the calling thread has not been started.
	void OnDestroy() {
		// stop the thread after its execution
		run = false;
		// close port for events
		if (outEventPort != null)
			outEventPort.close();
		// close port for data
		if (outStreamPort != null)
			outStreamPort.close();
		// abort the thread
		if (lThread != null)
			lThread.Abort();
		// clean the network if not done already
		Network.fini();
	}
	
	// Unity calls this when it terminates the application -- THIS IS THE LAST ATTEMPT TO STOP THE THREAD
	void OnApplicationQuit() {
		//abort the thread
		run = false;
		// OnDestroy may already have aborted the thread, so this exists only as a last chance when
		// quitting.
		if (lThread != null)
			lThread.Abort();
	}
	
	/// <summary>
	/// Sends an event bottle to the YARP network.
	/// </summary>
	/// <param name="eventName">Event name.</param>
	public void sendEvent(string eventName) {
		// The event goes out as one string ending in ';'.
		eventName += ";";
		// clear the bottle to send
		Bottle b = new Bottle();
		b.clear();
		b.addString(eventName);
		
		// write the bottle to the output port
		if (outEventPort != null)
			outEventPort.write(b);
	}
}
