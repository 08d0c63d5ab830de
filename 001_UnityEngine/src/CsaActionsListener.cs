/*
 * Listens on a strict YARP bottle port fed by /unityEvents/out and handles each bottle on a
 * background thread. Every bottle is logged through the sibling CsaLogs component. Bottles
 * containing CSA append a readable action name to GrapherSignals.SA_actionsLog. Bottles containing
 * TableInfo set GrapherSignals.ar_level and cl_level. On quit, the loop stops, the thread is
 * aborted and the port is closed.
 */
using System;
using System.Threading;
using UnityEngine;
using System.Text.RegularExpressions;

public class CsaActionsListener : MonoBehaviour
{
    public bool status=false;
    private BufferedPortBottle inPort;
    private Thread lThread;
    private bool run=true;
    private CsaLogs logs;

    void Awake()
    {
    }
    private void Start()
    {
        Network.init();
        logs = GetComponent<CsaLogs>();
        inPort = new BufferedPortBottle();
        // Every event is kept, as several arrive together at each sample.
        inPort.setStrict();
        status= inPort.open("/connectome_vis/csa_actions/in");
        NetworkBase.connect("/unityEvents/out", "/connectome_vis/csa_actions/in");
        lThread = new Thread(listenYarpThread);
        lThread.Name = "TrazaReceiver YARP csa actions listen thread";
        lThread.Start();
        Debug.Log(status);

    }

    void OnApplicationQuit()
    {
        run = false;
        if (lThread != null)
        {
            lThread.Abort();
        }
        if (inPort != null)
        {
            inPort.close();
        }
        Network.fini();
    }
    void listenYarpThread()
    {
        while (run)
        {
            try
            {
                
                // This read does not block: it returns null when nothing is waiting, so the loop
                // polls without pausing.
                Bottle msg = inPort.read(false);
                if(msg!=null)
                {
                    string bottle = msg.toString();
                    logs.WriteEventEntry(bottle);

                    if(bottle.Contains("CSA"))
                    {
                        
                        // Drops everything up to and including the first ';'. If there is no ';',
                        // IndexOf gives -1 and the whole string is kept.
                        string msg_f = bottle.Substring(bottle.IndexOf(';') + 1);
                        
                        // Splits camel case, so "checkPatient" or "check_Patient" becomes "check
                        // Patient".
                        msg_f=Regex.Replace(msg_f,"([a-z])_?([A-Z])","$1 $2");
                        
                        // Keeps the text before the next ';'. If that ';' is missing, Substring
                        // throws and the catch skips the rest of this bottle.
                        msg_f=msg_f.Substring(0,msg_f.IndexOf(";"));
                        GrapherSignals.SA_actionsLog=GrapherSignals.SA_actionsLog+msg_f+"\n";
                    }
                    if(bottle.Contains("TableInfo"))
                    {
                        string[] csaTest=msg.toString().Split(new Char [] {';'},StringSplitOptions.RemoveEmptyEntries);
                        Int32.TryParse(csaTest[1],out GrapherSignals.ar_level);
                        Int32.TryParse(csaTest[2],out GrapherSignals.cl_level);
                        // Both levels are offset by 3, so a field "2" gives 5. A field that fails
                        // to parse leaves 0, giving 3.
                        GrapherSignals.ar_level=GrapherSignals.ar_level+3;
                        GrapherSignals.cl_level=GrapherSignals.cl_level+3;
                        Debug.Log("table info 0: "+csaTest[0]);
                        Debug.Log("table info 1: "+GrapherSignals.ar_level.ToString());
                        Debug.Log("table info 2: "+GrapherSignals.cl_level.ToString());
                    }
                
                }
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log(e.ToString());
            }
        }
    }
}
