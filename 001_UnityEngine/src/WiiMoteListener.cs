/*
 * Listens for UDP datagrams on the fixed port 6909 in a background thread and raises WiiMoteData
 * with each payload as a string. WiiMoteControlls is a plain holder for button flags and analog
 * values. The loop and teardown follow the Matlab listener: OnDestroy clears run, aborts the
 * thread and closes the socket.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System;
using System.Net;
using System.Net.Sockets;


public class WiiMoteControlls
{
	
	public bool BUTTON_A;
	public bool BUTTON_B;
	public bool BUTTON_C;
	public bool BUTTON_Z;
	public bool BUTTON_UP;
	public bool BUTTON_DOWN;
	public bool BUTTON_LEFT;
	public bool BUTTON_RIGHT;
	
	public float POS_X=0.5f;
	public float POS_Y=0.5f;
	
	public float NUNCHUK_JOY_X=0.5f;
	public float NUNCHUK_JOY_Y=0.5f;
	
	public float IR_X=0.5f;
	public float IR_Y=0.5f;
}

public class WiiMoteListener: MonoBehaviour
{
	Thread WiiMoteThread;
	UdpClient client;
	IPEndPoint remoteIpEndPoint;
	
	bool run = true;
	
	/// <summary>
	/// This field is not public, so the port cannot be changed from the Inspector.
	/// </summary>
	int receivePortUDP=6909;
	
	public event WiiMoteControlEventHandlerUDP WiiMoteData;
	
	void Start ()
	{
		Debug.Log("Start WiiMote remote listener");
		client = new UdpClient(receivePortUDP);
		remoteIpEndPoint = new IPEndPoint(IPAddress.Any, receivePortUDP);
		WiiMoteThread = new Thread (new ThreadStart (listenWiiMoteUDPThread));
		WiiMoteThread.Name = "WiiMote UDP listen thread";
		WiiMoteThread.Start ();
	}
	
	void OnDestroy ()
	{
		run = false;
		if (WiiMoteThread != null) {
			WiiMoteThread.Abort ();
		}
		if (client != null) {
			client.Close ();
		}
		
	}

	
	private void listenWiiMoteUDPThread ()
	{
		
		while (run) {
			
			try {
				byte[] recieveBytes = client.Receive (ref remoteIpEndPoint);
				
				// Empty datagrams raise no event. Exceptions, including those Receive throws once
				// the socket is closed, are logged, and the loop goes on while run is true.
				if (recieveBytes != null && recieveBytes.Length > 0) {
					
					string returnData = ExtractString (recieveBytes, 0, recieveBytes.Length);
					if (WiiMoteData != null)
						WiiMoteData (returnData);
				}
			} catch (System.Exception e) {
				Debug.Log (e.ToString ());
			}
			
		}
		
	}
	string ExtractString (byte[] packet, int start, int length)
	{
		StringBuilder myString = new StringBuilder ();
		for (int i = 0; i < packet.Length; i++) {
			myString.Append ((char)packet [i]);
		}
		
		return myString.ToString ();
	}
	
}
