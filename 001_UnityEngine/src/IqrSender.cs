using UnityEngine;
using System;

/// <summary>
/// Iqr sender.
/// </summary>
public class IqrSender : MonoBehaviour {
	// The yarp port object
	private static Port iqrPort;
	
	// Use this for initialization
	void Start () {
		// start the network if not done yet
		Network.init();

		iqrPort = new Port();
		try
		{
			// A failed open is only logged, and the connect below is still attempted.
			bool it = iqrPort.open("/unity/iqr/out");
		}
		catch (Exception e) 
		{
			Debug.Log(e.Message);
		}

		NetworkBase.connect("/unity/iqr/out", "/iqr/in");
	}
	
	/// <summary>
	/// Sends the value as a double. Any exception from the write is swallowed and reported as
	/// false.
	/// </summary>
	public bool Send(float message) {
		bool ret = false;
		Bottle outBot = new Bottle();
		outBot.clear();
		outBot.addDouble((double) message);
		try
		{
			ret = iqrPort.write(outBot);
		}
		catch {
			ret = false;
		}
		return ret;
	}
	
	
	// This is called when the application stops running
	void OnDestroy() 
	{
		// close the port
		if (iqrPort != null)
			iqrPort.close();
		// clean the network if not done already
		Network.fini();
	}
}
