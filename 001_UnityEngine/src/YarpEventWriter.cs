/*
 * Opens two YARP output ports and exposes static senders, so any code can post event strings on
 * /unity/event and controller strings on /unity/control. The ports are static fields set in Start,
 * so the senders throw NullReferenceException if called before Start has run.
 */
using UnityEngine;
using YarpUnity;

class YarpEventWriter : MonoBehaviour
{
	private static Port outPort_events;
	private static Port outPort_controllers;
	
	public static bool _isSending;
	public string message;
	
	private static CompositionEngine ce;
	
	// Use this for initialization
	public void Start ()
	{
		ce = GameObject.Find ("CE").GetComponent ("CompositionEngine") as CompositionEngine;
		Network.init();	
		outPort_events = new Port();
		outPort_controllers = new Port();
		try{
			bool ok =  outPort_events.open("/unity/event");
			if(!ok)
				Debug.Log("Could not open the port /unity/event check that YARP server is on and accessible");
			
			ok=outPort_controllers.open("/unity/control");
			if(!ok)
				Debug.Log("Could not open the port /unity/control check that YARP server is on and accessible");
		}catch(System.Exception e){
			Debug.Log(e.Message);
		}
	}
	
	public static void SendYarp_Event (string _message)
	{
		Bottle message = new Bottle ();
		message.clear ();
		// Events get the prefix "EV_" and controller messages "CC" with no underscore, so "jump"
		// becomes "EV_jump" and "CCjump".
		message.addString("EV_"+_message);
		outPort_events.write (message);
	}
	
	public static void SendYarp_Controller (string _message)
	{
		Bottle message = new Bottle ();
		message.clear ();
		message.addString("CC"+_message);
		
		outPort_controllers.write (message);
	} 
	
	public void OnApplicationQuit ()
	{
		Bottle b = new Bottle ();
		b.clear ();
		if (outPort_events != null) {
			// An empty bottle goes out on the event port before it closes.
			outPort_events.write (b);
			outPort_events.close ();
		}
		if (outPort_controllers != null) {
			outPort_controllers.close ();
		}
	}
	
}
