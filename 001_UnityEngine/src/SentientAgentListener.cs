/*
 * Receives messages from a YARP port on a background thread and passes their text to the
 * GuiInterface on the SSIEngine object. Start sets up the network, opens the input port and
 * connects the sender to it over UDP. The thread starts only if the port opened. OnDestroy ends
 * the loop, aborts the thread, closes the port and shuts the network down, in that order.
 */
using UnityEngine;
using System.Threading;
using System;


public class SentientAgentListener : MonoBehaviour {
    private GuiInterface GI;
    BufferedPortBottle inPort;
    Thread lThread;
    bool run = true; 
    public string detectedState = string.Empty;
    public string effectorDecision = string.Empty;

    void Start () {
        GI = GameObject.Find("SSIEngine").GetComponent("GuiInterface") as GuiInterface;
        Network.init();        

        inPort = new BufferedPortBottle();

        bool success = inPort.open("/sentientAgent/in");
        NetworkBase.connect("/sentientAgent/out", "/sentientAgent/in", "udp");
        if (success){
            lThread = new Thread(listenYarpThread);
            lThread.Name = "Torneno YARP listen thread";
            lThread.Start();
        }
        else {
            Debug.Log("Port /ssi/sentientAgent+-/in is not active");
        }
    }

    void OnDestroy(){
        run = false;
        if (lThread != null){
            lThread.Abort();
        }
        if (inPort != null){
            inPort.close();
        }
        Network.fini();
    }

    private void listenYarpThread()
    {
        while (run)
        {
            try
            {  
                
                // With false, the read returns at once and gives null when nothing is waiting, so
                // the loop keeps polling for as long as run is true.
                Bottle inBot = inPort.read(false);
                if (inBot != null){
                // reading  
                    int msg = inBot.get(0).asInt(); 
                    // The first field picks the message kind: 1 carries two state fields, while 2
                    // and 3 each carry one decision.
                    if (msg == 1){
                        string cog = inBot.get(1).toString();
                        string ar = inBot.get(2).toString();
                        GI.ReadAgentState(cog, ar);
                    }
                    if (msg == 2){
                        string cogDecision = inBot.get(1).toString();
                        GI.CogReadDecision(cogDecision);
                    }
                    if (msg == 3){
                        string arDecision = inBot.get(1).toString();
                        GI.ArReadDecision(arDecision);
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
    }

}
