/*
 * Highlights and orients the hemisphere text labels named by the legend's region list. Start
 * gathers the labels by tag once and sets them to white. After that, each legend entry of the form
 * "<name> <side>" colours the matching label on that side, and every frame all labels take the
 * main camera's rotation so they face the viewer. The public methods highlight labels from the
 * legend's current region, from a given name and side, or all at once.
 */
using UnityEngine;

public class LabelsOfRegions : MonoBehaviour {

    GameObject[] AllRightLabels;
    GameObject[] AllLeftLabels;
    GameObject theCamera;

	public Legend myLegend;

	Color myColor = new Color(1, 1, 1, 1);
	public Color myColorOn = new Color(1, 1, 1, 1);


	void Start () {
	
		AllRightLabels = GameObject.FindGameObjectsWithTag ("right_hemisphere_labels");
		AllLeftLabels = GameObject.FindGameObjectsWithTag ("left_hemisphere_labels");
        theCamera = GameObject.Find("XIM_TrackerCameraCenter");
        GameObject gui = GameObject.Find("GUI");
        myLegend = gui.GetComponent<Legend>();

	
		foreach (GameObject thisLabel in AllRightLabels) {
			thisLabel.GetComponent<TextMesh>().color = myColor;
		}
		foreach (GameObject thisLabel in AllLeftLabels) {
			thisLabel.GetComponent<TextMesh>().color = myColor;
		}
	}
	

	void Update () {
	
		if (myLegend. listOfRegions != null) {

				foreach (string selectedRegion in myLegend. listOfRegions) {


			// Each entry must hold a space, as in "precuneus right"; without one, result[1]
			// throws. Only the query is lowercased, so label object names must already be
			// lowercase to match.
			string[] result = selectedRegion.Split (' ');
			if (result [1].ToLower () == "right") { 
			
			// Nothing here sets a label back to myColor after Start, so a label stays highlighted
			// once its region has appeared in the list.
			foreach (GameObject thisLabel in AllRightLabels) {
					if (thisLabel.name == result [0].ToLower ()) {
						thisLabel.GetComponent<TextMesh>().color = myColorOn;
                        thisLabel.GetComponent<Transform>().rotation = Camera.main.transform.rotation;
					}
				}
			}
			if (result [1].ToLower () == "left") { 
				foreach (GameObject thisLabel in AllLeftLabels) {
					if (thisLabel.name == result [0].ToLower ()) {
						thisLabel.GetComponent<TextMesh>().color = myColorOn;
                        thisLabel.transform.rotation = theCamera.transform.rotation;  
                        thisLabel.GetComponent<Transform>().rotation = Camera.main.transform.rotation;
                     }
				}
			}
		}
		}
        // This runs after the loop above, so the main camera's rotation overrides any rotation set
        // there.
        foreach (GameObject thisLabel in AllRightLabels) {
          thisLabel.GetComponent<Transform>().rotation = Camera.main.transform.rotation;
        }
        foreach (GameObject thisLabel in AllLeftLabels) {
            thisLabel.GetComponent<Transform>().rotation = Camera.main.transform.rotation;
        }
    }
		

	public void setLabelColor(string inName) {
		// The region comes from the legend's currentRegionID, in the same "<name> <side>" form.
		string selectedRegion = myLegend.currentRegionID;

		string[] result = selectedRegion.Split (' ');
		if (result [1].ToLower () == "right") { 
			foreach (GameObject thisLabel in AllRightLabels) {
				if (thisLabel.name == result [0].ToLower ()) {
					thisLabel.GetComponent<TextMesh>().color = myColorOn;
				}
			}
		}
		if (result [1].ToLower () == "left") { 
			foreach (GameObject thisLabel in AllLeftLabels) {
				if (thisLabel.name == result [0].ToLower ()) {
					thisLabel.GetComponent<TextMesh>().color = myColorOn;
				}
			}
		}
	}

    public void setLabelVisible(string name, string side)
    {

        if (side.ToLower() == "right")
        {
            foreach (GameObject thisLabel in AllRightLabels)
            {
                if (thisLabel.name == name.ToLower())
                {
                    thisLabel.GetComponent<TextMesh>().color = myColorOn;      
                    thisLabel.GetComponent<Transform>().rotation = Camera.main.transform.rotation;
                }
            }
        }
        if (side.ToLower() == "left")
        {
            foreach (GameObject thisLabel in AllLeftLabels)
            {
                if (thisLabel.name == name.ToLower())
                {
                    thisLabel.GetComponent<TextMesh>().color = myColorOn;
                    thisLabel.GetComponent<Transform>().rotation = Camera.main.transform.rotation;
                }
            }
        }

    }

    public void render()
    {
        // Every label is coloured as soon as the list has at least one entry, whichever entries it
        // holds. An empty or null list changes nothing.
        if (myLegend.listOfRegions != null)
        {

            foreach (string selectedRegion in myLegend.listOfRegions)
            {

                foreach (GameObject thisLabel in AllRightLabels)
                {
                    thisLabel.GetComponent<TextMesh>().color = myColorOn;
                    thisLabel.GetComponent<Transform>().rotation = theCamera.transform.rotation;
                }
                foreach (GameObject thisLabel in AllLeftLabels)
                {
                    thisLabel.GetComponent<TextMesh>().color = myColorOn;
                    thisLabel.GetComponent<Transform>().rotation = theCamera.transform.rotation; 
                }
            }
        }

        
    }
}
