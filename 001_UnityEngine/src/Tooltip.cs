/*
 * Keeps a tooltip panel following the pointer and shows details of the currently selected graph
 * node. Start finds the text fields and the panel root by object name and hides the panel. Update
 * then moves this RectTransform to the pointer's x and y each frame. While
 * GraphMLView.CurrentNodeSelected is not -1, it fills the fields from that node of the current
 * graph view through the CE composition engine; otherwise it hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class Tooltip : MonoBehaviour {
    CompositionEngine ce;
    GameObject toolTip;
    Text regionTalairach, regionBA, currentRegionID, nodeName, nodeNumber, nodeConnections, hemisphere;
    /// <summary>
    /// Vector2.zero converts implicitly to a Vector3 with z = 0, and only x and y are ever written
    /// afterwards.
    /// </summary>
    public Vector3 pos = Vector2.zero;


    void Start () {
		// ce is left null if no object named "CE" exists.
		if(GameObject.Find("CE") != null)
        {        
            ce = GameObject.Find("CE").GetComponent<CompositionEngine>();
        }
        regionTalairach = GameObject.Find("RegionTalairach_txt").GetComponent<Text>();
        regionBA        = GameObject.Find("RegionBA_txt").GetComponent<Text>();
        currentRegionID = GameObject.Find("CurrentRegionID_txt").GetComponent<Text>();
        nodeName        = GameObject.Find("NodeName_txt").GetComponent<Text>();
        nodeNumber      = GameObject.Find("NodeNumber_txt").GetComponent<Text>();
        nodeConnections = GameObject.Find("NodeConnections_txt").GetComponent<Text>();
        hemisphere      = GameObject.Find("Hemisphere").GetComponent<Text>();
        // The panel starts hidden, so nothing shows until a node is selected.
        toolTip         = GameObject.Find("Tooltip_GUI");
        toolTip.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        pos.x = Singleton<HCI_Hub>.Instance.controllers.pointer_select.x;
        pos.y = Singleton<HCI_Hub>.Instance.controllers.pointer_select.y;


        RectTransform rT = gameObject.transform as RectTransform;
        rT.position = pos;

        // -1 means no node is selected.
        if (GraphMLView.CurrentNodeSelected != (-1))
        {
            showAndUpdateTooltip();
        }
        else
        {
            hideTooltip();
        }
    }

    private void showAndUpdateTooltip()
    {
        // Checking activeSelf first means SetActive is called only when the state actually
        // changes, not on every frame.
        if (!toolTip.activeSelf)
            toolTip.SetActive(true);
       
        // The selected node ID is used directly as an index into gm.Nodes, so it must be a valid
        // position in that collection.
        regionTalairach.text    = "Talaraich: <b>" + ce.cc.CurrentGV.gm.Nodes[GraphMLView.CurrentNodeSelected].regionTalairach + "</b>";                
        regionBA.text           = "Brodmann: <b>" +  ce.cc.CurrentGV.gm.Nodes[GraphMLView.CurrentNodeSelected].regionBrodmannAreas + "</b>";        
        currentRegionID.text    = "Region: <b>" + ce.cc.CurrentGV.gm.Nodes[GraphMLView.CurrentNodeSelected].lobe + "</b>";        
        nodeName.text           = ce.cc.CurrentGV.gm.Nodes[GraphMLView.CurrentNodeSelected].shortName;        
        nodeConnections.text    = "Connections: " + ce.cc.CurrentGV.gm.Nodes[GraphMLView.CurrentNodeSelected].sizeListEdgesTo.ToString();        
        nodeNumber.text         = "ID: " + GraphMLView.CurrentNodeSelected.ToString();
        hemisphere.text         = "Hemisphere: " + ce.cc.CurrentGV.gm.Nodes[GraphMLView.CurrentNodeSelected].hemisphere;
    }
	

    private void hideTooltip()
    {
        if (toolTip.activeSelf)
            toolTip.SetActive(false);
    }
}
