/*
 * Shows one on-screen message that fades out. The write method stores the text, style and
 * rectangle and resets the alpha to full, and OnGUI draws the label while lowering the alpha on
 * each call until it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Yarp.Affordance;
using Yarp.CSharp.Wrapper;

public class Messenger : MonoBehaviour {

    

    private bool print = false;
    private string msg;
    private GUIStyle msgStyle;
    private Rect position;
    private int cont = 0;
    private Color colorMsge;
    // Use this for initialization
    void Start () {

        
    }

    // Update is called once per frame
    void Update () {		
	}

    void OnGUI()
    {
        if(colorMsge.a > 0)
        {
            // Alpha drops by 0.008 per OnGUI call, so a fade from 1 takes about 125 calls, and
            // OnGUI can run more than once per frame.
            colorMsge.a -= 0.008f;
            msgStyle.normal.textColor = colorMsge;
            GUI.Label(position, msg, msgStyle);
        }
        
    }

    public void write(string _msg, GUIStyle _msgStyle, Rect _position)
    {
        msg = _msg;
        msgStyle = _msgStyle;
        position = _position;
        colorMsge = msgStyle.normal.textColor;
        colorMsge.a = 1f;
    }

    public void dummy()
    {
    }

}
