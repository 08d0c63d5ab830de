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
	/// Index 0 to 3 selects the Talairach folder's Hemisphere, Lobe, Talairach or Broadmann atlas, and any
	/// other index falls back to Talairach.
	/// Needs the CE object found in Start.
	/// </summary>
	public void SetTalairachAtlas(int index){	
		Debug.Log("index: "+index);			
		string strTalairach = "Talairach";
		switch (index){
			case 0:								
				strTalairach = "Hemisphere";
				break;
			case 1:								
				strTalairach = "Lobe";
				break;
			case 2:				
				strTalairach = "Talairach";
				break;
			case 3:				
				strTalairach = "Broadmann";
				break;
		}
		ce.cc.Init (strTalairach, "NeuroscienceOldGeometryProvider");
	}
}
