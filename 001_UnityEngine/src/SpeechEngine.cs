using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeechEngine : MonoBehaviour
{
    private static Port speechPort;
    private float lastSpeakTime;
    private int ctr = 0;
    public bool active = true;
    // Start is called before the first frame update
    void Start()
    {
        Network.init();
        StartCoroutine("InitYarpPort");
        // The 0.3 second window starts here, so requests made in the first 0.3 seconds after Start
        // are dropped.
        lastSpeakTime = Time.time;
    }
    IEnumerator InitYarpPort()
    {
        speechPort = new Port();
        try
        {
            bool ok = speechPort.open("/unity/out/speech");
            if (!ok)
            {
                Debug.Log("Could not open the port /unity/out/speech check that YARP server is on and accessible");
            }
            NetworkBase.connect("/unity/out/speech", "/xim/iSpeak", "udp");
            Debug.Log("yarp connect /unity/out/speech -> /xim/iSpeak");
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
        yield return null;
    }
    /// <summary>
    /// Request the speech engine to pronounce the message given by the parameter. 
    /// Returns the result of writing the message to the speech port.
    /// Requests made less than 0.3 seconds after the last sent one are dropped,
    /// as are all requests while the engine is inactive; in those cases true is returned.
    /// </summary>
    /// <param name="message">Message to be pronunced. Example: "Please check the condition of the patient".</param>
    /// <returns>false if writing the message to the speech port failed, true otherwise</returns>
    public bool Speak(string message)
    {
        ctr++;
        bool res = true;
        if (active)
        {
            // Only a sent message moves lastSpeakTime: after a send at 1.0 s, a request at 1.2 s
            // is dropped and one at 1.35 s is sent.
            if (Time.time - lastSpeakTime > 0.3f)
            {
                // Quoting keeps the whole message as one string in the Bottle instead of separate
                // words.
                Bottle msg = new Bottle("\"" + message + "\"");
                res = speechPort.write(msg);
                lastSpeakTime = Time.time;
            }
            // Logged whether the message was sent or dropped.
            Debug.Log("speak: " + message);
        }
        return res;

    }
    void OnDestroy()
    {
        if (speechPort != null)
        {
            speechPort.close();
        }
        Network.fini();

    }
}
