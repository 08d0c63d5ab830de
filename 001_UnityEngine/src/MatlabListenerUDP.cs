/*
 * Receives UDP datagrams on recievePortUDP in a background thread and raises MatlabData with each
 * one as a string. It also sends one-off text commands by UDP to port 9091 on the local machine.
 * Start must run before the thread reads client. OnDestroy stops the loop and closes the socket.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System;
using System.Net;
using System.Net.Sockets;


public class MatlabListenerUDP : MonoBehaviour
{
	Thread matlabThread;
	UdpClient client;
	IPEndPoint remoteIpEndPoint;

	bool run=true;

	public int recievePortUDP=9092;

	public event MatlabEventHandlerUDP MatlabData;

	void Start ()
	{
		client=new UdpClient(recievePortUDP);
		remoteIpEndPoint = new IPEndPoint(IPAddress.Any, recievePortUDP);
		matlabThread = new Thread (new ThreadStart (listenMatlabUDPThread));
		matlabThread.Name = "matlab UDP listen thread";
		matlabThread.Start ();
	}

	void OnDestroy(){
		run=false;
		if (matlabThread != null) {
			matlabThread.Abort ();
		}if(client!=null){
			client.Close();
		}

	}

	/// <summary>
	/// Sends to the local port 9091 while listening on recievePortUDP, so the two directions use
	/// separate ports. A param follows the command after a space, as in the YARP twin's bottle.
	/// </summary>
	public static void sendCommandToMatlab (string command, string param="")
	{

		// Each call opens and closes its own socket, separate from the listening client;
		// Encoding.ASCII turns non-ASCII characters into '?'.
		UdpClient client = new UdpClient();
		IPEndPoint ep = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 9091);
		byte[] sendbuf = Encoding.ASCII.GetBytes(param != string.Empty ? command + " " + param : command);
		client.Send(sendbuf, sendbuf.Length, ep);
		client.Close();


	}

	private void listenMatlabUDPThread ()
	{

		while (run) {

			try{
				byte[] recieveBytes =client.Receive(ref remoteIpEndPoint);

				if(recieveBytes!=null && recieveBytes.Length >0){

					string returnData=ExtractString(recieveBytes,0,recieveBytes.Length);
					// Handlers run on the listener thread, not on Unity's main thread.
					if(MatlabData!=null)
						MatlabData(returnData);
				}
			}
			catch(System.Exception e){
				Debug.Log(e.ToString());
			}

		}

	}
	string ExtractString(byte[] packet, int start, int length)
	{
		StringBuilder myString = new StringBuilder();
		// Loops over the whole packet, one char per byte; bytes 0x6F 0x6B become "ok".
		for (int i = 0; i < packet.Length; i++ )
		{
			myString.Append((char)packet[i]);
		}

		return myString.ToString();
	}

}
