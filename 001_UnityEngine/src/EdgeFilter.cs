/*
 * Takes a value, sets the geometry provider's hSliderValue to 70 minus that value, clears
 * iShowMyNetwork on nodes 1 through Count, then has the provider recalculate its edges. The
 * CompositionEngine is found once in Start; the provider is looked up in Update until found.
 */
using UnityEngine;

public class EdgeFilter : MonoBehaviour {

	private NeuroscienceOldGeometryProvider nogp;
	private CompositionEngine ce;

	// Use this for initialization
	void Start () {

		GameObject ceTmp = GameObject.Find("CE");
		if (ceTmp != null)
		{	
			ce = ceTmp.GetComponent<CompositionEngine>();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (nogp == null) {		
			nogp = GameObject.Find("ConnectomeRoot").GetComponent("NeuroscienceOldGeometryProvider") as NeuroscienceOldGeometryProvider;
		}
	}

	public void FilterEdges(float value){
		nogp.hSliderValue = 70.0f - value;
		
		for(int i=1; i<=ce.cc.CurrentGV.gm.Nodes.Count;i++){
			
			ce.cc.CurrentGV.gm.Nodes[i].iShowMyNetwork = false;
		}
			
		nogp.RecalculateEdges();
	}
}
