/*
 * Draws a graph's nodes as outlined spheres and its edges as generated meshes, as a geometry
 * provider for the GraphMLView component on the same GameObject. Start takes the graph model from
 * that view. instantiate gives each node object a sphere child, and Update calls Render every
 * frame to tint those spheres with each node's default colour and move the nodes to their model
 * coordinates. RecalculateEdges builds edge meshes through StandardGeometryProvider.instanceEdge,
 * and the Destroy methods remove child objects by name prefix. Edge thickness is a static field on
 * StandardGeometryProvider, so every caller of that class sees the same value.
 */
using UnityEngine;
using System;
using System.Collections;

public class GazeHeatMapGeometryProvider : MonoBehaviour, IGeometryProvider 
{	
	public enum SphereVisualStates
	{
		NORMAL,
		EXCITED
	}
	/// <summary>
	/// Stays null until Start has run, and Render does nothing until it is set.
	/// </summary>
	private GraphModel gm;
	private GraphMLView gv;
	
	private bool activateEdges = false;
	private bool destroyEdges = false;
	
	/// <summary>
	/// Lower and upper edge-weight bounds, stored by the strength overloads of ShowEdges and by
	/// SetEdgesParameters, and set back to 0 and 1 by ResetEdgesParameters.
	/// </summary>
	private float infWeightTh = 0;
	private float supWeightTh = 1.0f;
	
	private int maxFixations;
	
	private float smoothTime;
	
	private void Start () 
	{
		gv = gameObject.GetComponent("GraphMLView") as GraphMLView;
		gm = gv.gm;
    }
	public void Update () 
	{
		Render();
	}	
	/// <summary>
	/// Needs gm, so it can only run after Start. Each model node's GameObject gets an
	/// unlit-by-default sphere child at its centre, 2.725 times the node's scale, with an outline
	/// material that Render later writes to.
	/// </summary>
	public void instantiate()
	{
		foreach(var node in gm.Nodes)
		{
			GameObject Node = gv.getNodeByIndex(node.Key.ToString());
			GameObject glow = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			glow.transform.parent = Node.transform;
			glow.transform.localPosition = Vector3.zero;
			glow.transform.localScale = Vector3.one * 2.725f;
			Material mat = new Material(Shader.Find("Custom/Outline"));
            glow.GetComponent<Renderer>().material = mat;
		}
	}
	public IEnumerator render()
	{
		yield return null;
	}
	public void Render()
	{
		// Acts as an if: when gm is null it logs and returns, once per frame, until Start sets it.
		while(gm == null)
		{
			Debug.Log("gm = null");
			return;
		}
		// Only children whose name parses as an integer are treated as nodes; the number is both
		// the model key and the name.
		foreach(Transform node in transform)
		{
			int tmp;
			try
			{
				tmp = System.Convert.ToInt32(node.name);
			}
			catch
			{
				continue;
			}
			
				foreach(Transform glow in node)
				{
					
					float f_isglow=0.0015f;
					Color c1 = gm.Nodes[tmp].DefaultColor;
					
					glow.GetComponent<Renderer>().material.SetColor("_OutlineColor", c1);
					// The glow's outline has the other providers' width, tinted by the node's colour.
					glow.GetComponent<Renderer>().material.SetFloat("_Outline", f_isglow);
				}
				// Each frame the node is snapped to the model's coordinates, so any position set
				// elsewhere is overwritten.
				node.transform.localPosition = gm.Nodes[tmp].currentCoordinates;
		}
	}
	public void ShowEdges(atlasType at, bool destroyEdges, int modulo) 
	{ 
		if(destroyEdges)
		    DestroyEdges();
		
		activateEdges = true;
	}
	
	public void cleanEdges()
	{
		foreach(Transform node in transform)
		{
			// A name of exactly eight characters cannot be more than the bare prefix, so it is
			// skipped before Substring.
			if(node.gameObject.name.Length <= 8)
				continue;
			if(node.gameObject.name.Substring(0,8) == "connect_")
				GameObject.Destroy(node.gameObject);
		}
	}
	
	public void ShowEdgesToNeighbors(atlasType at, int nodeIndex, int modulo, bool destroyEdges) 
	{ 
		if(destroyEdges)
		    DestroyEdges();
		
		activateEdges = true;
	}
	public void ShowEdges(atlasType at, string filter, bool destroyEdges) 
	{ 
		if(destroyEdges)
		    DestroyEdges();
		
		activateEdges = true;
	}
	/// <summary>
	/// Besides the weight bounds, this sets the shared static thickness, which affects later edge
	/// building everywhere.
	/// </summary>
	public void ShowEdges(atlasType at, float minStrength , float maxStrength, float thickness, bool destroyEdges) 
	{ 
		if(destroyEdges)
		    DestroyEdges();
		
		StandardGeometryProvider.thikcness = thickness;
		infWeightTh = minStrength;
		supWeightTh = maxStrength;
		
		activateEdges = true;
	}
	public void SetEdgesParameters(float minStrength , float maxStrength, float thickness) 
	{ 
		StandardGeometryProvider.thikcness = thickness;
		infWeightTh = minStrength;
		supWeightTh = maxStrength;
	}
	public void ResetEdgesParameters() 
	{ 
		StandardGeometryProvider.thikcness = 0.021f;
		infWeightTh = 0;
		supWeightTh = 1f;
	}
	public void DestroyEdges()
	{
		foreach(Transform edge in transform)
		{
			if(edge.gameObject.name.Length < 3)
				continue;
			// Matches the edges_path and edges_<region> objects that RecalculateEdges creates.
			// Unity destroys them at the end of the frame, not at once.
			if(edge.gameObject.name.Substring(0,3) == "edg")
				GameObject.Destroy(edge.gameObject);
		}
		
		destroyEdges = false;
	}
	public void DestroyPathEdges()
	{
		foreach(Transform edge in transform)
		{
			if(edge.gameObject.name.Length < 4)
				continue;
			// edges_path begins with edg, not path, so DestroyEdges removes it and this method
			// does not.
			if(edge.gameObject.name.Substring(0,4) == "path")
				GameObject.Destroy(edge.gameObject);
		}
		
		destroyEdges = false;
	}
	public void RecalculateEdges(atlasType at, string regionID)
	{
		Debug.Log("RecalculateEdges2");
		
		// Node ids are read by dropping their first character, e.g. "n5" gives node 5.
		foreach(nodeGroupType ngt in at.nodelist.nodegroup)
		{
			if(ngt.regionid != regionID)
				continue;
			
			GameObject go = new GameObject("edges_"+ngt.regionid);
			
			go.transform.parent = gameObject.transform;
			go.transform.localPosition = Vector3.zero;

			MeshFilter m = go.AddComponent<MeshFilter>();
			
			go.AddComponent<MeshRenderer>();

			Material newMat = new Material(Shader.Find("Custom/cBasic"));
			go.GetComponent<Renderer>().material = newMat;
			
			VisualizationProperties vp  = GetComponent("VisualizationProperties") as VisualizationProperties;
			
			
			go.GetComponent<Renderer>().material.SetTexture("_MainTex", vp.edgeText);


			

			// First pass: count only edges whose target node is in the same group. The second pass
			// must use the same loops and test, since the arrays are sized from this count.
			int numEdges = 0;
			foreach(nodeType nt in ngt.node)
			{
				foreach(GraphModel.Edge edge in gm.Nodes[Convert.ToInt32(nt.id.Remove(0,1))].EdgesTo)
				{
					foreach(nodeType _nt in ngt.node)
					{
						if( Convert.ToInt16(_nt.id.Substring(1)) == edge.NodeTo)
							numEdges++;
					}
				}
			}
			
			// instanceEdge writes 12 vertices and 36 triangle indices per edge at slot i, so two
			// edges need 24 vertices and 72 indices.
			Vector3[] newVertices = new Vector3[(numEdges) *12];
			Vector3[] newNormals = new Vector3[(numEdges) *12];
        	Vector2[] newUV = new Vector2[(numEdges) *12];
			int[] newTriangles = new int[ (numEdges) * 12 * 3];
			int i= 0 ;
			
			foreach(nodeType nt in ngt.node)
			{
				foreach(GraphModel.Edge edge in gm.Nodes[Convert.ToInt32(nt.id.Remove(0,1))].EdgesTo)
				{
					foreach(nodeType _nt in ngt.node)
					{
						if( Convert.ToInt16(_nt.id.Substring(1)) == edge.NodeTo)
						{
							Vector3 fromvec = transform.TransformPoint( gm.Nodes[Convert.ToInt32(nt.id.Remove(0,1))].currentCoordinates);
							Vector3 tovec  = transform.TransformPoint( gm.Nodes[edge.NodeTo].currentCoordinates);
			
							// Leaves the shared static thickness at 0.1 after the loop has run for
							// any edge.
							StandardGeometryProvider.thikcness = .1f;
							StandardGeometryProvider.instanceEdge(fromvec , tovec, 1f, i, ref newVertices, ref newUV, ref newTriangles, ref newNormals);
							i++;
						}
					}
				}
			}
			
			// Vertices are assigned before triangles because Unity checks triangle indices against
			// the current vertex count. RecalculateNormals then replaces the normals assigned
			// here.
			m.mesh.vertices = newVertices;
			m.mesh.triangles = newTriangles;
			m.mesh.uv = newUV;
			m.mesh.normals = newNormals;
			
			m.mesh.RecalculateBounds();
			m.mesh.RecalculateNormals();
		}
	}
	public void RecalculateEdges()
	{
		Debug.Log("RecalculateEdges1");
		
		GameObject go = new GameObject("edges_path");
		
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = Vector3.zero;

		MeshFilter m = go.AddComponent<MeshFilter>();
		
		go.AddComponent<MeshRenderer>();

		Material newMat = new Material(Shader.Find("Self-Illumin/Diffuse"));
		go.GetComponent<Renderer>().material = newMat;
		
		VisualizationProperties vp  = GetComponent("VisualizationProperties") as VisualizationProperties;
		
		
		go.GetComponent<Renderer>().material.SetTexture("_MainTex", vp.edgeText);


		
		int numEdges = gm.Edges.Count;
		
		Vector3[] newVertices = new Vector3[(numEdges) *12];
		Vector3[] newNormals = new Vector3[(numEdges) *12];
        Vector2[] newUV = new Vector2[(numEdges) *12];
		int[] newTriangles = new int[ (numEdges) * 12 * 3];
		int i= 0 ;
		
		
		foreach(GraphModel.Edge edge in gm.Edges)
		{
			Vector3 fromvec = transform.TransformPoint( gm.Nodes[edge.NodeFrom].currentCoordinates);
			Vector3 tovec  = transform.TransformPoint( gm.Nodes[edge.NodeTo].currentCoordinates);
			
			// Maps weight to width: weight 0 gives 0.5, weight 1 gives 2.0. Thickness is whatever
			// the static currently holds.
			StandardGeometryProvider.instanceEdge(fromvec , tovec, (edge.Weight*1.5f)+0.5f, i, ref newVertices, ref newUV, ref newTriangles, ref newNormals);
			i++;
		}
		
		m.mesh.vertices = newVertices;
		m.mesh.triangles = newTriangles;
		m.mesh.uv = newUV;
		m.mesh.normals = newNormals;
		
		m.mesh.RecalculateBounds();
		m.mesh.RecalculateNormals();
	}
	public void RecalculateEdges(atlasType at, int modulo, int nodeIndex = -1) {}

	public void AnimateEdges(atlasType at) 
	{
		RecalculateEdges(at,string.Empty);
		activateEdges = true;
	}

	public void HideEdges()
	{
		activateEdges = false;
	}
	/// <summary>
	/// Rebuilds the full edge mesh from scratch. The old edge objects are only queued for
	/// destruction, so both exist until the frame ends.
	/// </summary>
	public void ShowEdges()
	{
		DestroyEdges();
		RecalculateEdges(); 
		activateEdges = false;
	}
	public void ShowPath()
	{
	    Debug.Log("ShowPath is not implemented in GazeHeatMapGP");
	}
	
	public void Cleanup()
	{
		System.Collections.Generic.Queue<GameObject> DestroyQueue = new System.Collections.Generic.Queue<GameObject>();
		// Children whose name starts with a digit (node objects) are collected first and destroyed
		// after the loop.
		foreach(Transform sphere in transform)
		{
			int tmp;
			if(int.TryParse(sphere.name.Substring(0,1),out tmp))
            {
				DestroyQueue.Enqueue(sphere.gameObject);
            }
        }

        while(DestroyQueue.Count != 0)
        {
            GameObject.Destroy(DestroyQueue.Dequeue());
        }
    }
	void OnDestroy()
	{
	}
	public void DestroyTempEdges()
	{
		foreach(Transform edge in transform)
		{
			if(edge.gameObject.name.Length < 3)
				continue;
			if(edge.gameObject.name.Substring(0,3) == "tmp")
				GameObject.Destroy(edge.gameObject);
		}
		
		destroyEdges = false;
	}
	/// <summary>
	/// With the default modulation 0, the fill colour becomes black and the outline keeps full
	/// strength. With modulation 1, NORMAL fills (0.2, 0.12, 0.2) and scales the outline by 0.8.
	/// From 1.8 up, the outline goes black. The multiplication also scales alpha.
	/// </summary>
	private void ApplyVisualState(SphereVisualStates state, ref Color _color, ref float _outlineThickness, ref Color _outlineColor, float modulation = 0)
    {
		switch(state)
        {
            case SphereVisualStates.NORMAL:

                _color = new Color(0.2f, 0.12f, 0.2f) * modulation;
				_outlineThickness = 0.0015f;
				_outlineColor = new Color (0.7f, 0.7f, 0.701f) * Mathf.Clamp01(1.8f - modulation);
                break;

            case SphereVisualStates.EXCITED:
				
                _color = new Color(0.72f, 0.72f, 1f) * modulation;
				_outlineThickness = 0.0015f;
				_outlineColor = new Color (1f, 1f, 1.01f) * Mathf.Clamp01(1.8f - modulation);

                break;
		}
	}
	
	public void AddNodesToIgnoreCollisionLayer(int bookMarkIndex)
	{
		// Indexed by node number minus one, so node "1" reads slot 0.
		bool[] nodesShown = gm.getBookmarkedNodes(bookMarkIndex);
		
		foreach(Transform node in transform)
		{
			int tmp;
			try
			{
				tmp = System.Convert.ToInt32(node.name);
			}
			catch
			{
				continue;
			}
			
			foreach(Transform glow in node)
			{
				// Only moves glows of nodes not shown to Ignore Raycast; glows of shown nodes keep
				// their current layer.
				if(!nodesShown[tmp-1])
					glow.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
			}
		}
		
	}
	public void StartSimulation()
	{
	}
	
	public void LoadSimulation(int file)
	{
	}
}
