/*
 * Drives the intro display of the graph. instantiate attaches an outlined sphere to each node
 * object that GraphMLView holds. Update then calls Render every frame, which moves each
 * numerically named child to its node's current coordinates and recolors its spheres, picking the
 * excited look at random. Start must run first, since these methods read the gm and gv that it
 * sets. The edge methods build meshes through the shared static
 * StandardGeometryProvider.instanceEdge into child containers named "edges_...", with each edge
 * filling 12 vertex slots. Other methods remove children by name prefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// This class renders the introduction of the visualization.
/// It renders the nodes from the graph.
/// </summary>
public class IntroGeometryProvider : MonoBehaviour, IGeometryProvider
{
    /// <summary>
    /// Graph model taken from the GraphMLView in Start; Render does nothing while it is null.
    /// </summary>
    GraphModel gm;
    GraphMLView gv;
    /// <summary>
    /// Set true by the ShowEdges overloads and AnimateEdges, and false by HideEdges and
    /// ShowEdges().
    /// </summary>
    bool activateEdges;
    /// <summary>
    /// Cleared by each Destroy* method after it removes its children.
    /// </summary>
    bool destroyEdges;
    /// <summary>
    /// Lower and upper edge weight bounds, written by SetEdgesParameters and restored to 0 and 1 by
    /// ResetEdgesParameters.
    /// </summary>
    float infWeightTh;
    int maxFixations;
    float supWeightTh = 1;

    /// <summary>
    /// Used for the node visual state.
    /// </summary>
    public enum SphereVisualStates
    {
        NORMAL = 0,
        EXCITED = 1
    }

    /// <summary>
    /// Initializes variables
    /// </summary>
    void Start()
    {
        // Needs a GraphMLView on the same GameObject, and its gm must already be set, because gm
        // is copied once here and never refreshed.
        gv = gameObject.GetComponent("GraphMLView") as GraphMLView;
        gm = gv.gm;
    }

    /// <summary>
    /// Called once per frame.
    /// Renders the current frame.
    /// </summary>
    public void Update()
    {
        Render();
    }

    /// <summary>
    /// Called at the beginning of the geometry provider cycle to instantiate needed objects.
    /// </summary>
    public void instantiate()
    {
        foreach (KeyValuePair<int, GraphModel.Node> e in gm.Nodes)
        {
            // Node objects are looked up by the model key as a string, so instantiate must run
            // after GraphMLView has created them. Each call adds another sphere under each node.
            GameObject go = gv.getNodeByIndex(e.Key.ToString());
            GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);

            sphere.transform.parent = go.transform;
            sphere.transform.localPosition = Vector3.zero;
            sphere.transform.localScale = Vector3.one * 0.725f;

            // Each sphere gets its own material instance, so Render can color spheres
            // independently.
            Material material = new Material(Shader.Find("Custom/Outline"));
            sphere.GetComponent<Renderer>().material = material;
        }
    }

    /// <summary>
    /// Render function of the intro geometry provider
    /// </summary>
    /// <returns>Enumerator that yields once.</returns>
    public IEnumerator render()
    {
        yield return null;
    }

    /// <summary>
    /// Per frame node updating.
    /// </summary>
    public void Render()
    {
        // Acts as an if: it logs once and leaves the frame.
        while (gm == null)
        {
            Debug.Log("gm = null");
            return;
        }

        // Only children whose names parse as integers are node objects; edge containers such as
        // "edges_path" fail Convert.ToInt32 and are skipped.
        foreach (Transform child in transform)
        {
            int nodeId;
            try
            {
                nodeId = Convert.ToInt32(child.name);
            }
            catch { continue; }
            SphereVisualStates visualStates = SphereVisualStates.NORMAL;
            foreach (Transform sphere in child)
            {
                
                // A modulation of 1 gives each state's own fill, with the outline scaled by
                // Clamp01(1.8 - 1) = 0.8.
                float modulation = 1;
                visualStates = SphereVisualStates.NORMAL; 
                // The state is rolled again for every sphere on every frame, so about 15% of
                // spheres show the excited look at any moment and which ones they are changes each
                // frame.
                if (UnityEngine.Random.value < 0.15f)
                {
                    visualStates = SphereVisualStates.EXCITED;
                }

                // Both handled states overwrite all three values, so these DefaultColor seeds only
                // survive a state the switch does not handle.
                Color _color = gm.Nodes[nodeId].DefaultColor;
                float _outlineThickness = 0;
                Color _outlineColor = gm.Nodes[nodeId].DefaultColor;
                ApplyVisualState(visualStates, ref _color, ref _outlineThickness, ref _outlineColor, modulation);

                sphere.GetComponent<Renderer>().material.color = _color;
                sphere.GetComponent<Renderer>().material.SetColor("_OutlineColor", _outlineColor);
                sphere.GetComponent<Renderer>().material.SetFloat("_Outline", _outlineThickness);
            }

            // Positions are re-applied each frame, so changes to currentCoordinates show up
            // without further calls.
            child.transform.localPosition = gm.Nodes[nodeId].currentCoordinates;

        }
    }
    
    /// <summary>
    /// Called during the geometry provider lifetime to enable the edges.
    /// </summary>
    /// <param name="destroyEdges">Destroys the existing edges first when true.</param>
    public void ShowEdges(atlasType at, bool destroyEdges, int modulo)
    {
        // This overload and the next three build no geometry themselves. They only clear existing
        // edges on request and set the flag.
        if (destroyEdges) DestroyEdges();
        activateEdges = true;
    }

    public void cleanEdges()
    {
        foreach (Transform child in transform)
        {
            // The length check guards Substring; a name exactly "connect_" is left in place
            // because it is not longer than 8.
            if (child.gameObject.name.Length > 8)
                if (child.gameObject.name.Substring(0, 8) == "connect_")
                    Destroy(child.gameObject);
        }
    }

    public void ShowEdgesToNeighbors(atlasType at, int nodeIndex, int modulo, bool destroyEdges)
    {
        if (destroyEdges) DestroyEdges();
        activateEdges = true;
    }

    public void ShowEdges(atlasType at, String filter, bool destroyEdges)
    {
        if (destroyEdges) DestroyEdges();
        activateEdges = true;
    }

    public void ShowEdges(atlasType at, float minStrength, float maxStrength, float thickness, bool destroyEdges)
    {
        if (destroyEdges) DestroyEdges();
        activateEdges = true;
    }

    public void SetEdgesParameters(float minStrength, float maxStrength, float thickness)
    {
        // The thickness is a static on StandardGeometryProvider, so this change also affects every
        // other user of that class.
        StandardGeometryProvider.thikcness = thickness;
        infWeightTh = minStrength;
        supWeightTh = maxStrength;
    }

    public void ResetEdgesParameters()
    {
        // Restores the values the thresholds start with, with 0.021 as the edge thickness.
        StandardGeometryProvider.thikcness = 0.021f;
        infWeightTh = 0;
        supWeightTh = 1;
    }
    public void DestroyEdges()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length < 3)
                continue;
			// The "edg" prefix also matches the "edges_..." containers that RecalculateEdges
			// creates. Destroy is deferred to the end of the frame, so removing children while
			// enumerating transform is allowed.
			if (child.gameObject.name.Substring(0, 3) == "edg")
				Destroy(child.gameObject);
        }
        destroyEdges = false;
    }
    public void DestroyPathEdges()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length < 4)
                continue;
			// The container made by RecalculateEdges() is named "edges_path", which starts with
			// "edg", so this method does not remove it; DestroyEdges does.
			if (child.gameObject.name.Substring(0, 4) == "path")
				Destroy(child.gameObject);
        }
        destroyEdges = false;
    }
    public void RecalculateEdges(atlasType at, string regionID)
    {
        Debug.Log("RecalculateEdges2");
        // Builds one mesh for each node group whose regionid equals regionID, holding only the
        // edges whose two ends both belong to that group.
        foreach (nodeGroupType ng in at.nodelist.nodegroup)
        {
            // skip if the group is not the selected region
			if (ng.regionid != regionID)
                continue;

            GameObject edgeContainer = new GameObject("edges_" + ng.regionid);
            edgeContainer.transform.parent = gameObject.transform;
            edgeContainer.transform.localPosition = Vector3.zero;

            MeshFilter meshFilter = edgeContainer.AddComponent<MeshFilter>();
            MeshRenderer meshRenderer = edgeContainer.AddComponent<MeshRenderer>();
            Material material = new Material(Shader.Find("Custom/cBasic"));
            meshRenderer.material = material;
            VisualizationProperties vision_prop = (VisualizationProperties)this.GetComponent("VisualizationProperties");
            meshRenderer.material.SetTexture("_MainTex", vision_prop.edgeText);

			// The first pass only counts matching edges, so the arrays can be sized exactly. The
			// second pass must visit the same pairs in the same order, or instanceEdge would write
			// past totalCount.
			int totalCount = 0;
			foreach (nodeType n in ng.node)
			{
				// Node ids drop their first character before parsing: an id of "x12" maps to model
				// key 12. The inner comparison uses Convert.ToInt16, so an id above 32767 throws
				// OverflowException there.
				foreach (GraphModel.Edge e in gm.Nodes[Convert.ToInt32(n.id.Remove(0, 1))].EdgesTo)
				{
					foreach (nodeType n2 in ng.node)
					{
						if (Convert.ToInt16(n2.id.Substring(1)) == e.NodeTo)
						{
							totalCount++;
						}
					}
				}
			}
			// *** process nodes and edges
            Vector3[] vertices = new Vector3[totalCount * 12];
            Vector3[] normals = new Vector3[totalCount * 12];
            Vector2[] uvs = new Vector2[totalCount * 12];
            int[] indices = new int[totalCount * 12 * 3];
            int currentEdgeIndex = 0;
            foreach (nodeType n in ng.node)
            {
                foreach (GraphModel.Edge e in gm.Nodes[Convert.ToInt32(n.id.Remove(0, 1))].EdgesTo)
                {
                    foreach (nodeType n2 in ng.node)
                    {
                    	if (Convert.ToInt16(n2.id.Substring(1)) == e.NodeTo)
                    	{
                            Vector3 v1 = transform.TransformPoint(gm.Nodes[Convert.ToInt32(n.id.Remove(0, 1))].currentCoordinates);
                            Vector3 v2 = transform.TransformPoint(gm.Nodes[e.NodeTo].currentCoordinates);

                            // Sets the shared static thickness before every edge, and it stays at
                            // 0.1 after the call, replacing any value from SetEdgesParameters.
                            StandardGeometryProvider.thikcness = 0.1f;
                            StandardGeometryProvider.instanceEdge(v1, v2, 1, currentEdgeIndex, ref vertices, ref uvs, ref indices, ref normals);
                            currentEdgeIndex++;
                        }
                    }
                }
            }
            // *** apply geometry
            meshFilter.mesh.vertices = vertices;
            meshFilter.mesh.triangles = indices;
            meshFilter.mesh.uv = uvs;
            meshFilter.mesh.normals = normals;
            meshFilter.mesh.RecalculateBounds();
            meshFilter.mesh.RecalculateNormals();
        }
    }
    public void RecalculateEdges(atlasType at, int modulo, int nodeIndex = -1)
    {
    }
    /// <summary>
    /// Builds one "edges_path" mesh covering every edge in gm.Edges, using each edge's weight.
    /// </summary>
    public void RecalculateEdges()
    {
        // *** create mesh container
        GameObject edgeContainer = new GameObject("edges_path");
        edgeContainer.transform.parent = gameObject.transform;
        edgeContainer.transform.localPosition = Vector3.zero;

        MeshFilter meshFilter = edgeContainer.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = edgeContainer.AddComponent<MeshRenderer>();
        Material material = new Material(Shader.Find("Self-Illumin/Diffuse"));
        meshRenderer.material = material;
        VisualizationProperties vision_prop = (VisualizationProperties)this.GetComponent("VisualizationProperties");
        meshRenderer.material.SetTexture("_MainTex", vision_prop.edgeText);

        // *** process nodes and edges
        int total = gm.Edges.Count;
        Vector3[] vertices = new Vector3[total * 12];
        Vector3[] normals = new Vector3[total * 12];
        Vector2[] uvs = new Vector2[total * 12];
        int[] indices = new int[total * 12 * 3];
        int currentEdgeIndex = 0;

        foreach (GraphModel.Edge e in gm.Edges)
        {
            Vector3 v1 = transform.TransformPoint(gm.Nodes[e.NodeFrom].currentCoordinates);
            Vector3 v2 = transform.TransformPoint(gm.Nodes[e.NodeTo].currentCoordinates);

            // The third argument grows with weight: weight 0 gives 0.5 and weight 1 gives 2.0,
            // against the fixed 1 used in the per-region overload.
            StandardGeometryProvider.instanceEdge(v1, v2, e.Weight * 1.5f + 0.5f, currentEdgeIndex, ref vertices, ref uvs, ref indices, ref normals);
            currentEdgeIndex++;
        }
        // *** apply geometry
        meshFilter.mesh.vertices = vertices;
        meshFilter.mesh.triangles = indices;
        meshFilter.mesh.uv = uvs; meshFilter.mesh.normals = normals;
        meshFilter.mesh.RecalculateBounds();
        meshFilter.mesh.RecalculateNormals();
    }
    
    public void AnimateEdges(atlasType at)
    {
        // Passes an empty region id, so only groups whose regionid matches it get a mesh.
        RecalculateEdges(at, "");
        activateEdges = true;
    }
    public void HideEdges()
    {
        activateEdges = false;
    }
    public void ShowEdges()
    {
        // Old edges are removed before the full rebuild, yet the flag ends false, unlike the other
        // ShowEdges overloads.
        DestroyEdges();
        RecalculateEdges();
        activateEdges = false;
    }
    public void Cleanup()
    {
        // Children whose names start with a digit are taken as node objects. They are queued first
        // and destroyed afterwards. A child with an empty name makes Substring throw.
        Queue<GameObject> queue = new Queue<GameObject>();
        foreach (Transform t in transform)
        {
            int n;
            if (Int32.TryParse(t.name.Substring(0, 1), out n))
                queue.Enqueue(t.gameObject);
        }
        while (queue.Count != 0)
            Destroy(queue.Dequeue());
    }
    void OnDestroy()
    {
    }
    public void DestroyTempEdges()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length < 3)
                continue;
            if (child.gameObject.name.Substring(0, 3) == "tmp")
                Destroy(child.gameObject);
        }
        destroyEdges = false;
    }

    public void ShowPath()
    {
        Debug.Log("ShowPath is not implemented in IntroGP");
    }

    /// <summary>
    /// Applies a visual state to the pass parameters.
    /// Used by the render function.
    /// </summary>
    /// <param name="state">Visual state enum.</param>
    /// <param name="_color">Sphere color.</param>
    /// <param name="_outlineThickness">Sphere outline thickness.</param>
    /// <param name="_outlineColor">Sphere outline color.</param>
    /// <param name="modulation">Modulation parameter to dim or brighten the colors.</param>
    private void ApplyVisualState(SphereVisualStates state, ref Color _color, ref float _outlineThickness, ref Color _outlineColor, float modulation = 0)
    {
        // With the default modulation of 0 the fill is black and the outline is at full strength,
        // Clamp01(1.8) = 1. At 0.5 the fill halves and the outline stays at 1; the outline only
        // dims once modulation passes 0.8.
        switch (state)
        {
            case SphereVisualStates.NORMAL:
                _color = new Color(0.2f, 0.12f, 0.2f) * modulation;
                _outlineThickness = 0.0015f;
                _outlineColor = new Color(0.7f, 0.7f, 0.701f) * Mathf.Clamp01(1.8f - modulation);
                break;
            case SphereVisualStates.EXCITED:
                _color = new Color(0.72f, 0.72f, 1f) * modulation;
                _outlineThickness = 0.0015f;
                _outlineColor = new Color(1f, 1f, 1.01f) * Mathf.Clamp01(1.8f - modulation);
                break;
        }
    }

    /// <summary>
    /// Called during the geometry provider lifetime to prevent selection of certain nodes.
    /// </summary>
    /// <param name="bookMarkIndex">Specifies the node bookmark in the externally provided node list.</param>
    public void AddNodesToIgnoreCollisionLayer(int bookMarkIndex)
    {
        // Node names are 1-based ids, so the node named "3" reads bookmarks[2]; a node named "0"
        // would index -1 and throw.
        bool[] bookmarks = gm.getBookmarkedNodes(bookMarkIndex);

        foreach (Transform child in transform)
        {
            int parsedName;

            try
            {
                parsedName = Convert.ToInt32(child.name);
            }
            catch { continue; }

            foreach (Transform sphere in child)
            {
                // Spheres of nodes that are not bookmarked move to the Ignore Raycast layer so
                // raycasts skip them. Bookmarked nodes keep their layer.
                if (!bookmarks[parsedName - 1])
                    sphere.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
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
