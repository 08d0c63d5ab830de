// Stand-in for UnityOSC's OSCServer: a UDP port on this machine that receives OSC packets.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace UnityOSC
{
	/// <summary>
	/// Listens on all local addresses (a tablet on the network must reach it). Nothing runs in the
	/// background: datagrams wait in the socket until OSCHandler.UpdateLogs reads them.
	/// </summary>
	public sealed class OSCServer
	{
		readonly UdpClient udp;

		internal int Port { get; }

		internal OSCServer(int port)
		{
			Port = port;
			udp = new UdpClient(new IPEndPoint(IPAddress.Any, port));
		}

		/// <summary>Decodes every datagram waiting on the port, in arrival order, without blocking.</summary>
		internal void ReceiveWaiting(List<OSCPacket> into)
		{
			// Poll rather than Available: a zero-length datagram has Available == 0 and would block the queue.
			while (udp.Client.Poll(0, SelectMode.SelectRead))
			{
				var from = new IPEndPoint(IPAddress.Any, 0);
				byte[] datagram = udp.Receive(ref from);
				try
				{
					OSCPacket.Decode(datagram, 0, datagram.Length, into);
				}
				catch (FormatException e)
				{
					Console.Error.WriteLine("OSC: dropped a packet from " + from + " on port " + Port + ": " + e.Message);
				}
			}
		}
	}
}
