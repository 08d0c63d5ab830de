/*
 * Samples two user-state values, arousal and cognitive load, each time storeUserHistory is called.
 * It turns each value into an intervention level from -3 to 3 and applies adaptations through the
 * CompositionEngine. Arousal drives sonification, navigation speed and pointer speed. Load drives
 * salient-area marking, spoken prompts and a camera refocus. Start opens and connects the state
 * port and reads the on/off toggles, and Update caches the Connectome once it appears and takes
 * keyboard overrides for the next sample. The arousal level is computed first and stored in
 * currentStates so the load step and the reset check can read it, and each adaptation is also
 * logged as a "#CSA;" event.
 */
using System.Collections.Generic;
using UnityEngine;

public class CsaActions : MonoBehaviour
{

    private Port StatesPort;
    private BufferedPortBottle inPortStates;
    /// <summary>
    /// One entry is appended per sample by storeUserHistory, negated under the incongruent
    /// condition; the evaluate methods read only the last entry, so the list must not be empty when
    /// they run.
    /// </summary>
    public List<float> arousalHistory = new List<float>();
    public List<float> clHistory = new List<float>();
    private CsaExperiment csaexp;
    private CompositionEngine CE;
    private SpeechEngine se;
    private Connectome cn;
    private RegionsOfInterest regionsOfInterest;
    private bool cnNull = true;

    private Selection sel;
    private SendEventsAndStreams ssiLog;
    private bool usePanning = false;
    int[] compLevels = { 4, 4, 3, 2, 2, 1, 0 };

    private float expTreshold = 18.0f;
    /// <summary>
    /// Index 0 holds the arousal level and index 1 the load level from the latest sample, each in
    /// the range -3..3.
    /// </summary>
    private int[] currentStates = new int[2];
    /// <summary>
    /// Running arousal intervention level, kept within -3..3 and moved by one step for each sample
    /// whose value lies outside the ±0.01 dead band.
    /// </summary>
    private int ar_interventionLevel = 0;
    private int cl_interventionLevel = 0;
    public static int lowSalienceNode;

    private bool soundArousalOn = true;
    private bool pointerSpeedOn = true;
    private bool navigationSpeedOn = true;
    private bool saliencyLowOn = true;
    private bool saliencyHighOn = true;
    private bool complexityOn = true;
    private bool refocusOn = true;
    private bool resetOn = true;

    /// <summary>
    /// One-shot replacement values set by the number keys in Update; the matching override flag
    /// makes storeUserHistory use them for the next sample only.
    /// </summary>
    private float arTmp;
    private float clTmp;
    private bool overrideCL = false;
    private bool overrideAR = false;

    private float arDelta = 0.005f;
    private float clDelta = 0.005f;
    /// <summary>
    /// Area chosen by calcNodesToMark; repositionCamToROI reads it, so it must run after
    /// calcNodesToMark within the same sample.
    /// </summary>
    private string nextArea;

    // Use this for initialization
    void Start()
    {
        Network.init();
        StatesPort = new Port();
        // Opens the outgoing port and connects it over TCP to the remote peek-command input;
        // storeUserHistory queries the user states through this connection.
        bool ret = StatesPort.open("/ce/peekStream/out");
        NetworkBase.connect("/ce/peekStream/out", "/ssi/peekcommand/in", "tcp");
        CE = GameObject.Find("CE").GetComponent("CompositionEngine") as CompositionEngine;
        sel = GameObject.Find("GUI").GetComponent("Selection") as Selection;
        regionsOfInterest = GetComponent<RegionsOfInterest>();
        csaexp = GetComponent<CsaExperiment>();
        ssiLog = GameObject.Find("Sensors").GetComponent("SendEventsAndStreams") as SendEventsAndStreams;
        se = GameObject.Find("Effectors").GetComponent<SpeechEngine>();

        // Each toggle is on only when its setting equals exactly "on"; any other value, including
        // a different letter case, disables that adaptation.
        soundArousalOn = ConfigurationManager.currentConfig.getSetting("soundArousal").Equals("on");
        pointerSpeedOn = ConfigurationManager.currentConfig.getSetting("pointerSpeed").Equals("on");
        navigationSpeedOn = ConfigurationManager.currentConfig.getSetting("navigationSpeed").Equals("on");
        saliencyLowOn = ConfigurationManager.currentConfig.getSetting("saliencyLow").Equals("on");
        saliencyHighOn = ConfigurationManager.currentConfig.getSetting("saliencyHigh").Equals("on");
        complexityOn = ConfigurationManager.currentConfig.getSetting("complexity").Equals("on");
        refocusOn = ConfigurationManager.currentConfig.getSetting("refocus").Equals("on");
        resetOn = ConfigurationManager.currentConfig.getSetting("reset").Equals("on");
    }

    void Update()
    {
        // The Connectome is searched for every frame until it is found, then cached;
        // calcNodesToMark and repositionCamToROI reach the graph through cn.
        if (cnNull)
        {
            if (GameObject.Find("ConnectomeRoot").GetComponent("Connectome") != null)
            {
                cn = GameObject.Find("ConnectomeRoot").GetComponent("Connectome") as Connectome;
                cnNull = false;
            }
        }
        // Keys 7 and 6 force the next load sample to +0.2 or -0.2, and keys 9 and 8 do the same
        // for the next arousal sample; both values lie outside the ±0.01 dead band, so each press
        // moves its level by one step.
        if (Input.GetKeyUp(KeyCode.Alpha7))
        {
            clTmp = 0.2f;
            overrideCL = true;
            Debug.Log("overrideCL: " + clTmp);
        }
        if (Input.GetKeyUp(KeyCode.Alpha6))
        {
            clTmp = -0.2f;
            overrideCL = true;
            Debug.Log("overrideCL: " + clTmp);
        }
        if (Input.GetKeyUp(KeyCode.Alpha9))
        {
            arTmp = 0.2f;
            overrideAR = true;
            Debug.Log("overrideAR: " + arTmp);
        }
        if (Input.GetKeyUp(KeyCode.Alpha8))
        {
            arTmp = -0.2f;
            overrideAR = true;
            Debug.Log("overrideAR: " + arTmp);
        }
    }

    /// <summary>
    /// Takes one sample and runs one adaptation cycle, returning
    /// "TableInfo;&lt;arousalLevel&gt;;&lt;loadLevel&gt;", for example "TableInfo;2;-1", which
    /// CsaExperiment.iterateCSA logs.
    /// </summary>
    public string storeUserHistory()
    {
        string history = string.Empty;
        int indexArousal = 1;
        int indexCL = 3;
        Bottle headersStates = new Bottle();
        Bottle bottleStates = new Bottle();
        // The write sends the empty header bottle and the reply is read from bottleStates; arousal
        // comes from element 1 and load from element 3.
        StatesPort.write(headersStates, bottleStates);
        float _arousal = (float)bottleStates.get(indexArousal).asDouble();
        float _cl = (float)bottleStates.get(indexCL).asDouble();
        // An override replaces the received value and is cleared at once, so it affects only this
        // sample.
        if (overrideCL)
        {
            _cl = clTmp;
            overrideCL = false;
        }
        if (overrideAR)
        {
            _arousal = arTmp;
            overrideAR = false;
        }
        // Under the incongruent condition both values are negated before they are stored, so the
        // adaptations run opposite to the measured state. Under any other condition nothing is
        // appended, and the evaluate methods reuse the previous last entry.
        if (csaexp.expCondtion == CONDITIONS.congruent)
        {
            arousalHistory.Add(_arousal);
            clHistory.Add(_cl);
        }
        if (csaexp.expCondtion == CONDITIONS.incongruent)
        {
            Debug.Log("incongruent");

            arousalHistory.Add(_arousal * -1.0f);
            clHistory.Add(_cl * -1.0f);
        }
        // Arousal is evaluated and stored first because evaluateCLAction reads currentStates[0] to
        // decide whether to refocus.
        int arousal = evaluateArousalAction(arousalHistory);
        currentStates[0] = arousal;
        int cl = evaluateCLAction(clHistory);
        currentStates[1] = cl;
        history = "TableInfo;" + arousal.ToString() + ";" + cl.ToString();
        // When both levels are at their maximum of 3, the view is reset instead of refocused;
        // evaluateCLAction skips the refocus in the same case.
        if (currentStates[0].Equals(3) && currentStates[1].Equals(3) && resetOn)
        {
            CE.cn.ResetPosition(new Vector3(0, 36f, 160f));
            ssiLog.sendEvent("#CSA;Reset");
            se.Speak("Reset view");
        }
        return history;
    }


    private int evaluateArousalAction(List<float> _arousalHistory)
    {
        // A value above 0.01 raises the level by one and a value below -0.01 lowers it by one,
        // capped at ±3; values inside the band leave it unchanged. For example, level 1 followed
        // by samples 0.3 and 0.3 gives 2, then 3, and further positive samples keep it at 3.
        if (_arousalHistory[_arousalHistory.Count - 1] > 0.01f)
        {
            if (ar_interventionLevel < 3)
                ar_interventionLevel++;
            else
                ar_interventionLevel = 3;
        }
        if (_arousalHistory[_arousalHistory.Count - 1] < -0.01f)
        {
            if (ar_interventionLevel > -3)
                ar_interventionLevel--;
            else
                ar_interventionLevel = -3;
        }
        // Exactly one of the three ranges below matches because the level stays in -3..3. A level
        // of 2 or 3 selects the low settings, -3 or -2 the high settings, and -1..1 the neutral
        // ones; each enabled setting is reapplied and logged on every sample, even when it has not
        // changed.
        if (ar_interventionLevel > 1)
        {
            usePanning = true;
            if (soundArousalOn)
            {
                CE.SetSonificationArousal(CsaAudioController.ArousalState.LOW);
                ssiLog.sendEvent("#CSA;SonificationArousalLow");
            }
            if (navigationSpeedOn)
            {
                CE.SetNavigationSpeed(HCI_Hub.EMBODIED_SPEED.LOW);
                ssiLog.sendEvent("#CSA;NavigationSpeedLow");
            }
            if (pointerSpeedOn)
            {
                CE.SetPointerSpeed(HCI_Hub.POINTER_SPEED.LOW);
                ssiLog.sendEvent("#CSA;PointerSpeedLow");
            }
        }
        if (ar_interventionLevel < -1)
        {
            if (soundArousalOn)
            {
                CE.SetSonificationArousal(CsaAudioController.ArousalState.HIGH);
                ssiLog.sendEvent("#CSA;SonificationArousalHigh");
            }
            if (navigationSpeedOn)
            {
                CE.SetNavigationSpeed(HCI_Hub.EMBODIED_SPEED.HIGH);
                ssiLog.sendEvent("#CSA;NavigationSpeedHigh");
            }
            if (pointerSpeedOn)
            {
                CE.SetPointerSpeed(HCI_Hub.POINTER_SPEED.HIGH);
                ssiLog.sendEvent("#CSA;PointerSpeedHigh");
            }
        }
        if (ar_interventionLevel >= -1 && ar_interventionLevel <= 1)
        {
            if (soundArousalOn)
            {
                CE.SetSonificationArousal(CsaAudioController.ArousalState.NEUTRAL);
                ssiLog.sendEvent("#CSA;SonificationArousalNeutral");
            }
            if (navigationSpeedOn)
            {
                CE.SetNavigationSpeed(HCI_Hub.EMBODIED_SPEED.DEFAULT);
                ssiLog.sendEvent("#CSA;NavigationSpeedNeutral");
            }
            if (pointerSpeedOn)
            {
                CE.SetPointerSpeed(HCI_Hub.POINTER_SPEED.MEDIUM);
                ssiLog.sendEvent("#CSA;PointerSpeedNeutral");
            }
        }
        return ar_interventionLevel;
    }

    private int evaluateCLAction(List<float> _clHistory)
    {
        // Uses the same one-step update, capped at ±3, as arousal, with a spoken announcement on
        // every step except the upward step from 2 to 3 and the downward step from 3 to 2.
        if (_clHistory[_clHistory.Count - 1] > 0.01f)
        {
            if (cl_interventionLevel < 3) { 
                if (cl_interventionLevel != 2)
                {
                    se.Speak("Decreasing complexity");
                }
                cl_interventionLevel++;
            }
            else cl_interventionLevel = 3;
        }
        if (_clHistory[_clHistory.Count - 1] < -0.01f)
        {
            if (cl_interventionLevel > -3)
                {
                if(cl_interventionLevel != 3)
                {
                    se.Speak("Increasing complexity");
                }
                cl_interventionLevel--;
            }
            else
                cl_interventionLevel = -3;
        }
   
        // calcNodesToMark runs on every sample and clears the salient area first, so at levels 0
        // and below any earlier marking is cleared and nothing new is marked.
        List<int> nodesToMark = new List<int>(calcNodesToMark());
        // If the user is over no region, a random name is chosen from the list that matches the
        // current navigation level.
        if (Selection.currentOverRegion == string.Empty)
        {
            if (InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.SUBREGION)
                Selection.currentOverRegion = regionsOfInterest.subRegionNames[Random.Range(0, regionsOfInterest.subRegionNames.Count)];
            if (InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.REGION)
                Selection.currentOverRegion = regionsOfInterest.regionNames[Random.Range(0, regionsOfInterest.regionNames.Count)];
        }

       // Level 1 marks the next area as low salient, while levels 2 and 3 mark it as high salient
       // and announce it. Both navigation branches make the same call, so marking happens at
       // either of these two navigation levels and at no other.
       if (cl_interventionLevel == 1)
        {
            if (InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.SUBREGION && saliencyLowOn)
            {
                CE.MarkAreaAsLowSalient(nodesToMark);
                ssiLog.sendEvent("#CSA;MarkAreaAsLowSalient");
            }
            if (InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.REGION && saliencyLowOn)
            {
                CE.MarkAreaAsLowSalient(nodesToMark);
                ssiLog.sendEvent("#CSA;MarkAreaAsLowSalient");
            }
        }


        if (cl_interventionLevel == 2 || cl_interventionLevel == 3)
        {
            if (InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.SUBREGION && saliencyHighOn)
            {
                CE.MarkAreaAsHighSalient(nodesToMark);
                ssiLog.sendEvent("#CSA;MarkAreaAsHighSalient");
            }
            if (InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.REGION && saliencyHighOn)
            {
                CE.MarkAreaAsHighSalient(nodesToMark);
                ssiLog.sendEvent("#CSA;MarkAreaAsHighSalient");
            }
            se.Speak("Region of interest");
        }
        // Level 3 also moves the camera to the area, unless arousal is at 3 as well; in that case
        // storeUserHistory resets the view instead.
        if (cl_interventionLevel == 3 && !currentStates[0].Equals(3))
        {
            if (refocusOn)
            {
                repositionCamToROI();
                ssiLog.sendEvent("#CSA;Refocus");
            }
            se.Speak("Region of interest");
        }
        return cl_interventionLevel;
    }

    /// <summary>
    /// Clears the current salient area, asks RegionsOfInterest for the next area, stores it in
    /// nextArea and returns the node indices found for that region.
    /// </summary>
    private List<int> calcNodesToMark()
    {
        CE.ResetSalientArea();
        List<int> nodesToMark = new List<int>();
        string region = nextArea = regionsOfInterest.GetNextAreaToVisit();
        // The region name is normalised by replacing spaces with underscores and lower-casing it,
        // so "Left Cortex" becomes "left_cortex"; repositionCamToROI uses the same form.
        nodesToMark = cn.gm.GetNodesIndexByRegion(region.Replace(' ', '_').ToLower());
        string toPrint = string.Empty;
        foreach (int n in nodesToMark)
        {
            toPrint = toPrint + n.ToString() + " ";
        }
        return nodesToMark;
    }

    /// <summary>
    /// Aims the camera at the centroid of the area just marked, passing 85 as the duration.
    /// </summary>
    private void repositionCamToROI()
    {
        List<int> nodesToMark = new List<int>();
        // Reuses the area picked by calcNodesToMark in this sample, so the camera targets the same
        // area that was just marked.
        string region = nextArea;
        nodesToMark = cn.gm.GetNodesIndexByRegion(region.Replace(' ', '_').ToLower());
        string toPrint = string.Empty;
        foreach (int n in nodesToMark)
        {
            toPrint = toPrint + n.ToString() + " ";
        }
        // The target is the centroid of the coordinates of that region's nodes.
        Vector3 tar = cn.gm.GetCentroidNodesCoordByRegion(region.Replace(' ', '_').ToLower());
        float duration = 85f;
        CE.cn.SetTarget2(tar, duration);
    }

    /// <summary>
    /// Closes whichever ports exist before Network.fini shuts the network down.
    /// </summary>
    void OnDestroy()
    {
        if (StatesPort != null)
        {
            StatesPort.close();
        }
        if (inPortStates != null)
        {
            inPortStates.close();
        }
        Network.fini();

    }

}
