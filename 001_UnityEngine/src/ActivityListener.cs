/*
 * Receives UDP datagrams on port 9901 on a background thread and passes each non-empty payload,
 * turned into a string one byte per char, to the activityData subscribers. Start opens the socket
 * before starting the thread that uses it, and OnDestroy clears the run flag, aborts the thread
 * and closes the socket. Handlers run on the listener thread, not Unity's main thread.
 */
using UnityEngine;

using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;

public class ActivityListener : MonoBehaviour {

	public delegate void ActivityEventHandlerUDP(string sData);
	public event ActivityEventHandlerUDP activityData; 
	
	private Thread ActivityListenerThread;
	
	private bool run = true;
	

	int receivePortUDP = 9901; 
	UdpClient client;
	IPEndPoint remoteIpEndPoint;
	
	
	
	void Start () {
		
		Debug.Log("Start Activity remote listener");
		
		
		client = new UdpClient(receivePortUDP);
		remoteIpEndPoint = new IPEndPoint(IPAddress.Any, receivePortUDP);
		
		
		ActivityListenerThread = new Thread(new ThreadStart(listenActivityUDPThread));
		ActivityListenerThread.Name = "Activity UDP listen thread";
		ActivityListenerThread.Start();
		
		
	}
	
	// abort the thread
	void OnDestroy() {
		// stop the thread after its execution
		run = false;
		// abort the thread
		if (ActivityListenerThread != null)
			ActivityListenerThread.Abort();
		if (client != null) client.Close ();
		
	}
	
	
	private void listenActivityUDPThread() {
		
		while (run)
		{
			try {
				
				// Blocks until a datagram arrives and overwrites remoteIpEndPoint with the
				// sender's address; errors are logged and the loop continues while run is true.
				byte[] data = client.Receive(ref remoteIpEndPoint);
				if (data != null && data.Length > 0) {
					
					string returnData = ExtractString(data, 0, data.Length);

					if (activityData != null){
						activityData(returnData);
					}
					
				}
			}
			catch (System.Exception e) {
				Debug.Log(e.ToString());            
			}
		}
		
		
	}
	
	
	string ExtractString(byte[] packet, int start, int length) {
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < packet.Length; i++) {
			sb.Append((char)packet[i]);
		}
		
		return sb.ToString();

	}


	
	
	void ReadData(UdpClient ci, string text) {
		System.Console.WriteLine("Received text message: " + text);
		
	}
}
