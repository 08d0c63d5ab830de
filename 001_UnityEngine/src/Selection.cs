/*
 * Tracks interaction status that other components read through static fields, such as the hovered
 * region and the current status. Update waits until ce.cc.CurrentGV.gp is set and rendering is
 * unlocked. It then copies the graph model's selected region into currentOverRegion, resets the
 * simulation once, and moves the status between NAVIGATION, ROTATE and POINTING_SUBREGION from the
 * hand state and node selection. ChangeNavLevel switches between region and subregion navigation.
 */
using UnityEngine;
using Yarp;
using System.Collections.Generic;


public class Selection : MonoBehaviour { 

    public InteractionGUI.NAVIGATION_LEVEL LastInteractionLevel;
    private bool reset = false;
    private bool grab = false;
    private bool init = false;

	private SpeechEngine se;

	//State
	public enum States {
		NAVIGATION = 0,
		GRAB_REGION,
		GRAB_SUBREGION,
		RELEASE_REGION,
		RELEASE_SUBREGION,
		POINTING_REGION,
		POINTING_SUBREGION,
		GRAB_MODEL,
		RESET,
		ROTATE,
        OVER_ICON,
        OVER_GUI
	};

    public static string  sourceSimulation = "";
    public static string sourceSimulationLabel = "";
    public static Selection.States currentStatus = States.NAVIGATION;
    public static string selectedRegion = "Brain";
    /// <summary>
    /// Refreshed in Update from the graph model. RegionsOfInterest times dwell on its value, and an
    /// empty string means nothing is hovered.
    /// </summary>
    public static string currentOverRegion = "";
    public static bool guiOn = true;

	private CompositionEngine ce;
    private List<int> selectedNodes;
    public bool showEdgesToNeighbors = false;

    private Connectome cnn;
    private NeuroscienceOldGeometryProvider nogp; 

    private Vector3 centroid = Vector3.zero;
    private int currentNodeSelectedinPath = -1;

    void Start()
    {
        ce = GameObject.Find("CE").GetComponent<CompositionEngine>();
        cnn = GameObject.Find("ConnectomeRoot").GetComponent<Connectome>();
        nogp = GameObject.Find("ConnectomeRoot").GetComponent("NeuroscienceOldGeometryProvider") as NeuroscienceOldGeometryProvider;

        // Navigation always starts at subregion level, whatever InteractionGUI held before.
        InteractionGUI.navigation_level = InteractionGUI.NAVIGATION_LEVEL.SUBREGION;
        
    }

	public void Reset() {
		reset = true;
	}

    void OnGUI() {
	}

	void Update() {
        if (ce == null || ce.cc == null || ce.cc.CurrentGV == null || ce.cc.CurrentGV.gp == null)
            return;

        if (Connectome.IsRenderLocked())
            return;


        if (cnn.cc.CurrentGV.gm != null && Selection.currentOverRegion != cnn.cc.CurrentGV.gm.GetSelectedRegion())
        {
            Selection.currentOverRegion = cnn.cc.CurrentGV.gm.GetSelectedRegion(); 
        }

        // The reset waits until the graph model exists; until then, frames return here and skip
        // the status updates below.
        if (!init)
        {
            if (cnn.cc.CurrentGV.gm == null)
                return;
            cnn.cc.CurrentGV.gm.ResetSimulation();
            init = true;
           

        }

        // A grab only enters ROTATE while grab is false; the DEFAULT hand state clears grab and
        // returns the status to NAVIGATION.
        if (CompositionEngine.handStateNav == CompositionEngine.HAND_STATES_NAV.GRAB && !grab)
        {
            currentStatus = States.ROTATE;
        }


        if (CompositionEngine.handStateNav == CompositionEngine.HAND_STATES_NAV.DEFAULT)
        {
            grab = false;

            if (currentStatus != States.NAVIGATION)
            {
                currentStatus = States.NAVIGATION;

            }
        }

        // This check comes after the DEFAULT reset, so with the hand in DEFAULT and a node
        // selected, the status ends the frame as POINTING_SUBREGION. While rotating, the selection
        // is ignored.
        if (GraphMLView.CurrentNodeSelected != -1 && currentStatus != States.ROTATE)
        {
            currentStatus = States.POINTING_SUBREGION;
        }

        // Looked up again every frame until the component is found.
        if (nogp == null)
        {
            nogp = GameObject.Find("ConnectomeRoot").GetComponent("NeuroscienceOldGeometryProvider") as NeuroscienceOldGeometryProvider;

        }
    }


   void changeStatus(States state) {
		currentStatus = state;
	}


	/// <summary>
	/// Switching to REGION moves the camera back, with a closer distance for the desktop and
	/// PXIM_QUAVENOR displays; switching to SUBREGION refreshes the static selectedRegion from the
	/// current selection.
	/// </summary>
	public void ChangeNavLevel(InteractionGUI.NAVIGATION_LEVEL level) {

	    // Any other level leaves the navigation level and camera untouched.
	    switch (level) {
		case InteractionGUI.NAVIGATION_LEVEL.REGION:
			InteractionGUI.navigation_level = InteractionGUI.NAVIGATION_LEVEL.REGION;
           
            if (ce.xim == CompositionEngine.DISPLAY_TYPE.DESKTOP || ce.xim == CompositionEngine.DISPLAY_TYPE.PXIM_QUAVENOR)
                ce.cn.ResetPosition(new Vector3(0, 36, 160));
            else
                ce.cn.ResetPosition(new Vector3(0, 36, 200));
	        break;
		case InteractionGUI.NAVIGATION_LEVEL.SUBREGION:
                Vector3 selectionCentroid;
                // The out parameter writes the static selectedRegion directly, before the level
                // itself changes.
                cnn.cc.CurrentSelectionInfo(out selectedRegion, out selectionCentroid);
              
			InteractionGUI.navigation_level = InteractionGUI.NAVIGATION_LEVEL.SUBREGION;
	         
		    break;
		}
	}

}
