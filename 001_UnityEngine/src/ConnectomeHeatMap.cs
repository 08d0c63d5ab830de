/*
 * Shows the 998-node connectome with the Freesurfer atlas through a gaze heat-map geometry
 * provider. Awake subscribes to GazeListener's gazeRegion event and wires controller, view and
 * model. The first Update initialises the controller, and edges are turned on once about 0.4 s
 * later.
 */
using UnityEngine;


public class ConnectomeHeatMap : MonoBehaviour {

	GraphMLView gv;
	GazeListener gl; 

	[HideInInspector]
	public GraphViewerController cc;
	GraphModel gm;

	bool datasetChanged;

	static bool lockRender = false;
	public static bool IsRenderLocked () { return lockRender; }

	bool edges;
	float timeShowEdges;
	bool showEdges;

	void Awake ()
	{
		gl = GameObject.Find("Sensors").GetComponent<GazeListener>();
		gl.gazeRegion += HandlegazeRegion;

		gv = gameObject.AddComponent<GraphMLView>();
		cc = ScriptableObject.CreateInstance("GraphViewerController") as GraphViewerController;
		gm = GraphMLParser.Parse("./Assets/Connectome/Resources/DataSets/ConnectomeFiles/Hagmann_998.graphml");
		GraphMLParser.ParseAtlas("./Assets/Connectome/Resources/DataSets/Atlases/Freesurfer.xml", "Freesurfer", ref gm);
		cc.currentCm = gm;
		cc.SuscribeViewComponent(gv);
		gv.SuscribeModelComponent(gm);
	}




	/// <summary>
	/// Called on the listener's thread for each fixation that arrives; the bottle is not passed on,
	/// so MapGazing picks the region.
	/// </summary>
	void HandlegazeRegion()
	{
		MapGazing.Map ("frontal_left");
	}


		void Update () {

		// datasetChanged works as a one-shot flag: it starts false and is set after the first
		// initialisation.
		if (!datasetChanged)
		{
			cc.Init("Freesurfer", "GazeHeatMapGeometryProvider");

			lockRender = false;
			timeShowEdges = Time.time;
			showEdges = true;
			
			cc.ResetColors();
			datasetChanged = true;
		}

		if (Time.time - timeShowEdges > 0.4f && showEdges)
		{
			
			// These edge parameters differ from the main Connectome view, which uses 0.1, 1.0,
			// 0.01.
			cc.SetEdgesParameters(0.0f, 1.0f, 0.03f);
			cc.DisplayEdges (true);
			showEdges = false;
		}
		
	}
}
