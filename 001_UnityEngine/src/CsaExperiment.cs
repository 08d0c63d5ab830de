/*
 * Runs the periodic sampling loop of the adaptive agent and holds experiment state such as the
 * congruence condition. Start finds the scene components and reads csaOffset and csaFreq from the
 * configuration. Activate schedules iterateCSA, which asks CsaActions for one adaptation cycle and
 * logs the returned string with a trailing ";". iterateCSA then reschedules itself every csaFreq
 * seconds while csaActive is true. Deactivate only clears that flag, so a call that is already
 * pending still runs once before the chain ends.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CsaExperiment : MonoBehaviour {

    #region inspector fields

    [HideInInspector]
    public Hashtable CsaNodes = new Hashtable();
    [HideInInspector]
    public List<int> CsaPath = new List<int>();
    public Hashtable CsaPathCamera = new Hashtable();
    public Hashtable CsaPathTarget = new Hashtable();

    public int lockedSelection = -1;

    #endregion

    #region private fields

    private string logLegend;
    private string pathToLog;
    public int condition;
    public int step { get; private set; }
    public int myNode;
    public int oldNode;
    bool showGui = true;
    private bool endGui = false;
    private GUIStyle myStyle;
    public Texture2D csaBar;
    Color guiColor;
    private Connectome cn;
    bool showButtons = true;

    public bool lockSelection { get; private set; }

    private SendEventsAndStreams ssiLog;
    private CsaExpGeometryProvider csagp;
    private CsaActions csaint;
    public Selection selection;
    private CompositionEngine ce;
    private CameraNavigation cm;
    private InteractionCsaExp interaction;

    private GameObject BlackCam;

    private int totalScore;
    private bool cnNull = true;

    private float csaFreq = 90f;
    private float csaOffset = 60f;

    #endregion

    #region public fields

    public int total_nodes = 0;

    public int n_begin;

    public int n_end;

    public bool endReached { get; private set; }

    public bool expRunning;

    private bool reset;

    private bool datasetLoaded;

    public bool csaActive;

    /// <summary>
    /// CsaActions.storeUserHistory reads this to decide whether samples are stored as measured or
    /// negated; Start sets it to congruent.
    /// </summary>
    public CONDITIONS expCondtion;

    private RegionsOfInterest an;

    #endregion

    // Use this for initialization
    void Start()
    {

        ce = GameObject.Find("CE").GetComponent("CompositionEngine") as CompositionEngine;
        cm = GameObject.Find("XIM_TrackerCameraCenter").GetComponent<CameraNavigation>();
        selection = GameObject.Find("Interaction").GetComponent("Selection") as Selection;
        ssiLog = GameObject.Find("Sensors").GetComponent("SendEventsAndStreams") as SendEventsAndStreams;
        csaint = GetComponent<CsaActions>();
        an = GetComponent<RegionsOfInterest>();
        BlackCam = GameObject.Find("BlackCamera");
        guiColor = Color.white;
        guiColor.a = 0.5f;
        myStyle = new GUIStyle();
        myStyle.fontSize = 36;
        myStyle.normal.textColor = Color.white;
        expCondtion = CONDITIONS.congruent;
        // These settings replace the field defaults of 60 and 90 seconds; float.Parse throws if a
        // setting is not a valid number.
        csaOffset = float.Parse(ConfigurationManager.currentConfig.getSetting("csaOffset"));
        csaFreq = float.Parse(ConfigurationManager.currentConfig.getSetting("csaFreq"));
    }

    void OnGUI()
    {

    }

    public void Activate()
    {
        ce.Speak("Activating Sentient Agent");
        csaActive = true;
        ssiLog.sendEvent("Activate CSA");
        // The first sample comes after csaOffset seconds, then one every csaFreq seconds. Calling
        // Activate again drops a sample still pending, so one chain runs.
        CancelInvoke("iterateCSA");
        Invoke("iterateCSA", csaOffset);
    }

    public void Deactivate()
    {
        csaActive = false;
        ssiLog.sendEvent("deactivate CSA");
        ce.Speak("Sentient Agent is going to passive mode");
    }

    void Update()
    {
        // Polls for the Connectome every frame until it is found, then caches it and stops
        // searching.
        if (cnNull)
        {
            if (GameObject.Find("ConnectomeRoot").GetComponent("Connectome") != null)
            {
                cn = GameObject.Find("ConnectomeRoot").GetComponent("Connectome") as Connectome;
                cnNull = false;
            }
        }
        if (!expRunning)
            return;

    }

    private void iterateCSA()
    {
        // A result such as "TableInfo;2;-1" is sent as "TableInfo;2;-1;".
        string p = csaint.storeUserHistory() + ";";
        ssiLog.sendEvent(p);
        // The flag is checked after sampling, so a run that fires after Deactivate still samples
        // and logs once but schedules no further run.
        if (csaActive)
        {
            Invoke("iterateCSA", csaFreq);
        }
    }

    private int chooseTrialType()
    {
        return 0;
    }

    /// <summary>
    /// Hides the GUI, enables the black camera on the next frame, keeps it on for 30 seconds, then
    /// turns it off and quits the application.
    /// </summary>
    IEnumerator EndGame()
    {
        showGui = false;
        endGui = true;
        yield return null;
        BlackCam.GetComponent<Camera>().enabled = true;

        yield return new WaitForSeconds(30f);
        BlackCam.GetComponent<Camera>().enabled = false;
        yield return null;

        Application.Quit();
    }

}
