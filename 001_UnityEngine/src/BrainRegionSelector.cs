using UnityEngine;

/// <summary>
/// Swaps materials on hemisphere meshes found by tag. newMat is the default look at start, and
/// showRegion is used when a whole side is turned on.
/// </summary>
public class BrainRegionSelector : MonoBehaviour {
	private string showNetworkButton = "Hide Surface";
	private GameObject[] AllRightObjects;
	private GameObject[] AllLeftObjects;
	public GameObject thisCamera; 
	private bool showMesh;
	private Rect button_pos;
	public Material showRegion;
	public Material newMat;
	public Legend myLegend;

	private GameObject myFmri;


	// Use this for initialization
	void Start () {


		//load in all objects 
		GameObject thisGO = GameObject.Find("Complete_WhiteMatter/All_right/rh.pial.DK.rostralmiddlefrontal/rh.pial.DK.rostralmiddlefrontal");
		thisCamera = GameObject.Find("Main/Navigation/XIM_TrackerCameraCenter");
		newMat = Resources.Load("brainMaterial/brainMaterial") as Material;
		showRegion = Resources.Load("brainMaterial/alpha") as Material;

		 GameObject gui = GameObject.Find("GUI");
		myFmri = GameObject.Find("fMRI_Images");
		 
		myLegend = gui.GetComponent<Legend>();

		AllRightObjects = GameObject.FindGameObjectsWithTag("right_hemisphere");
		AllLeftObjects = GameObject.FindGameObjectsWithTag("left_hemisphere");

		// The button is anchored at the screen's horizontal centre using the width at start, so it
		// does not follow later resizes.
		button_pos = new Rect(Screen.width/2, 5, 141,40);


		//turn off the mesh at start
		for(int i=0; i< AllLeftObjects.Length; i++){
			AllLeftObjects[i].GetComponent<Renderer>().material = newMat;			
		}
		for(int i=0; i< AllRightObjects.Length; i++){
			AllRightObjects[i].GetComponent<Renderer>().material = newMat;			
		}



	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Matches objects by name, using the prefix "rh.pial.DK." or "lh.pial.DK." followed by the
	/// lower-cased region. The side is matched case-insensitively, and other side values do
	/// nothing. The matched meshes get showRegion.
	/// </summary>
	public void setRigioinVisible(string inRegion, string side){
		if(side.ToLower() == "right"){
						
			for(int i=0; i< AllRightObjects.Length; i++){
				if( AllRightObjects[i].name == "rh.pial.DK." + inRegion.ToLower()){
					AllRightObjects[i].GetComponent<Renderer>().material = showRegion;			
				}
			}
		} else if(side.ToLower() == "left"){
			
			for(int i=0; i< AllLeftObjects.Length; i++){
				if( AllLeftObjects[i].name == "lh.pial.DK." + inRegion.ToLower()){
					AllLeftObjects[i].GetComponent<Renderer>().material = showRegion;			
				}
			}
		}
	}


	/// <summary>
	/// true applies showRegion to every right-hemisphere mesh, and false restores newMat.
	/// </summary>
	void setAllRightVisible(bool inValue){
		if(inValue){
			//loop throug the models and turn them "on"
			for(int i=0; i< AllRightObjects.Length; i++){
				AllRightObjects[i].GetComponent<Renderer>().material = showRegion;			
			}
		} else {
			for(int i=0; i< AllRightObjects.Length; i++){
				AllRightObjects[i].GetComponent<Renderer>().material = newMat;			
			}
		}
	}


	void setAllLeftVisible(bool inValue){

		if(inValue){
			//loop throug the models and turn them "on"
			for(int i=0; i< AllLeftObjects.Length; i++){
				AllLeftObjects[i].GetComponent<Renderer>().material = showRegion;			
			}
		} else {
			for(int i=0; i< AllLeftObjects.Length; i++){
				AllLeftObjects[i].GetComponent<Renderer>().material = newMat;			
			}
		}
	}

	/// <summary>
	/// Applies the same material to both hemispheres at once.
	/// </summary>
	void setAllVisible(bool inValue){

		if(inValue){
			//loop throug the models and turn them "on"
			for(int i=0; i< AllLeftObjects.Length; i++){
				AllLeftObjects[i].GetComponent<Renderer>().material = showRegion;			
			}
			for(int i=0; i< AllRightObjects.Length; i++){
				AllRightObjects[i].GetComponent<Renderer>().material = showRegion;			
			}

		} else {
			for(int i=0; i< AllLeftObjects.Length; i++){
				AllLeftObjects[i].GetComponent<Renderer>().material = newMat;			
			}
			for(int i=0; i< AllRightObjects.Length; i++){
				AllRightObjects[i].GetComponent<Renderer>().material = newMat;			
			}
		}
	}
 
}
