/*
 * Builds mesh data for graph edges as open six-sided tubes and keeps filter ranges for edge
 * strength and complexity. instanceEdge writes one edge into caller-owned vertex, normal, uv and
 * triangle arrays at slots fixed by the edge index. It passes rotation terms and an origin to
 * c_transform through static fields, so edge builds must not run concurrently. convertAtlasCoord
 * turns atlas text into vectors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vectrosity;
using System;

public class StandardGeometryProvider : ScriptableObject
{
	private static float sin_psi, cos_psi, sin_theta, cos_theta;
	private static int orientation;
	private static Vector3 Origin;

	private float distanceColliderRadius = 80.0f;
    private float proximityColliderRadius = 12.0f;
	private bool RENDER = false;

	private float filterStrengthMin = 0.0f;
	private float filterStrengthMax = 1.0f;
	private float filterComplexMin = 0.0f;
	private float filterComplexMax = 1.0f;

    private Legend legend;

	private List<GameObject> atlasRegions = new List<GameObject> ();

	private bool showColors = true;

	/// <summary>
	/// Base tube radius; instanceEdge scales it for one edge and then restores it.
	/// </summary>
	public static float thikcness = 0.021f;

	/////////////////
    // Brain nodes //
	/////////////////

	public Vector3 centroid;

    private VisualizationProperties currentProperties;

    void Start()
	{

        Legend[] allLegends = FindObjectsOfType(typeof(Legend)) as Legend[];
        legend = allLegends[0];
        
	}

	////////////////////
	// Coloring Nodes //
	////////////////////

	public void RecalculateEdges (atlasType at)
	{
	}    

	////////////////////
	// Instantiate    //
	////////////////////
	public void instantiate()
	{            
	}

    /// <summary>
    /// Any shape other than "cube" picks the sphere. The primitive only lends its built-in shared
    /// mesh, so destroying it leaves that mesh on the nodes. The search covers the whole scene.
    /// </summary>
    public void SwithcNodeMeshes(string shape)
    {
        // Every node object ("node_<key>") takes the mesh of the primitive "cube" or "sphere".
        GameObject primitive = GameObject.CreatePrimitive(shape == "cube" ? PrimitiveType.Cube : PrimitiveType.Sphere);
        foreach (MeshFilter mf in FindObjectsOfType<MeshFilter>())
            if (mf.name.StartsWith("node_")) mf.sharedMesh = primitive.GetComponent<MeshFilter>().sharedMesh;
        Destroy(primitive);
    }

	public void ShowEdges (atlasType at)
	{
	}

	public void HideEdges ()
	{
	}

	public IEnumerator render() { yield return null; }


	/////////////////////
	// Edges Instances //
	/////////////////////
	public static void instanceEdge(Vector3 nodeOrgCoord, Vector3 nodeDestCoord, float weight, int edgeIndex, ref Vector3[] verts, ref Vector2[] uv, ref int[] tris, ref Vector3[] normals)
	{           

		// Each edge takes 12 vertices and 36 triangle indices. For example, edge 3 fills vertices
		// 36..47 and indices 108..143, so the arrays must be sized to match.
		int startIndex = (edgeIndex * 12);
		float distance = Vector3.Distance (nodeOrgCoord, nodeDestCoord);

		// distance per axis
		Vector3 distPerAxis = (nodeDestCoord - nodeOrgCoord);
		Vector3 nodeDifference = new Vector3 (distPerAxis.x, 0.0f, distPerAxis.z);

		// psi is the edge's tilt from vertical: straight up gives sin 0 and cos 1, and horizontal
		// gives sin 1 and cos 0.
		sin_psi = Mathf.Sin (Vector3.Angle (Vector3.up, distPerAxis) * Mathf.Deg2Rad);
		cos_psi = Mathf.Cos (Vector3.Angle (Vector3.up, distPerAxis) * Mathf.Deg2Rad);

		// theta is the heading of the horizontal part, measured from +z. Vector3.Angle is
		// unsigned, and the four branches reduce to one rule: a destination at or right of the
		// origin in x gives a negative sin_theta, one to the left a positive one.
		if (nodeDestCoord.z >= nodeOrgCoord.z && nodeDestCoord.x >= nodeOrgCoord.x) {                
			sin_theta = -Mathf.Sin (Vector3.Angle (Vector3.forward, nodeDifference) * Mathf.Deg2Rad);
			cos_theta = Mathf.Cos (Vector3.Angle (Vector3.forward, nodeDifference) * Mathf.Deg2Rad);

		} else if (nodeDestCoord.z < nodeOrgCoord.z && nodeDestCoord.x < nodeOrgCoord.x) {                
			sin_theta = Mathf.Sin (Vector3.Angle (Vector3.forward, nodeDifference) * Mathf.Deg2Rad);
			cos_theta = Mathf.Cos (Vector3.Angle (Vector3.forward, nodeDifference) * Mathf.Deg2Rad);

		} else if (nodeDestCoord.z < nodeOrgCoord.z && nodeDestCoord.x >= nodeOrgCoord.x) {                
			sin_theta = -Mathf.Sin (Vector3.Angle (Vector3.forward, nodeDifference) * Mathf.Deg2Rad);
			cos_theta = Mathf.Cos (Vector3.Angle (Vector3.forward, nodeDifference) * Mathf.Deg2Rad);

		} else {                
			sin_theta = Mathf.Sin (Vector3.Angle (Vector3.forward, nodeDifference) * Mathf.Deg2Rad);
			cos_theta = Mathf.Cos (Vector3.Angle (Vector3.forward, nodeDifference) * Mathf.Deg2Rad);
            
		}


		Origin = nodeOrgCoord;


		// Top vertices

		float nowThickness = thikcness;
		// The radius is scaled by three times the weight for this edge only: weight 0.5 on the
		// base 0.021 gives 0.0315. The static field is restored afterwards.
		thikcness *= weight * 3;

        try { verts[startIndex + 0] = c_transform(1.0f * thikcness, 0.0f * thikcness, 0 * thikcness); } catch {
            Debug.Log(verts.Length + " " + startIndex);
        }
        // The rings are a hexagon (0.866 is sin 60°) scaled by the radius, at local y 0 and y =
        // distance. c_transform turns local y onto the edge direction, so the far ring lands on
        // the destination node.
        verts[startIndex + 1] = c_transform(0.5f * thikcness, 0.0f * thikcness, 0.866f * thikcness);
		verts[startIndex + 2] = c_transform(-0.5f * thikcness, 0.0f * thikcness, 0.866f * thikcness);
		verts[startIndex + 3] = c_transform(-1.0f * thikcness, 0.0f * thikcness, 0 * thikcness);
		verts[startIndex + 4] = c_transform(-0.5f * thikcness, 0.0f * thikcness, -0.866f * thikcness);
		verts[startIndex + 5] = c_transform(0.5f * thikcness, 0.0f * thikcness, -0.866f * thikcness);

		// Bottom vertices
		verts[startIndex + 6] = c_transform(1.0f * thikcness, distance, 0 * thikcness);
		verts[startIndex + 7] = c_transform(0.5f * thikcness, distance, 0.866f * thikcness);
		verts[startIndex + 8] = c_transform(-0.5f * thikcness, distance, 0.866f * thikcness);
		verts[startIndex + 9] = c_transform(-1.0f * thikcness, distance, 0 * thikcness);
		verts[startIndex + 10] = c_transform(-0.5f * thikcness, distance, -0.866f * thikcness);
		verts[startIndex + 11] = c_transform(0.5f * thikcness, distance, -0.866f * thikcness);

		thikcness = nowThickness;

		// Normals are directions, so they are rotated without the Origin offset.
		Origin = Vector3.zero;

		// Top Normals

		normals[startIndex + 0] = c_transform(1.0f, 0.0f, 0.0f);
		normals[startIndex + 1] = c_transform(0.5f, 0.0f, 0.866f);
		normals[startIndex + 2] = c_transform(-0.5f, 0.0f, 0.866f);
		normals[startIndex + 3] = c_transform(-1.0f, 0.0f, 0.0f);
		normals[startIndex + 4] = c_transform(-0.5f, 0.0f, -0.866f);
		normals[startIndex + 5] = c_transform(0.5f, 0.0f, -0.866f);

		// Bottom Normals
		normals[startIndex + 6] = c_transform(1.0f, 0.0f, 0.0f);
		normals[startIndex + 7] = c_transform(0.5f, 0.0f, 0.866f);
		normals[startIndex + 8] = c_transform(-0.5f, 0.0f, 0.866f);
		normals[startIndex + 9] = c_transform(-1.0f, 0.0f, 0.0f);
		normals[startIndex + 10] = c_transform(-0.5f, 0.0f, -0.866f);
		normals[startIndex + 11] = c_transform(0.5f, 0.0f, -0.866f);

		// uv.x holds the inverse fourth power of the weight clamped to 0.01..1. Weight 1 gives 1,
		// 0.5 gives 16, and 0.01 or less gives 1e8.
		float individual_weight = 1.0f / Mathf.Pow(Mathf.Max(0.01f, Mathf.Min(weight, 1.0f)), 4);

		for (int i = startIndex; i < startIndex + 12; i++) {                
			uv[i].x = individual_weight;
			uv[i].y = 0.0f;                
		}

		// Faces
		int trisIndex = edgeIndex * 12 * 3;
		
		// Each side quad between ring vertices k, k+1 and their far twins k+6, k+7 gets two
		// triangles. The first is (k+1, k+7, k) here and the second is (k+6, k, k+7) in the later
		// block, with vertex 5 wrapping to 0 and 11 to 6. No cap triangles are written.
		tris[trisIndex + 0] = startIndex + 1;
		tris[trisIndex + 1] = startIndex + 7;
		tris[trisIndex + 2] = startIndex + 0;

		tris[trisIndex + 3] = startIndex + 2;
		tris[trisIndex + 4] = startIndex + 8;
		tris[trisIndex + 5] = startIndex + 1;

		tris[trisIndex + 6] = startIndex + 3;
		tris[trisIndex + 7] = startIndex + 9;
		tris[trisIndex + 8] = startIndex + 2;

		tris[trisIndex + 9] = startIndex + 4;
		tris[trisIndex + 10] = startIndex + 10;
		tris[trisIndex + 11] = startIndex + 3;

		tris[trisIndex + 12] = startIndex + 5;
		tris[trisIndex + 13] = startIndex + 11;
		tris[trisIndex + 14] = startIndex + 4;

		tris[trisIndex + 15] = startIndex + 0;
		tris[trisIndex + 16] = startIndex + 6;
		tris[trisIndex + 17] = startIndex + 5;

		// Bottom
		tris[trisIndex + 18] = startIndex + 6;
		tris[trisIndex + 19] = startIndex + 0;
		tris[trisIndex + 20] = startIndex + 7;

		tris[trisIndex + 21] = startIndex + 7;
		tris[trisIndex + 22] = startIndex + 1;
		tris[trisIndex + 23] = startIndex + 8;

		tris[trisIndex + 24] = startIndex + 8;
		tris[trisIndex + 25] = startIndex + 2;
		tris[trisIndex + 26] = startIndex + 9;

		tris[trisIndex + 27] = startIndex + 9;
		tris[trisIndex + 28] = startIndex + 3;
		tris[trisIndex + 29] = startIndex + 10;

		tris[trisIndex + 30] = startIndex + 10;
		tris[trisIndex + 31] = startIndex + 4;
		tris[trisIndex + 32] = startIndex + 11;

		tris[trisIndex + 33] = startIndex + 11;
		tris[trisIndex + 34] = startIndex + 5;
		tris[trisIndex + 35] = startIndex + 6;
            

	}

	/// <summary>
	/// Rotates a local point by psi about x, then applies a heading step about y that also mirrors
	/// x, and adds Origin. Local (0, d, 0) comes out d along the edge from Origin.
	/// </summary>
	private static Vector3 c_transform(float x, float y, float z)
	{            
		return new Vector3 {x = -cos_theta * x - sin_theta * (z * cos_psi + y * sin_psi), y = -z * sin_psi + y * cos_psi, z = -sin_theta * x + cos_theta * (z * cos_psi + y * sin_psi)} + Origin;

	}

	/// <summary>
	/// Reads three numbers in the current culture and swaps the last two, so text "1 2 3" gives (1,
	/// 3, 2). Fewer than three parts, or any parse error, yields the zero vector.
	/// </summary>
	private static Vector3 convertAtlasCoord (string atlasCoord)
	{
        Vector3 outCoord;
		string[] elems = atlasCoord.Split(' ');
        try
        {
            float x = (float) System.Convert.ToDouble (elems[0]);
		    float z = (float) System.Convert.ToDouble (elems[2]);
		    float y = (float) System.Convert.ToDouble (elems[1]);
		    outCoord = new Vector3 (x, z, y);
        } catch
        {
            outCoord = new Vector3(0, 0, 0);
        }
        
		return outCoord;
	}

    public void SwitchColors(bool active)
    {
        
    }
    
	/// <summary>
	/// min is only raised to 0 and max only lowered to 1. Both are then mapped exponentially, min
	/// to 70^(6m-5) and max to 40^(6M-5): an input of 0 gives about 6e-10 and 1e-8, and 1 gives 70
	/// and 40. refresh runs only when a mapped value changes.
	/// </summary>
	public void applyFiltering (float min, float max)
	{
		float newMin = Mathf.Max (0.0f, min);
		float newMax = Mathf.Min (1.0f, max);
		newMin =  Mathf.Pow (70, 6.0f * newMin - 5.0f);
		newMax = Mathf.Pow (40, 6.0f * newMax - 5.0f);

		if (filterStrengthMin == newMin && filterStrengthMax == newMax) {
			return;
		}

		filterStrengthMin = newMin;
		filterStrengthMax = newMax;

		refresh ();
	}

	/// <summary>
	/// Same partial clamping without the exponential map; an unchanged range skips refresh.
	/// </summary>
	public void applyComplexityFiltering (float min, float max)
	{
		float newMin = Mathf.Max (0.0f, min);
		float newMax = Mathf.Min (1.0f, max);
		if (filterComplexMin == newMin && filterComplexMax == newMax)
			return;
		filterComplexMin = newMin;
		filterComplexMax = newMax;
		refresh ();
	}

	public void refresh ()
	{
	}
}
