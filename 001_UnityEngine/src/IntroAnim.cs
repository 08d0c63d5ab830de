/*
 * Sets up the intro view. Awake loads the 589-node graph with its own Freesurfer atlas and links
 * controller, view and model. Start then initialises the controller with the intro geometry
 * provider, once that wiring exists.
 */
using UnityEngine;

public class IntroAnim : MonoBehaviour
{
    GraphMLView gv;

	[HideInInspector]
	public GraphViewerController cc;
	GraphModel gm;

	void Awake ()
	{
		gv = gameObject.AddComponent<GraphMLView>();

		cc = ScriptableObject.CreateInstance("GraphViewerController") as GraphViewerController;
        

        gm = GraphMLParser.Parse("./Assets/Connectome/Resources/DataSets/ConnectomeFiles/CXIM/Complexity_589.graphml");
		// Registered under "Freesurfer", which is the name Start passes to cc.Init.
		GraphMLParser.ParseAtlas("./Assets/Connectome/Resources/DataSets/Atlases/CXIM/Freesurfer589.xml", "Freesurfer", ref gm);
		

		cc.currentCm = gm;

		
		cc.SuscribeViewComponent(gv);

		gv.SuscribeModelComponent(gm);
	}
    
	void Start ()
	{
		cc.Init("Freesurfer", "IntroGeometryProvider");
	}
	void Update ()
	{
		
	}
}
