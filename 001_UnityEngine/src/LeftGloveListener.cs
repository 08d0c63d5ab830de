/*
 * Listens to the left glove over YARP. Start opens grab, gsr and rotation ports and connects them
 * over udp. One worker thread polls the gsr and grab ports in turn without blocking. Each gsr
 * bottle updates leftEDA and raises gloveEventGsr, and each grab bottle updates leftGrab and
 * leftGrabDigit and raises gloveEventGrab. OnDestroy stops the thread, closes all three ports and
 * shuts down the network.
 */
using UnityEngine;
using System;
using System.Threading;

public class LeftGloveListener : MonoBehaviour
{
    BufferedPortBottle inPortGrab;
    BufferedPortBottle inPortRot;
    BufferedPortBottle inPortGsr;
    private Thread lThread;

    public event LeftGloveEventGrabHandler gloveEventGrab;

    public event LeftGloveEventGsrHandler gloveEventGsr;

    private bool run = true;

    /// <summary>
    /// The latest gsr reading: element 0 of the gsr bottle, narrowed to float.
    /// </summary>
    private float leftEDA;

    private string leftGrab;

    /// <summary>
    /// 1 when the last grab message reported "Grabbed", otherwise 0.
    /// </summary>
    private int leftGrabDigit;

    // Use this for initialization
    void Start()
    {
        Network.init();

        //Grab input port
        inPortGrab = new BufferedPortBottle();
        bool status1 = inPortGrab.open("/ce/glove/grab/in");
        // The third argument selects udp as the connection carrier.
        NetworkBase.connect("/ssi/glove/left_grab/out", "/ce/glove/grab/in", "udp");

        //gsr input port
        inPortGsr = new BufferedPortBottle();
        bool status3 = inPortGsr.open("/ce/glove/left_gsr/in");
        NetworkBase.connect("/ssi/glove/left_gsr/out", "/ce/glove/left_gsr/in", "udp");

        inPortRot = new BufferedPortBottle();
        bool status2 = inPortRot.open("/ce/glove/rot/in");
        NetworkBase.connect("/ssi/glove/left_rot/out", "/ce/glove/rot/in", "udp");


        //Thread
        lThread = new Thread(listenYarpThread);
        lThread.Name = "TrazaReceiver YARP listen thread";
        lThread.Start();
    }

    void OnDestroy()
    {
        run = false;

        if (lThread != null)
        {
            lThread.Abort();
        }

        if (inPortGrab != null)
        {
            inPortGrab.close();
        }

        if (inPortRot != null)
        {
            inPortRot.close();
        }

        if (inPortGsr != null)
        {
            inPortGsr.close();
        }

        Network.fini();
    }

    #region Yarp listener threads

    private void listenYarpThread()
    {
        while (run)
        {

            try
            {
                Bottle inputBottle;
                // Both ports are read with read(false), so an empty gsr port does not hold up the
                // grab check in the same pass.
                inputBottle = inPortGsr.read(false);

                if (inputBottle != null)
                {
                    this.leftEDA = (float)inputBottle.get(0).asDouble();
                    if (gloveEventGsr != null)
                    {
                        gloveEventGsr(inputBottle);
                    }
                }

                Bottle inputBottle2 = inPortGrab.read(false);

                if (inputBottle2 != null)
                {
                    // Element 3 holds the grab state as text. Only an exact match with "Grabbed"
                    // gives 1; any other text gives 0.
                    this.leftGrab = inputBottle2.get(3).toString();
                    if (this.leftGrab == "Grabbed")
                    {
                        leftGrabDigit = 1;
                    }
                    else
                    {
                        leftGrabDigit = 0;
                    }
                    if (gloveEventGrab != null)
                    {
                        gloveEventGrab(inputBottle2);
                    }

                }
            }
            catch (System.Exception exc)
            {
                Debug.Log(exc.ToString());
            }
        }

    }

    #endregion
}
