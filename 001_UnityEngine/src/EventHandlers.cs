/// <summary>
/// Glove, speech, Matlab and Torneno callbacks receive a YARP Bottle; the UDP, iPad and WiiMote
/// variants receive raw strings.
/// </summary>
public delegate void LeftGloveEventGrabHandler(Bottle bottle);

public delegate void LeftGloveEventGsrHandler(Bottle bottle);

public delegate void MatlabEventHandler(Bottle bottle);

public delegate void MatlabEventHandlerUDP(string msg);

public delegate void TornenoEventHandler(Bottle bottle);

public delegate void SpeechListenerEventHandler(Bottle bottle);

public delegate void UdpInHandler(string message);

public delegate void WiiMoteControlEventHandlerUDP(string msg);

public delegate void iPadControlEventHandlerUDP(string msg);
