/*
 * Listens for UDP datagrams on one port on a background thread. Each non-empty datagram becomes a
 * string, one char per byte, and is passed to UdpInEvent handlers on that background thread.
 * Errors in the loop are logged and the loop keeps going. Stop and close clear the loop flag,
 * abort the thread and close the socket.
 */
using UnityEngine;
using System;  
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class UdpReceiver  
{
    private int endPointPort;
    private UdpClient client;
    private IPEndPoint remoteIpEndPoint;
    private Thread listenThread;
    public event UdpInHandler UdpInEvent;
    private bool on = true;

    public UdpReceiver(int endPointPort)
  {
    this.endPointPort = endPointPort;
    client  = new UdpClient(endPointPort);
    // The address here is only a starting value; each Receive overwrites it with the sender's
    // address and port.
    remoteIpEndPoint = new IPEndPoint(IPAddress.Any, endPointPort);

    listenThread = new Thread(new ThreadStart(Listen));
    listenThread.Name = "UDP listen thread";
    listenThread.Start();

    }
    
    
    private void Listen()
    {

        while (on)
        {
            try
            {
                // Receive blocks until a datagram arrives, and the one-millisecond sleep below
                // only runs between datagrams.
                Byte[] receiveBytes = client.Receive(ref remoteIpEndPoint);

                if (receiveBytes.Length > 0)
                {
                    string returnData = ExtractString(receiveBytes, 0, receiveBytes.Length);

                    if (UdpInEvent != null)
                        UdpInEvent(returnData);
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            Thread.Sleep(1);
        }
    }

    string ExtractString(byte[] packet, int start, int length)
    {
        //start ignored in this version
        //length ignored in this version

        //extracting the string/body part of the packet
        StringBuilder returnDataSb = new StringBuilder();
        for (int i = 0; i < packet.Length; i++)
        {
            // Each byte becomes the char with the same code, so bytes above 127 map to the first
            // 256 Unicode code points rather than being decoded; start and length are not used.
            returnDataSb.Append((char)packet[i]);
        }


        return returnDataSb.ToString();
    }

    public void Stop()
  {
      on = false;
      // Stop aborts the thread before closing the socket, while close does it the other way round.
      if (listenThread != null) listenThread.Abort();
      if ( client != null) client.Close();
  }

    public void close() {
        on = false;

		if (client != null)  client.Close();
		if (listenThread != null) listenThread.Abort();
	}

    void OnApplicationQuit()
    {
        Stop();
    }


}
