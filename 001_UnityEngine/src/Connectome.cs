/*
 * Holds the connectome graph models and drives a GraphViewerController for the main view. Awake
 * parses the 998-node graph, loads six atlases into it, assigns regions for five of them, and
 * links controller, view and model. Update runs Init with the Broadmann atlas on the first frame
 * and forwards pending Matlab colour messages. It also turns edges on once after a delay and keeps
 * looking for the geometry provider until it exists. switchAtlasAndGM and Init2 both call into
 * that provider, so it must be found before they run.
 */
using UnityEngine;
using System.Collections.Generic;

public class Connectome : MonoBehaviour {

	public atlasType currentAtlas;

	NeuroscienceOldGeometryProvider nogp;

	GraphMLView gv;
	[HideInInspector]
	public GraphViewerController cc;
	public GraphModel gm;
	public GraphModel gm_level66;
	public GraphModel gm_level160;
	public GraphModel gm_level325;
	public GraphModel gm_level589;
	public GraphModel gm_level998;
	public GraphModel gm_cube;
	public GraphModel gm_ADHD200_CC200_KKI_2371032;
	public GraphModel gm_hagmann;


	bool init = false;

	/// <summary>
	/// Static, so the flag is shared by every instance; Init clears it.
	/// </summary>
	static bool lockRender = false;
	public static bool IsRenderLocked () { return lockRender; }

	float timeShowEdges;
	bool showEdges;

    /// <summary>
    /// Keeps this field and the controller's current model in step; every model change in this
    /// class goes through here.
    /// </summary>
    public void SetGM (GraphModel _gm) { 
		gm = _gm;
		cc.currentCm = gm;
	}

	void Awake ()
	{
		gv = gameObject.AddComponent<GraphMLView>();

		cc = ScriptableObject.CreateInstance("GraphViewerController") as GraphViewerController;

            gm_level998 = GraphMLParser.Parse("./Assets/Connectome/Resources/DataSets/ConnectomeFiles/Hagmann_998.graphml");
		SetGM(gm_level998);



            // The second argument is the name by which AssignRegionsToNodes and cc.Init later
            // refer to the atlas.
            GraphMLParser.ParseAtlas("./Assets/Connectome/Resources/DataSets/Atlases/Freesurfer.xml", "Freesurfer", ref gm_level998);
			GraphMLParser.ParseAtlas("./Assets/Connectome/Resources/DataSets/Atlases/SimplifiedFreesurfer.xml", "SimplifiedFreesurfer", ref gm_level998);
			GraphMLParser.ParseAtlas("./Assets/Connectome/Resources/DataSets/Atlases/Talairach/Hemisphere.xml", "Hemisphere", ref gm_level998);
			GraphMLParser.ParseAtlas("./Assets/Connectome/Resources/DataSets/Atlases/Talairach/Lobe.xml", "Lobe", ref gm_level998);
			GraphMLParser.ParseAtlas("./Assets/Connectome/Resources/DataSets/Atlases/Talairach/Talairach.xml", "Talairach", ref gm_level998);
			GraphMLParser.ParseAtlas("./Assets/Connectome/Resources/DataSets/Atlases/Talairach/Broadmann.xml", "Broadmann", ref gm_level998);

        cc.AssignRegionsToNodes("Freesurfer", gm_level998);
        cc.AssignRegionsToNodes("Hemisphere", gm_level998);
        cc.AssignRegionsToNodes("Lobe", gm_level998);
        cc.AssignRegionsToNodes("Talairach", gm_level998);
        cc.AssignRegionsToNodes("Broadmann", gm_level998);

        cc.SuscribeViewComponent(gv);

		gv.SuscribeModelComponent(gm);
	}

	void Start () {
        MinibrainAlpha.show = true;
	}

	void Update ()
    {
		if (init == false)
        {
			Init("Broadmann");
			init = true;
		}
		// MatlabMsg is a static hand-off: it is emptied after use so each message is applied only
		// once.
		if (CompositionEngine.MatlabMsg!=string.Empty) {
			GraphModel.MatlabColors=true;
			cc.ApplyColors(CompositionEngine.MatlabMsg);
			CompositionEngine.MatlabMsg=string.Empty;
		}
    
		// Edges are shown about 0.4 s after Init, once, instead of in the same frame, and not
		// before the geometry provider has had its first frame.
		if (Time.time - timeShowEdges > 0.4f && showEdges && nogp != null)
        {
			print("Show edges");
			cc.SetEdgesParameters(0.1f, 1.0f, 0.01f);
			cc.DisplayEdges (true);
			showEdges = false;
		}

		// Looked up every frame until found; the delayed edge step above and the atlas switches
		// depend on it.
		if (nogp == null)
        {
			nogp = GameObject.Find("ConnectomeRoot").GetComponent("NeuroscienceOldGeometryProvider") as NeuroscienceOldGeometryProvider;
		}
	}
    
	public void switchAtlasAndGM(string _atlas, GraphModel _gm)	{
		GameObject connectomeRoot = GameObject.Find ("ConnectomeRoot");
		Vector3 pos = new Vector3 (0.0f, 0.0f, 0.0f);
		Vector3 rot = new Vector3 (0.0f, 0.0f, 0.0f);
		// Freesurfer places the root at the origin with no rotation; every other atlas name gets
		// the same fixed offset and rotation.
		if (_atlas!="Freesurfer") {
			pos = new Vector3 (94.6f, 55.6f, 141.0f);
			rot = new Vector3(359.1f, 89.0f, 355.4f);
		}
		connectomeRoot.transform.position = pos;
		connectomeRoot.transform.rotation = Quaternion.Euler (rot);

		GameObject gui = GameObject.Find("GUI");
		Legend l = gui.GetComponent<Legend>();
		// Clears the provider's selected node before the model and atlas change.
		nogp.nodeID = -1;
		SetGM (_gm);
		
		print("switchAtlasAndGM");
		cc.Init (_atlas, "NeuroscienceOldGeometryProvider");
		List<string> rlist = new List<string>();
		// The legend lists region ids from currentAtlas, so that field must describe the atlas
		// being loaded.
		foreach (regionType region in currentAtlas.regionlist.regiongroup.region)
			rlist.Add(region.id);
		l.regionList = rlist;
		// Edges are recalculated and then cleaned, in that order, after cc.Init has set up the new
		// atlas.
		nogp.RecalculateEdges(null, -1, -1); 
		nogp.cleanEdges();
	}

	/// <summary>
	/// Always goes back to the 998-node model, then schedules the delayed edge display that Update
	/// performs.
	/// </summary>
	public void Init (string atlas)	{
		SetGM (gm_level998);

		cc.Init (atlas, "NeuroscienceOldGeometryProvider");

		lockRender = false;
		
		timeShowEdges = Time.time;
		showEdges = true;
			
		cc.ResetColors();
		
	}

	/// <summary>
	/// Does the same as switchAtlasAndGM, but does not move the root, clear the selected node or
	/// change the model.
	/// </summary>
	public void Init2 (string atlas) {
		cc.Init (atlas, "NeuroscienceOldGeometryProvider");

        GameObject gui = GameObject.Find("GUI");
        Legend l = gui.GetComponent<Legend>();
		
		List<string> rlist = new List<string>();
		foreach (regionType region in currentAtlas.regionlist.regiongroup.region)
			rlist.Add(region.id);
		l.regionList = rlist;
		nogp.RecalculateEdges(null, -1, -1); 
		
		nogp.cleanEdges();
		

	}

	public void Reset ()
    {
		// The controller is a ScriptableObject, which cannot start coroutines, so this
		// MonoBehaviour runs its Reset routine.
		StartCoroutine(cc.Reset());
	}
}
