using UnityEngine;

public class GUI_Handler : MonoBehaviour
{	
	private CompositionEngine ce;
	// Use this for initialization
	void Start (){
	    GameObject ceObj = GameObject.Find("CE");
		if(ceObj != null){
            ce = ceObj.GetComponent <CompositionEngine> ();
        }
	}
	
	// Update is called once per frame
	void Update (){
	
	}
	/// <summary>
	/// Index 0 to 3 selects Talairach_4, 5, 6 or 8, and any other index falls back to Talairach_6.
	/// Needs the CE object found in Start.
	/// </summary>
	public void SetTalairachAtlas(int index){	
		Debug.Log("index: "+index);			
		string strTalairach = "Talairach_6";
		switch (index){
			case 0:								
				strTalairach = "Talairach_4";
				break;
			case 1:								
				strTalairach = "Talairach_5";
				break;
			case 2:				
				strTalairach = "Talairach_6";
				break;
			case 3:				
				strTalairach = "Talairach_8";
				break;
		}
		ce.cc.Init (strTalairach, "NeuroscienceOldGeometryProvider");
	}
}
