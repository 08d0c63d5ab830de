/*
 * Draws moving signal traces and a control panel. Public static fields hold the latest arousal,
 * workload, EDR and pupil values, plus the chosen levels. Each physics step, FixedUpdate moves the
 * current blip clone right by 0.05. It sets the clone's height by mapping the signal named in
 * inputSignal into the band minY_2..maxY_2, shifted by offSetY. When the blip passes DisplayXEnd,
 * a new clone starts at SignalOffset; the old one is hidden and destroyed after the trail time.
 * OnGUI draws the level selectors, their descriptions, the labels and a logo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GrapherSignals : MonoBehaviour
{
    /// <summary>
    /// Level rows 0..6 chosen in the first two OnGUI grids; they index ar_desc_arr and cl_desc_arr.
    /// </summary>
    public static int ar_level;
    public static int cl_level;
    /// <summary>
    /// Rows returned by the description grids during the current OnGUI pass.
    /// </summary>
    public static int ar_desc;
    public static int cl_desc;


    public static float AR_Value = 0.0f;
    public static float CL_Value = 0.0f;
    public static float EDR_Value = 0.0f;
    public static float PUPIL_Value = 0.0f;
    public static string SA_actionsLog;
    /// <summary>
    /// These map a level row to a description row. Arousal level 4, labelled "1", gives row 1,
    /// Default Interaction Speed; workload level 4 gives row 3.
    /// </summary>
    private int[] ar_desc_arr = new int[] { 0, 0, 1, 1, 1, 2, 2 };
    private int[] cl_desc_arr = new int[] { 0, 0, 1, 2, 3, 4, 5 };

    /// <summary>
    /// Label positions as fractions of screen width and height, so 0.5 is mid-screen.
    /// </summary>
    private float SA_text_X = 0.38f;
    private float SA_text_Y = 0.8f;
    private float CSA_text_X = 0.36f;
    private float CSA_text_Y = 0.05f;
    private float cl_text_X = 0.49f;
    private float cl_text_Y = 0.14f;
    private float arousal_text_X = 0.53f;
    private float arousal_text_Y = 0.45f;
    private float RAW_text_X = 0.69f;
    private float RAW_text_Y = 0.05f;
    private float edr_text_X = 0.87f;
    private float edr_text_Y = 0.14f;
    private float pupil_text_X = 0.84f;
    private float pupil_text_Y = 0.4f;
    private float hr_text_X = 0.85f;
    private float hr_text_Y = 0.7f;
    private float logo_X = 0.93f;


    //GUI Logo
    public Texture2D ceedsLogo;
    public Vector2 scrollPosition;
   
    private int currentResolution;
    private ParticleSystem.Particle[] points;  

    public GameObject Blip;
    private GameObject NewSignalClone;
    public Vector3 SignalOffset;
    private float TrailTime;
    public string inputSignal;

    public float offSetX;
    public float offSetY;
    private float offSetX_old = 0.0f;
    private float offSetY_old = 0.0f;

    public float trailStartSize = 0.2f;
    public float trailEndSize = 0.1f;
    public float signalSize = 0.1f;
    public float signalMonitorWidth = 6.0f;
    public float DisplayXEnd = 6.0f;

    /// <summary>
    /// The running extremes start inverted, so the first sample replaces both; after that they can
    /// only widen.
    /// </summary>
    private float maxInput = -1000.0f;
    private float minInput = 1000.0f;
    public float maxY_2 = 0.0f;
    public float minY_2 = 0.0f;
    private float maxY = 0.0f;
    private float minY = 0.0f;

    public bool actionReceived = false;
    private string actionSA;
    private float contador = 100.0f;
    private Color color;
   //GUI style
    GUIStyle myStyleAction = new GUIStyle();
    GUIStyle myStyleGraphs = new GUIStyle();
    GUIStyle myStyleGraphsTitle = new GUIStyle();


    private float logo_Y;
    public float scroll_X;
    public float scroll_Y;
    public float SA_X;
    public float SA_Y;
    public float killCloneTime;

    // Use this for initialization
    void Start()
    {
        // The start x comes from offSetX, and y and z come from this object, with z moved 5 units
        // forward.
        SignalOffset = new Vector3(offSetX, transform.position.y, transform.position.z + 5.0f);
        CreateClone();
        // The first clone's trail duration is reused as the delay before each old clone is
        // destroyed.
        TrailTime = NewSignalClone.GetComponentInChildren<TrailRenderer>().time;
     
    }
    void OnGUI()
    {     
        // The styles are set again on every OnGUI call, so changes made to them elsewhere do not
        // persist.
        myStyleGraphs.normal.textColor = Color.white;
        myStyleGraphs.fontSize = 10;
        myStyleGraphsTitle.normal.textColor = Color.white;
        myStyleGraphsTitle.fontSize = 12;
        myStyleAction.normal.textColor = Color.white;
        myStyleAction.fontSize = 16;
        string[] ar_text = new string[] { "-3", "-2", "-1", "0", "1", "2", "3" };
        string[] cl_text = new string[] { "-3", "-2", "-1", "0", "1", "2", "3" };
        string[] ar_desc_text = new string[] {"High Interaction Speed \nHigh Pitch Sound",
                                              "Default Interaction Speed \nDefault Arousal Sound",
                                              "Low Interaction Speed \nLow Pitch Sound"};

        string[] cl_desc_text = new string[] {"Maximum Dataset Complexity",
                                              "High Dataset Complexity", 
                                              "Default Dataset Complexity", 
                                              "Default Dataset Complexity \nNon-Attentive Cue", 
                                              "Low Dataset Complexity \nHigh-Saliency Cue",
                                              "Lowest Dataset Complexity \nRefocus camera to ROI"
                                          };
        
             ar_level = GUI.SelectionGrid(new Rect(25, 25, 25, 150), ar_level, ar_text, 1);
             cl_level = GUI.SelectionGrid(new Rect(100, 25, 25, 150), cl_level, cl_text, 1);
             // The selected row is recomputed from the level each pass, so a click on a
             // description changes ar_desc for one pass only.
             ar_desc = GUI.SelectionGrid(new Rect(50, 25, 50, 150), ar_desc_arr[ar_level], ar_desc_text, 1);
             cl_desc = GUI.SelectionGrid(new Rect(125, 25, 50, 150), cl_desc_arr[cl_level], cl_desc_text, 1);


             GUI.Label(new Rect(Screen.width * CSA_text_X, Screen.height * CSA_text_Y, 300, 100), "CSA SIGNALS", myStyleGraphsTitle);
             GUI.Label(new Rect(Screen.width * cl_text_X, Screen.height * cl_text_Y, 300, 100), "Cognitive workload", myStyleGraphs);
             GUI.Label(new Rect(Screen.width * arousal_text_X, Screen.height * arousal_text_Y, 300, 100), "Arousal", myStyleGraphs);
             GUI.Label(new Rect(Screen.width * RAW_text_X, Screen.height * RAW_text_Y, 300, 100), "RAW SIGNALS", myStyleGraphsTitle);
             GUI.Label(new Rect(Screen.width * edr_text_X, Screen.height * edr_text_Y, 300, 100), "EDR", myStyleGraphs);

             GUI.Label(new Rect(Screen.width * pupil_text_X, Screen.height * pupil_text_Y, 300, 100), "Pupil dilation", myStyleGraphs);

             GUI.Label(new Rect(Screen.width * hr_text_X, Screen.height * hr_text_Y, 300, 100), "Heart rate", myStyleGraphs);

             float scrollbarHeight = 25;
             // The logo is drawn at a fixed 75 by 25 pixels, whatever the screen size.
             float scrollbarWidth = scrollbarHeight * 3;  

             GUI.DrawTexture(new Rect(Screen.width * logo_X, Screen.height * logo_Y, scrollbarWidth, scrollbarHeight), ceedsLogo);             
       
  }//end onGui


    void FixedUpdate()
    {
        // SignalOffset is read only in CreateClone, so a new offSetX takes effect at the next
        // clone's start.
        if (offSetX != offSetX_old)
        {
            SignalOffset.x = offSetX;
            offSetX_old = offSetX;
        }

        // The band is rebuilt every step, so offSetY changes move the trace at once.
        minY = minY_2 + offSetY;
        maxY = maxY_2 + offSetY;
        Vector3 SignalPosition = NewSignalClone.transform.position;

        // The x step is per physics step, so at Unity's default 0.02 s step the blip moves 2.5
        // units a second.
        SignalPosition.x = SignalPosition.x + 0.05f;
        SignalPosition.z = 5.0f;
     
        // If inputSignal matches none of the four names, y keeps the clone's current height.
        if (inputSignal == "arousal")
        {
            if (AR_Value > maxInput)
            {
                maxInput = AR_Value;
            }

            if (AR_Value < minInput)
            {
                minInput = AR_Value;
            }
            // With a running range 2..10, a band 1..3 and input 6, the result is (6-2)*(3-1)/8+1 =
            // 2.
            SignalPosition.y = mapToGraphRange(maxInput, minInput, maxY, minY, AR_Value);
        }

        if (inputSignal == "cl")
        {
            if (CL_Value > maxInput)
            {
                maxInput = CL_Value;
            }

            if (CL_Value < minInput)
            {
                minInput = CL_Value;
            }
            SignalPosition.y = mapToGraphRange(maxInput, minInput, maxY, minY, CL_Value);
        }

        if (inputSignal == "edr")
        {
            if (EDR_Value > maxInput)
            {
                maxInput = EDR_Value;
            }

            if (EDR_Value < minInput)
            {
                minInput = EDR_Value;
            }

            // EDR maps against fixed bounds of 0 and 2000. Samples above 2000 fall outside the band.
            SignalPosition.y = mapToGraphRange(2000, 0, maxY, minY, EDR_Value);
        }

        if (inputSignal == "pupil")
        {
            if (PUPIL_Value > maxInput)
            {
                maxInput = PUPIL_Value;
            }

            if (PUPIL_Value < minInput)
            {
                minInput = PUPIL_Value;
            }

            // Pupil, like arousal and workload, scales against its own observed range, so the
            // trace rescales as new extremes arrive.
            SignalPosition.y = mapToGraphRange(maxInput, minInput, maxY, minY, PUPIL_Value);
        }

        NewSignalClone.transform.position = new Vector3(SignalPosition.x, SignalPosition.y, SignalPosition.z);
       
        // Crossing DisplayXEnd swaps clones; the old reference is kept only by the coroutine.
        if (NewSignalClone.transform.position.x > DisplayXEnd)
        {
            if (NewSignalClone != null)
            {
                GameObject OldClone = NewSignalClone;
                // The old clone is hidden now but kept until its trail fades.
                StartCoroutine(WaitThenDestroy(OldClone));
            }
            CreateClone();
        }
        
  }//end fixed update

    //Coroutine wrapper function to wait for the trail to die then destroy
    IEnumerator WaitThenDestroy(GameObject OldClone)
    {
        //Turn off mesh rendering
        OldClone.GetComponent<MeshRenderer>().enabled = false;

        //Wait for duration of trail then destroy
        yield return new WaitForSeconds(TrailTime);
        GameObject.DestroyObject(OldClone);

    }

    //Method to instantiate the objet and assign to NewSignalClone
    void CreateClone()
    {
        // The clone is placed in world coordinates before parenting; the scale is then set as a
        // local scale.
        NewSignalClone = (GameObject)Instantiate(Blip, new Vector3(SignalOffset.x, SignalOffset.y, SignalOffset.z), Quaternion.identity);
        NewSignalClone.transform.parent = this.gameObject.transform;
        NewSignalClone.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

    }

    //map to the graph data so that it enters the data in the range we've set up
    float mapToGraphRange(float maxIn, float minIn, float _maxGraph, float _minGraph, float _input)
    {
        // On the first sample max equals min, so the range becomes 1 and the output equals
        // _minGraph.
        float minmaxDif = maxIn - minIn;

        if (minmaxDif == 0)
        {
            minmaxDif = 1.0f;
        }

        // A linear map; inputs outside minIn..maxIn land outside the band rather than being
        // clamped.
        return ((_input - minIn) * (_maxGraph - _minGraph) / minmaxDif) + _minGraph;
    }


}
