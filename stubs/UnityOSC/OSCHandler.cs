// Stand-in for UnityOSC's OSCHandler: the OSC clients and servers of the application.
// It is in the global namespace because the scripts call it without `using UnityOSC;`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using UnityOSC;

/// <summary>
/// Init creates the client "PD" (the sound engine) at pdHost:pdPort from ./Assets/Resources/Config.xml,
/// by default 127.0.0.1:9000. CreateServer opens a receiving port; UpdateLogs moves what arrived into
/// Servers[name]. Used from the main loop only; not thread-safe.
/// </summary>
public sealed class OSCHandler
{
	const string ConfigPath = "./Assets/Resources/Config.xml";
	const string DefaultPdHost = "127.0.0.1";
	const int DefaultPdPort = 9000;

	public static OSCHandler Instance { get; } = new OSCHandler();

	/// <summary>
	/// Each log keeps every packet received (no trimming: SpatialSonification detects a new packet by
	/// a change of packets.Count) and a text line per packet in log.
	/// </summary>
	public Dictionary<string, ServerLog> Servers { get; } = new Dictionary<string, ServerLog>();

	readonly Dictionary<string, IPEndPoint> clients = new Dictionary<string, IPEndPoint>();
	UdpClient sender;

	OSCHandler() { }

	/// <summary>Creates the client "PD". Later calls do nothing (several scripts call it).</summary>
	public void Init()
	{
		if (sender != null) return;
		string host = DefaultPdHost, port = null;
		if (File.Exists(ConfigPath))
		{
			var doc = new XmlDocument();
			doc.Load(ConfigPath);
			foreach (XmlElement key in doc.SelectNodes("/ConfigMl/key"))
			{
				if (key.GetAttribute("name") == "pdHost") host = key.GetAttribute("value");
				if (key.GetAttribute("name") == "pdPort") port = key.GetAttribute("value");
			}
		}
		int portNumber = DefaultPdPort;
		if (port != null && (!int.TryParse(port, out portNumber) || portNumber < 1 || portNumber > 65535))
			throw new FormatException("Config.xml: pdPort \"" + port + "\" is not a UDP port number.");
		IPEndPoint pd = new IPEndPoint(Resolve(host), portNumber);
		// Unconnected, so a closed port at PD's end (ICMP unreachable) does not fail later sends.
		sender = new UdpClient(pd.AddressFamily);
		clients["PD"] = pd;
	}

	/// <summary>Listens on UDP <paramref name="port"/> under <paramref name="serverId"/>.</summary>
	public void CreateServer(string serverId, int port)
	{
		if (Servers.TryGetValue(serverId, out ServerLog existing))
		{
			if (existing.server.Port != port)
				throw new ArgumentException("OSC server \"" + serverId + "\" already listens on another port.");
			return;
		}
		Servers.Add(serverId, new ServerLog
		{
			server = new OSCServer(port),
			packets = new List<OSCPacket>(),
			log = new List<string>(),
		});
	}

	/// <summary>Appends the packets that arrived since the last call to each server's log, in order.</summary>
	public void UpdateLogs()
	{
		foreach (ServerLog s in Servers.Values)
		{
			int before = s.packets.Count;
			s.server.ReceiveWaiting(s.packets);
			for (int i = before; i < s.packets.Count; i++)
				s.log.Add(s.packets[i].ToString());
		}
	}

	/// <summary>Sends one OSC message with one int, float or string argument to a client made by Init.</summary>
	public void SendMessageToClient<T>(string clientId, string address, T value)
	{
		if (!clients.TryGetValue(clientId, out IPEndPoint to))
			throw new InvalidOperationException("No OSC client \"" + clientId + "\"; call OSCHandler.Instance.Init() first.");
		if (address == null || !address.StartsWith("/"))
			throw new ArgumentException("OSC address \"" + address + "\" does not start with '/'.");
		byte[] bytes = new OSCPacket(address, new List<object> { value }).Encode();
		sender.Send(bytes, bytes.Length, to);
	}

	static IPAddress Resolve(string host)
	{
		if (IPAddress.TryParse(host, out IPAddress ip)) return ip;
		IPAddress[] all = Dns.GetHostAddresses(host);
		foreach (IPAddress a in all)
			if (a.AddressFamily == AddressFamily.InterNetwork) return a;
		if (all.Length == 0) throw new ArgumentException("Config.xml: pdHost \"" + host + "\" has no address.");
		return all[0];
	}
}
