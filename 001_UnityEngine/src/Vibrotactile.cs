using UnityEngine;
using System;

/// <summary>
/// Vibrotactile.
/// </summary>
public class Vibrotactile : MonoBehaviour {
	// The yarp port object
	private static Port vPort;
	
	void Start () {
		// start the network if not done yet
		Network.init();
		
		// create a yarp port for the vibrotactile feedback
		vPort = new Port();
		// Open and connect share one try block, so an exception from open skips the connect.
		try {
			bool opened = vPort.open("/unity/out/vibrotactile");
			//YARP PORT INITIALISATION SELECT OUTPUT PORT
			if (opened) {
				Debug.Log ("Opened port for sending messages: /unity/out/vibrotactile");
				
				 
			} else { 
				Debug.Log ("Could not open the port /unity/out/vibrotactile check that YARP server is on and accessible"); 
			}
			//CONNECT TO INPUT PORT 
			NetworkBase.connect("/unity/out/vibrotactile", "/ssi/hapticfeedback/in");	
			
		}
		catch (Exception e) {
			Debug.Log(e.Message);
		}
	}
	
	/// <summary>
	/// The message argument is never added, so every call sends an empty bottle; a null port gives
	/// false.
	/// </summary>
	public bool Vibrate(string message) {
				bool sendOkay = false;
				Bottle outBot = new Bottle();
				outBot.clear();
				if (vPort != null)
				{
					sendOkay = vPort.write(outBot);				
				}
				return sendOkay;
	}
	
	
	// This is called when the application stops running
	void OnDestroy() 
	{
		// close the port
		if (vPort != null)
			vPort.close();
		// clean the network if not done already
		Network.fini();
	}
}
