/*
 * Turns the hand state and the node under the pointer into a selection state every frame. Pointing
 * snaps the pointer and plays a click once per hover. Grabbing locks the node into the
 * experiment's lockedSelection, and releasing the grab unlocks it. A four-second countdown after a
 * lock resets the navigation state and plays the enter sound once. Time spent rotating with no
 * node under the pointer adds up until ResetNavigationTime reads it and sets it to zero.
 */
using UnityEngine;

public class InteractionCsaExp : MonoBehaviour {

	private CsaExperiment csaexp;
	private CsaExpGeometryProvider csagp;
	private bool foundGp;
	private float navigationTime; //It will tell the time a user is navigating before choosing a node.

	[HideInInspector]
	public int currentSelection = -1;
	private bool lockSelection;

	public AudioClip AcEnter;
	public AudioClip BlockOver;
	public AudioClip[] AcSelectCorrect = new AudioClip[2];
	private AudioSource click;
	
	// Use this for initialization
	private float timeToCancel = 4f;
	/// <summary>
	/// timeFinish halts the countdown after it fires until the next grab clears it; entered keeps
	/// the click from repeating while the same hover lasts.
	/// </summary>
	bool timeFinish, entered;
	void Start () {
		csaexp = GameObject.Find ("CsaExperiment").GetComponent ("CsaExperiment") as CsaExperiment;
		// May still be null here; Update keeps retrying until the component exists.
		csagp = GameObject.Find ("ConnectomeRoot").GetComponent ("CsaExpGeometryProvider") as CsaExpGeometryProvider;
		pt = GameObject.Find("GUI").GetComponent<PointerNeuroscience>();
		click = GameObject.Find("ConnectomeRoot").GetComponent<AudioSource>();
		lockSelection = false;
	}
		
	// Update is called once per frame
	private PointerNeuroscience pt;
	void Update () {
		//This is what sounds when you choose an incorrect node.
		if (lockSelection && timeFinish == false) {
			timeToCancel -= Time.deltaTime;
			timeFinish = false;
			// Fires once per lock: the timer goes back to 4 s and timeFinish stops further
			// counting.
			if (timeToCancel < 0f) {
				Selection.currentStatus = Selection.States.NAVIGATION;
				timeToCancel = 4f;
				timeFinish = true;

				CompositionEngine.handStateNav = CompositionEngine.HAND_STATES_NAV.DEFAULT;
				GetComponent<AudioSource> ().clip = AcEnter;
				GetComponent<AudioSource> ().Play ();
			}
		}
		// Until the geometry provider is found, the rest of Update is skipped every frame.
		if (foundGp == false) {
			if (GameObject.Find ("ConnectomeRoot").GetComponent ("CsaExpGeometryProvider") != null) {
				csagp = GameObject.Find ("ConnectomeRoot").GetComponent ("CsaExpGeometryProvider") as CsaExpGeometryProvider;
				foundGp = true;
			} else
				return;
		}
		if (Connectome.IsRenderLocked ()) {return;}
		InteractionGUI.navigation_level = InteractionGUI.NAVIGATION_LEVEL.SUBREGION;
		// -1 means no node is under the pointer.
		currentSelection = GraphMLView.CurrentNodeSelected;
		// Letting go of the grab ends the lock and clears the experiment's lockedSelection to -1,
		// which Render reads.
		if (lockSelection == true && CompositionEngine.handStateSelection != CompositionEngine.HAND_STATES_SELECTION.GRAB) {
			Selection.currentStatus = Selection.States.NAVIGATION;
			lockSelection = false;
			csaexp.lockedSelection = -1;
		}
		
		if (lockSelection == false) {	            	
			if (currentSelection != -1) {
				pt.SetSnap(new Vector3(300,300));


					// Grabbing while a node is under the pointer locks it; pointing without a grab
					// plays the click once.
					if (CompositionEngine.handStateSelection == CompositionEngine.HAND_STATES_SELECTION.GRAB ) {
						Selection.currentStatus = Selection.States.GRAB_REGION;
						
						csaexp.lockedSelection = currentSelection;
						
						lockSelection = true;
						timeFinish = false;
					} else {
						if (entered == false){
							click.Play();
							entered = true;
						}
						Selection.currentStatus = Selection.States.POINTING_REGION;
				}
			} else {
				entered = false;
				pt.ResetSnap();
				if(CompositionEngine.handStateSelection != CompositionEngine.HAND_STATES_SELECTION.GRAB) {
					Selection.currentStatus = Selection.States.ROTATE;
					// Only rotation with no node targeted and no grab counts as navigation time.
					navigationTime += Time.deltaTime;
				}else{
					Selection.currentStatus = Selection.States.NAVIGATION;
				}
			}	
			
		} else {
			Selection.currentStatus = Selection.States.GRAB_REGION;
		}
		
		
		
	}

	/// <summary>
	/// Returns the time collected since the last call and starts a new count from zero.
	/// </summary>
	public float ResetNavigationTime(){
		float tmp = navigationTime;
		navigationTime = 0;
		return tmp;
	}
}
