using UnityEngine; 
 
public class DisplayModeGUI : MonoBehaviour { 
 
    public bool guiOn; 
    private float t; 
    CompositionEngine ce; 
 
    // Start is called before the first frame update 
    void Start() 
    { 
        if (GameObject.Find("CE") != null) 
        { 
            ce = GameObject.Find("CE").GetComponent("CompositionEngine") as CompositionEngine; 
        } 
    } 
 
    // Update is called once per frame 
    void Update() 
    { 
 
    } 
 
    /// <summary>
    /// Starts a 4-second window during which the current display mode label is drawn.
    /// </summary>
    public void ShowLabel() { 
        t = Time.time; 
    } 
 
    void OnGUI() 
    { 
        if ((Time.time - t) < 4.0f && guiOn == true) 
        { 
            // Needs the CE object; if it was absent at Start this dereferences null.
            GUI.Label(new Rect(Screen.width /16, Screen.height - Screen.height /10, 200, 30), ce.xim.ToString()); 
        } 
    } 
 
}
