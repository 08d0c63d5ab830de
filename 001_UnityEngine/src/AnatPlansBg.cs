using UnityEngine; 
 
/// <summary>
/// Fills the left quarter of the screen with a background texture.
/// </summary>
public class AnatPlansBg : MonoBehaviour { 
    public Texture2D tex; 
 
    // Start is called before the first frame update 
    void Start() 
    { 
 
    } 
 
    // Update is called once per frame 
    void Update() 
    { 
 
    } 
 
    void OnGUI() 
    { 
        // Depth 0 draws in front of GUI scripts with higher depth values.
        GUI.depth = 0; 
        GUI.DrawTexture(new Rect(0, 0, Screen.width/4, Screen.height), tex); 
    } 
}
