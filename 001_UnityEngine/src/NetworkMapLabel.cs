/*
 * Draws a named label over a stretched button texture at a stored screen position, but only while
 * the Legend on the GUI object reports the network as visible.
 */
using UnityEngine;

public class NetworkMapLabel : MonoBehaviour{
	public string name;
	public string queryName;
	public Vector2 pos;
	public Texture2D myTexture;
	private Legend myLegend;
	public GUIStyle labelStyle = new GUIStyle();
	public int width = 250;
	public int height = 35;
	private bool searchingPos = true;

	private void Start() {
		myTexture = Resources.Load("button_label",typeof(Texture2D)) as Texture2D;
		GameObject guiEngine = GameObject.Find("GUI");
		myLegend = guiEngine.GetComponent<Legend>();
		float x = Screen.width;
		float y = Screen.height;
		var somePos = new Vector2();

		NetworkMapLabel[] parentLabels = this.gameObject.GetComponents<NetworkMapLabel>();
		labelStyle.normal.textColor = Color.white;
		labelStyle.alignment = TextAnchor.MiddleCenter;		
		// The width grows with the name at 12 pixels per character, so a 10-character name gets a
		// 120-pixel-wide label.
		width = name.Length*12;
	}
	
	private void Update() {
	}
	private void OnGUI(){
		if(myLegend.networkVisible){			
			GUI.DrawTexture(new Rect(pos.x, pos.y, width, height), myTexture, ScaleMode.StretchToFill, true, 10.0F);
			GUI.Box(new Rect(pos.x, pos.y, width, height), name, labelStyle);
		}
	}
	/// <summary>
	/// Returns true as soon as any given label lies within 5 pixels of the position on the x axis
	/// or on the y axis.
	/// </summary>
	private bool overlap(Vector2 _pos, NetworkMapLabel[] labels){
		float horizont = 5;
		float vertical = 5;
		bool myResult = false;

		foreach (NetworkMapLabel lab in labels)
		{
			if(Mathf.Abs(_pos.x-lab.pos.x)<horizont || Mathf.Abs(_pos.y-lab.pos.y)<vertical){
				myResult = true;
				break;
			}
		}
		return myResult;
	}
}
