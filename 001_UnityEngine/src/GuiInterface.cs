using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows agent states and decisions as two labelled columns on screen.
/// </summary>
public class GuiInterface : MonoBehaviour
{
    public GUISkin saSkin;
    private SentientAgentListener saListener;
    string saStates = null;       // e.g load, error, time pressure 
    string saDecisions = null;    // e.g decisions sent to the cognitive agent
    List<string> stateList = new List<string>();
    List<string> decisionList = new List<string>();
    string cognitiveColumn;
    string arousalColumn;
    string decisionsColumn;
    private float guiWidth = 250;
    private float guiHeight = 600;
    private float columnsOffset = 50;
    private float rowsOffset = 50; 

    // Start is called before the first frame update
    void Start()
    {
        saListener = GameObject.Find("saListener").GetComponent("SentientAgentListener") as SentientAgentListener;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnGUI(){
        GUI.skin = saSkin;

        // Headers are redrawn each OnGUI with fixed text, so anything typed into these fields is
        // overwritten next frame.
        cognitiveColumn = GUI.TextField(new Rect( Screen.width/1.8f, Screen.height/3, guiWidth, guiHeight ), "Detected State");
        GUI.Label(new Rect( Screen.width/1.8f, Screen.height/3 + rowsOffset, guiWidth, guiHeight ), saStates);

        // Second column sits one column width plus the gap to the right of the first.
        decisionsColumn = GUI.TextField(new Rect( Screen.width/1.8f + guiWidth + columnsOffset, Screen.height/3, guiWidth, guiHeight ), "Effector Decision");
        GUI.Label(new Rect( Screen.width/1.8f + guiWidth + columnsOffset, Screen.height/3 + rowsOffset, guiWidth, guiHeight ), saDecisions);
    }

    /// <summary>
    /// Called from the listener's background thread, so it must not touch Unity objects; it only
    /// logs and keeps the text that OnGUI's labels show.
    /// </summary>
    public void ReadAgentState(string cog, string ar){
        Debug.Log(cog + " " + ar);
        saStates = cog + " " + ar;
    }

    /// <summary>
    /// Also runs on the listener thread; the latest decision, load or arousal, is shown.
    /// </summary>
    public void CogReadDecision(string cogDecision){
        Debug.Log(cogDecision);
        saDecisions = cogDecision;
    }

        public void ArReadDecision(string arDecision){
        Debug.Log(arDecision);
        saDecisions = arDecision;
    }



}
