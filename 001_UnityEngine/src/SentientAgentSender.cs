using UnityEngine;
using YarpUnity;

public class SentientAgentSender : MonoBehaviour
{
	/// <summary>
	/// The port is static, so every instance shares it, and the last Start replaces it.
	/// </summary>
	private static Port agentPort;
	
	private int header=1;
	
	
	// Use this for initialization
	void Start ()
	{
		Network.init();
		agentPort = new Port();
		try{
			bool ok =agentPort.open("/sentientAgent/out");
			if(ok)
				Debug.Log("Opened port for sending messages: /sentientAgent/out");
			else
				Debug.Log("Error opening the port");
			
			// Connects over UDP, so messages may be lost without an error; the result is not
			// checked.
			NetworkBase.connect("/sentientAgent/out", "/sentientAgent/in","udp");
			
		}catch(System.Exception e){
			Debug.Log(e.Message);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// The message is sent as one string after the listener's header: 3 for an "AR" decision, 2
	/// for a "CL" one. Whether it was delivered is stored but never used.
	/// </summary>
	public void SendMsg (string _message)
	{
		bool delivered = true;
		Bottle message = new Bottle ();
		message.clear ();
		message.addInt (_message.StartsWith ("AR") ? 3 : 2);
		message.addString (_message);
		
		delivered = agentPort.write (message);
		Debug.Log("Sending short Bottle: ");
	}
	/// <summary>
	/// Layout: an integer header, then two strings, in that order.
	/// </summary>
	public void SendMsg (int _header, string _message, string _secMessage)
	{
		bool delivered = true;
		Bottle message = new Bottle ();
		message.clear ();
		
		message.addInt (_header);
		message.addString (_message);
		message.addString (_secMessage);
		
		delivered = agentPort.write (message);
		Debug.Log("Sending long Bottle: ");
	}
	
	void OnDestroy(){
		if (agentPort != null) {
			agentPort.close ();
		}
		
		// Ends the YARP network for the whole process, which affects other senders too.
		Network.fini ();
	}
	
	}
