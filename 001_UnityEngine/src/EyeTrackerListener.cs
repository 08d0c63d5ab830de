/*
 * Receives eye-tracker samples over YARP on a background thread and passes each one on to
 * subscribers. Start opens a local input port and connects it to either the live tracker output or
 * the simulated one, depending on isSimulated. It then launches the polling thread.
 * OnApplicationQuit stops and aborts that thread, closes the port and shuts down the network.
 * Handlers of eyeTrackerPos run on the worker thread, not on Unity's main thread.
 */
using UnityEngine;
using System;
using System.Threading;

public class EyeTrackerListener : MonoBehaviour
{
    BufferedPortBottle inPort;
    private Thread lThread;

    public event EyeTrackertEventHandler eyeTrackerPos;
    public event EyeTrackertEventHandler eyeTrackerEvent;

    private bool run = true;

    /// <summary>
    /// Start reads this to choose the source port, and every message checks it to decide whether
    /// the fields are unpacked, so it must be set before Start runs.
    /// </summary>
    public bool isSimulated = false;

    int screen_ID;
    double screen_x;
    double screen_y;
    double pupilRay;
    double rawGaze_y;
    double rawGaze_x;
    double roll;
    double pitch;
    double yaw;
    double etTimestamp;

    bool status;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        Network.init();

        inPort = new BufferedPortBottle();

        status = inPort.open("/ce/eyetracker/gaze/in");


        if (!isSimulated)
        {
            NetworkBase.connect("/eyetracker/output", "/ce/eyetracker/gaze/in");

        }
        else
        {
            NetworkBase.connect("/ssi/eyetracker/position/out", "/ce/eyetracker/gaze/in");

        }

        //Thread
        lThread = new Thread(listenYarpThread);
        lThread.Name = "TrazaReceiver YARP listen thread";
        lThread.Start();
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

    #region Yarp listener threads

    private void listenYarpThread()
    {
        Debug.Log("listenYarpThread");
        while (run)
        {

            try
            {
                Bottle inputBottle;
                // read(false) returns null at once when no bottle is waiting, so the loop keeps
                // polling without blocking and can notice when run becomes false.
                inputBottle = inPort.read(false);

                if (inputBottle != null)
                {
                    if (!isSimulated)
                    {
                        // A live message is expected to carry ten values in this order: screen id
                        // as int, screen x and y, pupilRay, raw gaze x and y, roll, pitch, yaw and
                        // a timestamp. Simulated messages skip this unpacking.
                        screen_ID = inputBottle.get(0).asInt();
                        screen_x = inputBottle.get(1).asDouble();
                        screen_y = inputBottle.get(2).asDouble();
                        pupilRay = inputBottle.get(3).asDouble();
                        rawGaze_x = inputBottle.get(4).asDouble();
                        rawGaze_y = inputBottle.get(5).asDouble();
                        roll = inputBottle.get(6).asDouble();
                        pitch = inputBottle.get(7).asDouble();
                        yaw = inputBottle.get(8).asDouble();
                        etTimestamp = inputBottle.get(9).asDouble();
                                               
                    }

                    if (eyeTrackerPos != null)
                    {

                        // The whole bottle is passed on, so subscribers get the same data whether
                        // or not it was unpacked above.
                        eyeTrackerPos(inputBottle);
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
