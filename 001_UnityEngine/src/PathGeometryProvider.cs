/*
 * Drives the look of graph nodes and builds edge meshes on the graph's root object. Start copies
 * the GraphModel from the sibling GraphMLView, and Update then calls Render each frame. Render
 * visits children whose names parse as integers, recolors their renderers with the NORMAL palette
 * and moves them to the node's current coordinates. The edge builders create a child named edges_
 * plus a suffix and pack the chosen edges into one mesh through
 * StandardGeometryProvider.instanceEdge. The Destroy methods remove children by name prefix, so
 * child naming is what ties building, drawing and cleanup together.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Vectrosity;
using UnityEngine;
using UnityEngine.UI;

public class PathGeometryProvider : MonoBehaviour, IGeometryProvider
{
    public enum SphereVisualStates
    {
        NORMAL
    }
    /// <summary>
    /// Taken once from GraphMLView in Start; Render logs and returns while it is null.
    /// </summary>
    private GraphModel gm;
    private GraphMLView gv;

    private bool activateEdges;
    private bool destroyEdges;

    /// <summary>
    /// Edge weight band set by SetEdgesParameters and reset to 0..1 by ResetEdgesParameters.
    /// </summary>
    private float infWeightTh;
    private float supWeightTh = 1f;
    private int maxFixations;
    private float smoothTime;

    private void Start()
    {
        gv = gameObject.GetComponent("GraphMLView") as GraphMLView;
        this.gm = gv.gm;
    }

    public void Update()
    {

        Render();

    }
    /// <summary>
    /// Adds a centered sphere of scale 0.725 with an outline material under the object GraphMLView
    /// returns for each node key; Start must have run first so that gm is set.
    /// </summary>
    public void instantiate()
    {
        // We set the outline of each sphere corresponding to each node
        foreach (var KVP in gm.Nodes)
        {
            GameObject go = gv.getNodeByIndex(KVP.Key.ToString());
            GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            sphere.transform.parent = go.transform;
            sphere.transform.localPosition = Vector3.zero;
            sphere.transform.localScale = Vector3.one * 0.725f;
            Material mat = new Material(Shader.Find("Custom/Outline"));
            sphere.GetComponent<Renderer>().material = mat;
        }
    }

    public IEnumerator render()
    {
        yield return null;
    }

    public void Render()
    {

        if (gm == null)
        {
            Debug.Log("gm = null");
            return;
        }

        // Non-numeric names such as edges_path make Convert.ToInt32 throw, and the catch skips
        // them, so only node regions are restyled and moved.
        foreach (Transform region in transform)
        {
            int name = 0;
            try
            {
                name = Convert.ToInt32(region.name);
            }
            catch
            {
                continue;
            }
            // A modulation of 1 gives the NORMAL fill, with the outline scaled by Clamp01(0.8).
            float modulation = 1;

            PathGeometryProvider.SphereVisualStates visualState = SphereVisualStates.NORMAL;

            // Apply state:
            Color _color = gm.Nodes[name].DefaultColor;
            // Apply outline:
            float _outlineThickness = 0f;
            // Apply outline color:
            Color _outlineColor = gm.Nodes[name].DefaultColor;
            // NORMAL overwrites all three outputs, so the DefaultColor starting values are
            // replaced.
            ApplyVisualState(visualState, ref _color, ref _outlineThickness, ref _outlineColor, modulation);
            foreach (Transform f in region)
            {
                f.GetComponent<Renderer>().material.color = _color;
                f.GetComponent<Renderer>().material.SetColor("_OutlineColor", _outlineColor);
                f.GetComponent<Renderer>().material.SetFloat("_Outline", _outlineThickness);
            }

            // We move the nodes last
            region.transform.localPosition = gm.Nodes[name].currentCoordinates;

        }
    }

    /// <summary>
    /// When destroyEdges is true, children whose names start with edg are removed before the flag
    /// is set.
    /// </summary>
    public void ShowEdges(atlasType at, bool destroyEdges, int modulo)
    {
        if (destroyEdges)
        {
            DestroyEdges();
        }
        this.activateEdges = true;
    }
        public void cleanEdges()
    {
        foreach(Transform edge in transform)
        {
            // The length check guards Substring; a name of exactly connect_ has length 8 and is
            // kept.
            if (edge.gameObject.name.Length > 8 && edge.gameObject.name.Substring(0, 8) == "connect_")
            {
                    Destroy(edge.gameObject);
            }
        }
    }

    public void ShowEdgesToNeighbors(atlasType at, int nodeIndex, int modulo, bool destroyEdges)
    {
        if (destroyEdges)
        {
            DestroyEdges();
        }
        this.activateEdges = true;
    }

    public void ShowEdges(atlasType at, string filter, bool destroyEdges)
    {
        if (destroyEdges)
        {
            DestroyEdges();
        }
        this.activateEdges = true;
    }

    public void ShowEdges(atlasType at, float minStrength, float maxStrength, float thickness, bool destroyEdges)
    {
        if (destroyEdges)
        {
            DestroyEdges();
        }

        this.activateEdges = true;
    }

    public void SetEdgesParameters(float minStrength, float maxStrength, float thickness)
    {
        // thikcness is a static field of StandardGeometryProvider, so this changes one shared
        // value rather than per-instance state; RecalculateEdges(at, regionID) sets it to 0.1
        // before each edge.
        StandardGeometryProvider.thikcness = thickness;

        this.infWeightTh = minStrength;
        this.supWeightTh = maxStrength;
    }

    public void ResetEdgesParameters()
    {
        StandardGeometryProvider.thikcness = 0.021f;
        this.infWeightTh = 0f;
        this.supWeightTh = 1f;
    }

    public void DestroyEdges()
    {
        foreach (Transform edge in transform)
        {
            // Skipping names shorter than three keeps Substring from throwing; the edg prefix
            // matches edges_path and edges_ followed by a region id, so this clears meshes built
            // by both mesh-building RecalculateEdges overloads.
            if (edge.gameObject.name.Length < 3)
            {
                continue;
            }
            if (edge.gameObject.name.Substring(0, 3) == "edg")
            {
                Destroy(edge.gameObject);
            }				
        }
        this.destroyEdges = false;
    }

    public void DestroyPathEdges()
    {
        foreach (Transform edge in transform)
        {
            if (edge.gameObject.name.Length < 4)
            {
                continue;
            }
            // edges_path starts with edges, not path, so it is not removed here.
            if (edge.gameObject.name.Substring(0, 4) == "path")
            {
                Destroy(edge.gameObject);
            }
        }
        this.destroyEdges = false;
    }

    public void RecalculateEdges(atlasType at, string regionID)
    {   
        Debug.Log("RecalculateEdges2");
        // Only node groups whose regionid equals regionID are built; AnimateEdges passes an empty
        // string.
        foreach (nodeGroupType nodeGroup in at.nodelist.nodegroup)
        {
            if (nodeGroup.regionid != regionID)
            {
                continue;
            }
            GameObject edges = new GameObject("edges_" + nodeGroup.regionid);
            edges.transform.parent = gameObject.transform;
            edges.transform.localPosition = Vector3.zero;
            MeshFilter mf = edges.AddComponent<MeshFilter>();
            MeshRenderer mr = edges.AddComponent<MeshRenderer>();
            Material mat = new Material(Shader.Find("Custom/cBasic"));
            mr.material = mat;

            VisualizationProperties vp = GetComponent("VisualizationProperties") as VisualizationProperties;
            mr.material.SetTexture("_MainTex", vp.edgeText);
            // The first pass counts edges whose target node is in the same group so the buffers
            // can be sized; the second pass must keep the same test and order, or eIndex would run
            // past the arrays.
            int nEdges = 0;
            foreach (nodeType node in nodeGroup.node)
            {
                // Node ids drop their first character and parse the rest, e.g. an id like n12
                // gives key 12.
                foreach (GraphModel.Edge edge in gm.Nodes[Convert.ToInt32(node.id.Remove(0, 1))].EdgesTo)
                {
                    foreach (nodeType n in nodeGroup.node)
                    {
                        if (Convert.ToInt16(n.id.Substring(1)) == edge.NodeTo)
                        {
                            nEdges++;
                        }
                    }
                }
            }
            // Twelve vertices and 36 triangle indices per edge; with Unity's default 16-bit index
            // format a mesh holds at most 65535 vertices, about 5461 edges.
            Vector3[] vertices = new Vector3[nEdges * 12];
            Vector3[] normals = new Vector3[nEdges * 12];
            Vector2[] uvs = new Vector2[nEdges * 12];
            int[] triangles = new int[(nEdges * 12) * 3];
            int eIndex = 0;
            foreach (nodeType node in nodeGroup.node)
            {
                foreach (GraphModel.Edge edge in gm.Nodes[Convert.ToInt32(node.id.Remove(0, 1))].EdgesTo)
                {
                    foreach (nodeType n in nodeGroup.node)
                    {
                        if (Convert.ToInt16(n.id.Substring(1)) == edge.NodeTo)
                        {
                            // TransformPoint turns node coordinates from this object's local space
                            // into world space before they are used as vertices.
                            Vector3 orgCoord = transform.TransformPoint(gm.Nodes[Convert.ToInt32(node.id.Remove(0, 1))].currentCoordinates);
                            Vector3 destCoord = transform.TransformPoint(gm.Nodes[edge.NodeTo].currentCoordinates);
                            StandardGeometryProvider.thikcness = 0.1f;
                            StandardGeometryProvider.instanceEdge(orgCoord, destCoord, 1, eIndex, ref vertices, ref uvs, ref triangles, ref normals);
                            eIndex++;
                        }
                    }
                }
            }
            // Vertices go in before triangles because Unity checks triangle indices against the
            // current vertex count; RecalculateNormals runs last, so the normals array passed in
            // is replaced.
            mf.mesh.vertices = vertices;
            mf.mesh.triangles = triangles;
            mf.mesh.uv = uvs;
            mf.mesh.normals = normals;
            mf.mesh.RecalculateBounds();
            mf.mesh.RecalculateNormals();
        }
    }

    public void RecalculateEdges(atlasType at, int modulo, int nodeIndex = -1)
    {
    }

    /// <summary>
    /// Rebuilds every edge in gm.Edges into a single edges_path child; call DestroyEdges first, as
    /// ShowEdges() does, or a second edges_path child is added.
    /// </summary>
    public void RecalculateEdges()
    {
        GameObject edges = new GameObject("edges_path");
        edges.transform.parent = gameObject.transform;
        edges.transform.localPosition = Vector3.zero;
        MeshFilter mf = edges.AddComponent<MeshFilter>();
        MeshRenderer mr = edges.AddComponent<MeshRenderer>();
        Material mat = new Material(Shader.Find("Self-Illumin/Diffuse"));
        mr.material = mat;

        VisualizationProperties vp = GetComponent("VisualizationProperties") as VisualizationProperties;
        mr.material.SetTexture("_MainTex", vp.edgeText);

        int totalEdges = gm.Edges.Count;

        Vector3[] vertices = new Vector3[totalEdges * 12];
        Vector3[] normals = new Vector3[totalEdges * 12];
        Vector2[] uvs = new Vector2[totalEdges * 12];
        int[] triangles = new int[(totalEdges * 12) * 3];
        int eIndex = 0;
        foreach (GraphModel.Edge edge in gm.Edges)
        {
            Vector3 orgCoord = transform.TransformPoint(gm.Nodes[edge.NodeFrom].currentCoordinates);
            Vector3 destCoord = transform.TransformPoint(gm.Nodes[edge.NodeTo].currentCoordinates);
            // The weight passed on is Weight * 1.5 + 0.5: a weight of 0 gives 0.5, 0.4 gives 1.1
            // and 1 gives 2.0.
            StandardGeometryProvider.instanceEdge(orgCoord, destCoord, edge.Weight * 1.5f + 0.5f, eIndex, ref vertices, ref uvs, ref triangles, ref normals);
            eIndex++;
        }
        mf.mesh.vertices = vertices;
        mf.mesh.triangles = triangles;
        mf.mesh.uv = uvs;
        mf.mesh.normals = normals;
        mf.mesh.RecalculateBounds();
        mf.mesh.RecalculateNormals();
    }

    public void AnimateEdges(atlasType at)
    {
        RecalculateEdges(at, string.Empty);
        activateEdges = true;
    }

    public void HideEdges()
    {
        activateEdges = false;
    }

    /// <summary>
    /// Destroy is deferred until the end of the frame, so the old mesh and the new edges_path child
    /// coexist until then; the flag is cleared afterwards.
    /// </summary>
    public void ShowEdges()
    {
        DestroyEdges();
        RecalculateEdges();
        activateEdges = false;
    }

    public void DestroyTempEdges()
    {
        foreach (Transform edge in transform)
        {
            if (edge.gameObject.name.Length < 3)
            {
                continue;
            }
            if (edge.gameObject.name.Substring(0, 3) == "tmp")
            {
                Destroy(edge.gameObject);
            }
        }
        this.destroyEdges = false;
    }

    public void Cleanup()
    {
        // Children are gathered first because DestroyImmediate removes them from the hierarchy at
        // once, which would disturb the foreach over transform.
        Queue<GameObject> toDestroy = new Queue<GameObject>();
        foreach (Transform child in transform)
        {
            int dummy;
            // Any child whose name begins with a digit is removed, which covers the numeric
            // regions Render drives.
            if (Int32.TryParse(child.name.Substring(0, 1), out dummy))
            {
                toDestroy.Enqueue(child.gameObject);
            }
        }
        // They go at once, so the node objects ReloadModel adds next are the only ones by name.
        while (toDestroy.Count != 0)
        {
            DestroyImmediate(toDestroy.Dequeue());
        }
    }

    void OnDestroy()
    {
    }

    public void ShowPath()
    {
        Debug.Log("ShowPath is not implemented inPathGP");
    }
    
    // Decide which visual attribues are to be taken for the SphereVisualState _state and write them into the variable _color.
    void ApplyVisualState(PathGeometryProvider.SphereVisualStates state, ref Color _color, ref float _outlineThickness, ref Color _outlineColor, float modulation = 0.0f)
    {
        // With modulation 1 the fill is (0.2, 0.12, 0.2) and the outline (0.12, 0.12, 0.648) with
        // alpha 0.8, since multiplying a Color scales alpha too; the default modulation 0 gives a
        // fully transparent black fill and an unscaled outline.
        switch (state)
        {
            case SphereVisualStates.NORMAL:
                _color = new Color(0.2f, 0.12f, 0.2f) * modulation;
                _outlineThickness = 0.15f * 0.01f;
                _outlineColor = new Color(0.15f, 0.15f, 0.81f) * Mathf.Clamp01(1.8f - modulation);
                break;
        }
    }
    public void AddNodesToIgnoreCollisionLayer(int bookMarkIndex)
    {
        // Entry i belongs to node i+1, hence name-1 below: region 1 reads element 0.
        bool[] bookMarkedNodes = gm.getBookmarkedNodes(bookMarkIndex);

        foreach (Transform region in transform)
        {
            // name the region with name, which is currently the node index in the graph.
            int name = 0;
            try
            {
                name = Convert.ToInt32(region.name);

            }
            catch
            {
                continue;
            }

            foreach (Transform sphere in region)
            {
                // Only spheres of nodes that are not bookmarked move to Ignore Raycast; bookmarked
                // ones keep whatever layer they had, so earlier calls are not undone.
                if (!bookMarkedNodes[name-1])
                {

                    sphere.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
                }
            }
        }
    }

	public void StartSimulation () {}
	public void LoadSimulation (int file) {}
}
