/*
 * Links Unity to a Matlab process over YARP in both directions. A buffered input port feeds a
 * blocking reader thread that raises MatlabData for each bottle. A static output port lets any
 * code send commands through sendCommandToMatlab. Start opens and connects both ports and starts
 * the thread; OnDestroy stops the thread and closes both ports before shutting down the network.
 */
using System;
using System.Threading;
using UnityEngine;

public class MatlabListener : MonoBehaviour
{
    BufferedPortBottle matlabPort;
    /// <summary>
    /// Static so that the static send method can reach it. It stays null until Start has run.
    /// </summary>
    static Port matlabCommandPort;

    private Thread matlabThread;

    public event MatlabEventHandler MatlabData;

    private bool run = true;

    // Use this for initialization
    void Start()
    {
        try
        {
            Network.init();

            //Matlab Input Port
            matlabPort = new BufferedPortBottle();
            bool status = matlabPort.open("/ce/matlab/in");
            NetworkBase.connect("/matlab/out", "/ce/matlab/in");

            matlabCommandPort = new Port();
            matlabCommandPort.open("/ce/matlab/out");
            NetworkBase.connect("/ce/matlab/out", "/matlab/in");

            matlabThread = new Thread(listenMatlabThread);
            matlabThread.Name = "matlab YARP listen thread";
            matlabThread.Start();

        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    void OnDestroy()
    {
        run = false;
        if (matlabThread != null)
        {
            matlabThread.Abort();

        }

        if (matlabPort != null)
        {
            matlabPort.close();
        }

        if (matlabCommandPort != null)
        {
            matlabCommandPort.close();
        }

        Network.fini();
    }

    /// <summary>
    /// A command becomes a bottle of one string, or two when param is not empty. For example,
    /// sendCommandToMatlab("run", "x") writes run then x, while sendCommandToMatlab("run") writes
    /// only run. Any exception, including one from a call made before Start has opened the port, is
    /// caught and logged as an error.
    /// </summary>
    public static void sendCommandToMatlab(string command, string param = "")
    {
        try
        {
            Bottle bottle = new Bottle();
            bottle.addString(command);
            if (param != string.Empty)
                bottle.addString(param);

            matlabCommandPort.write(bottle);

            Debug.Log("Sent to matlab " + bottle.toString());
        }
        catch
        {
            Debug.Log("Error sent to matlab");
        }
    }

    #region Yarp listener threads
    private void listenMatlabThread()
    {
        while (run)
        {

            try
            {
                Bottle inputBottle;

                inputBottle = matlabPort.read(true);
                if (inputBottle != null)
                {
                    // With no subscriber, each message is logged and discarded.
                    if (MatlabData != null)
                        MatlabData(inputBottle);
                    else Debug.Log("No Matlab listener");
                }
            }
            catch (Exception exc)
            {
                Debug.Log(exc.ToString());
            }

        }

    }

    #endregion
}
