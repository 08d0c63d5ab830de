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

public delegate void KinectEventHandler(Bottle bottle);

// The extra "t" is the name that EyeTrackerListener and CompositionEngine use.
public delegate void EyeTrackertEventHandler(Bottle bottle);

public delegate void LeapEventHandler(Bottle bottle);

public delegate void FfeEventHandler(Bottle bottle);

public delegate void CSAEventHandler(Bottle bottle);

// GazeListener raises it as gazeRegion(), without the bottle.
public delegate void GazeEventHandler();
