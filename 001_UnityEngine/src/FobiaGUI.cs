/*
 * Covers the right three quarters of the screen with a texture chosen by level: 1 and 2 each pick
 * one texture, while 0 (set in Start) or any other value draws nothing. Other code changes the
 * level through Occlude.
 */
using UnityEngine; 
 
public class FobiaGUI : MonoBehaviour { 
 
    public Texture texture1; 
    public Texture texture2; 
    public Texture texture3; 
    public int level; 
    public float left; 
    public float top; 
    public float width; 
    public float height; 
 
 
    // Start is called before the first frame update 
    void Start() 
    { 
        left = Screen.width / 4; 
        top = 0; 
        width = Screen.width - (Screen.width / 4); 
        height = Screen.height; 
        level = 0; 
    } 
 
    // Update is called once per frame 
    void Update() 
    { 
 
    } 

    void OnGUI() { 
        // A depth of 100 draws this layer behind OnGUI layers that have a lower depth.
        GUI.depth = 100;
        if(level == 1){ 
            GUI.DrawTexture(new Rect(left, top, width, height), texture1); 
        }
        if (level == 2) { 
            GUI.DrawTexture(new Rect(left, top, width, height), texture2); 
        } 
    } 
 
    public void Occlude(int _level) { 
        level = _level; 
    } 
}
