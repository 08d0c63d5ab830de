using UnityEngine;

/// <summary>
/// Receives the iPad remote's UDP messages, on the port set by iPadPort in Config.xml, and
/// raises iPadData with each one on the receiving thread.
/// </summary>
public class UDPlistener : MonoBehaviour {
	public event iPadControlEventHandlerUDP iPadData;
	private UdpReceiver receiver;

	void Start () {
		if (!ConfigurationManager.loaded) ConfigurationManager.Load();
		receiver = new UdpReceiver(int.Parse(ConfigurationManager.currentConfig.getSetting("iPadPort")));
		receiver.UdpInEvent += delegate(string msg) { if (iPadData != null) iPadData(msg); };
	}

	void OnDestroy () {
		if (receiver != null) receiver.Stop();
	}
}
