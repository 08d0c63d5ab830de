using UnityEngine;
using System;

/// <summary>
/// Heatmap sender.
/// </summary>
public class HeatmapSender : MonoBehaviour {
	// The yarp port object
	private static Port hPort;
	
	// Use this for initialization
	void Start () {
		// start the network if not done yet
		Network.init();

		// The port is static, so a second instance replaces the one shared by all instances.
		hPort = new Port();
		try
		{
			// No connection is made here; fixations go wherever something else connects this port.
			bool it = hPort.open("/ce/heatmap/out");
		}
		catch (Exception e) 
		{
			Debug.Log(e.Message);
		}
	}
	
	/// <summary>
	/// Returns the write result; this throws if Start has not run yet.
	/// </summary>
	public bool SendFixation(string message) {
		bool ret = false;
		Bottle outBot = new Bottle();
		outBot.clear();
		outBot.addString(message);
		ret = hPort.write(outBot);
		return ret;
	}
	
	
	// This is called when the application stops running
	void OnDestroy() 
	{
		// close the port
		if (hPort != null)
			hPort.close();
		// clean the network if not done already
		Network.fini();
	}
}
