/*
 * Links scene nodes to the IQR host over UDP in both directions. Datagrams arrive on the
 * receiver's callback, are parsed into node/amount pairs and queued under the mutex. Update drains
 * the queue on the main thread and tints each node's geometry by the log of its amount, blue for
 * low and red for high. The static send methods write one probability command per node through the
 * sender made in Start, and OnDestroy closes both ends.
 */
using UnityEngine;
using System.Collections;
using System.Net.Sockets;
using System.Threading;

public class IQRBridge : MonoBehaviour
{
    private class nodeAmount
    {
        public string node;
        public float amount;

        public nodeAmount(string _node, float _amount)
        {
            node = _node;
            amount = _amount;
        }

    }

    public UdpReceiver IqrUdpReciever;
    /// <summary>
    /// Static so the static send methods can use it; it exists only after some instance's Start has
    /// run.
    /// </summary>
    private static UdpSender IqrUdpSender;
    /// <summary>
    /// UDP messages arrive on the receiver's callback, while GameObject and material access must
    /// stay on the main thread; the mutex guards the queue shared between them.
    /// </summary>
    private Mutex iqrDataMutex = new Mutex();
    /// <summary>
    /// Holds the node list from the last SendNodeActivity call, so ResetNodeActivity can zero the
    /// same nodes.
    /// </summary>
    private static string[] currentActiveNodes;
    private Queue pendent = new Queue();

    /// <summary>
    /// With both at the default of 6, an amount of 1e-6 maps to ln(1) = 0, which is black. An
    /// amount of 1 gives ln(1e6)/6 ≈ 2.3, full red, and 1e-9 gives ln(1e-3)/6 ≈ -1.15, full blue.
    /// </summary>
    public float MappingParam1 = 6f;
    public float MappingParam2 = 6f;
    public int recievePort = 61000;

    void Start()
    {
        // IQR's address is the setting iqrHost.
        if (!ConfigurationManager.loaded) ConfigurationManager.Load();
        IqrUdpSender = new UdpSender(ConfigurationManager.currentConfig.getSetting("iqrHost"), 5444);
        IqrUdpReciever = new UdpReceiver(recievePort);
        IqrUdpReciever.UdpInEvent += new UdpInHandler(iqrMsg);       
    }

    void Update()
    {
        iqrDataMutex.WaitOne();

        while (true)
        {

            if (pendent.Count == 0)
                break;

            nodeAmount nodAmo = (nodeAmount)pendent.Dequeue();

            // Entries whose object or child geometry is not in the scene are dropped, since the
            // dequeue has already happened.
            GameObject node = GameObject.Find(nodAmo.node);
            if (node == null)
                continue;

            Transform nodeGeo = node.transform.Find("node_" + nodAmo.node);
            if (nodeGeo == null)
                continue;

            float blue = Mathf.Abs(Mathf.Clamp(Mathf.Log(nodAmo.amount * Mathf.Pow(10f, MappingParam1)) / MappingParam2, -1, 0));
            float red = Mathf.Clamp(Mathf.Log(nodAmo.amount * Mathf.Pow(10f, MappingParam1)) / MappingParam2, 0, 1);

            nodeGeo.GetComponent<Renderer>().material.color = new Color(red, 0, blue);


        }

        iqrDataMutex.ReleaseMutex();
    }

    

    private void iqrMsg(string msg)
    {
        string[] separated = msg.Split(';');

        foreach (string separ in separated)
        {
            
            string[] subSepar = separ.Split(':');

            // Only entries keyed n<id>:<value> are queued; for example "n12:0.5" gives node "12"
            // with 0.5. An entry without a colon, or with an unreadable number, is skipped by the
            // empty catch.
            if (subSepar[0].StartsWith("n"))
            {
                 
                try
                {
                    string node = subSepar[0].Substring(1);
                    float amount = System.Convert.ToSingle(subSepar[1], System.Globalization.CultureInfo.InvariantCulture);
                    nodeAmount nAm = new nodeAmount(node, amount);

                    iqrDataMutex.WaitOne();
                    pendent.Enqueue(nAm);
                    iqrDataMutex.ReleaseMutex();
                }
                catch { }                      
            }
        }
    }

    public static void SendNodeActivity(float amount,string[] nodelist)
    {
        currentActiveNodes = nodelist;

        string nodeSparqlString = string.Empty;
        
        // A null list throws here, while an empty one sends nothing and returns below.
        foreach (string node in currentActiveNodes)
        {

            nodeSparqlString += "cmd:param;itemType:NEURON;itemID:n" + node + ";paramID:probability;value:" + amount.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";\r\n";
          

        }

        if (nodeSparqlString == string.Empty)
            return;

        try
        {
            IqrUdpSender.Send(nodeSparqlString);
        }
        catch(System.Exception e)
        {
            Debug.Log("Exception in IQRBridge: "+e.Message.ToString());
        }
       

    }

    public static void ResetNodeActivity()
    {
        if (currentActiveNodes == null)
            return;

        string nodeSparqlString = string.Empty;

        foreach (string node in currentActiveNodes)
        {
            nodeSparqlString += "cmd:param;itemType:NEURON;itemID:n" + node + ";paramID:probability;value:0.0;\r\n";      

        }

        if (nodeSparqlString == string.Empty)
            return;

        IqrUdpSender.Send(nodeSparqlString);

    }

    void OnDestroy()
    {
        if (IqrUdpReciever != null)
        {
            IqrUdpReciever.Stop();
        }
        if (IqrUdpSender != null)
        {
            IqrUdpSender.Close();
        }
    }
}
