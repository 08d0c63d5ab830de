/*
 * Builds six-sided prism meshes for graph edges and cycles random colors over groups of spheres.
 * instanceEdge works out an edge's tilt from up and its heading in the xz plane, stores their
 * sines and cosines and the start point in static fields, then calls transform on twelve local
 * points, so those fields must be set before transform runs. render recolors one entry of
 * atlasRegions per call, taking them in turn, once instantiate has set the flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;


[ExecuteInEditMode]
public class ExampleGeometryProvider :  ScriptableObject
{
    public static  float sin_psi; // Angle between edge and much up
    public static float cos_psi ;
    /// <summary>
    /// Written by instanceEdge and read by transform; Vector3.Angle is unsigned, so the sign of
    /// sin_theta carries which side the heading lies on.
    /// </summary>
    public static float sin_theta;
    public static float cos_theta;// Angle between edge and much forward ( az plane)
    public static int orientation;
    public static Vector3 Origin;

    private List<GameObject> atlasRegions = new List<GameObject>();

    private bool RENDER;
    /// <summary>
    /// Index of the region render recolors next; it wraps to 0 once it reaches the list size.
    /// </summary>
    private int Counter;

    public ExampleGeometryProvider()
    {

    }

    public void RecalculateEdges(atlasType at)
    {
    }

    public void instantiate()
    {
        RENDER = true;
    }

    public System.Collections.IEnumerator render()
    {
        if (!RENDER || atlasRegions.Count == 0)
            yield break;

        // Change color to all spheres and clusters
        if (Counter >= atlasRegions.Count)
            Counter = 0;

        GameObject currentRegion = atlasRegions[Counter];

        foreach (Transform t in currentRegion.transform)
        {
            // Offsets plus random shares give red 0.5 to 1.5, green 0.1 to 0.6 and blue 0.2 to
            // 1.2; normalizing keeps unit length, e.g. (1.0, 0.35, 0.7) becomes about (0.79, 0.28,
            // 0.55).
            Vector3 v3 = new Vector3(0.5f + UnityEngine.Random.value, 0.1f + UnityEngine.Random.value / 2.0f, 0.2f + UnityEngine.Random.value);
            v3 = Vector3.Normalize(v3);
            Color _finalColor = new Color(v3.x, v3.y, v3.z);

            MeshRenderer mr = t.gameObject.GetComponent("MeshRenderer") as MeshRenderer;
            mr.material.color = _finalColor;
        }
        Counter++;
        yield return null;
    }


    /// <summary>
    /// Fills slot edgeIndex of shared buffers: vertices baseIndex to baseIndex+11 and indices
    /// edgeIndex*36 to edgeIndex*36+35, so callers size verts at 12 and tris at 36 per edge. Six
    /// points at radius weight ring y = 0, and six more ring y = length.
    /// </summary>
    private static void instanceEdge(Vector3 nodeOrgCoord, Vector3 nodeDestCoord, float weight, int edgeIndex, ref Vector3[] verts, ref int[] tris)
    {

        // Edge rotation behaviour. 
        // 1. Figure out direction of pointer and align with up
        int baseIndex = edgeIndex * 12;
        float length = Vector3.Distance(nodeOrgCoord, nodeDestCoord);
        Vector3 edge = nodeDestCoord - nodeOrgCoord;
        Vector3 az_edge = new Vector3(edge.x, 0, edge.z);
        sin_psi = Mathf.Sin((Vector3.Angle(Vector3.up, edge) * Mathf.PI) / 180);
        cos_psi = Mathf.Cos((Vector3.Angle(Vector3.up, edge) * Mathf.PI) / 180);

        // The branches only choose the sign of sin_theta: negative when destination x is not below
        // origin x, positive otherwise; cos_theta is identical in all four.
        if (nodeDestCoord.z >= nodeOrgCoord.z && nodeDestCoord.x >= nodeOrgCoord.x)
        {
            sin_theta = -Mathf.Sin((Vector3.Angle(Vector3.forward, az_edge) * Mathf.PI) / 180);
            cos_theta = Mathf.Cos((Vector3.Angle(Vector3.forward, az_edge) * Mathf.PI) / 180);
        }
        else if (nodeDestCoord.z < nodeOrgCoord.z && nodeDestCoord.x < nodeOrgCoord.x)
        {
            sin_theta = Mathf.Sin((Vector3.Angle(Vector3.forward, az_edge) * Mathf.PI) / 180);
            cos_theta = Mathf.Cos((Vector3.Angle(Vector3.forward, az_edge) * Mathf.PI) / 180);
        }

        else if (nodeDestCoord.z < nodeOrgCoord.z && nodeDestCoord.x >= nodeOrgCoord.x)
        {
            sin_theta = -Mathf.Sin((Vector3.Angle(Vector3.forward, az_edge) * Mathf.PI) / 180);
            cos_theta = Mathf.Cos((Vector3.Angle(Vector3.forward, az_edge) * Mathf.PI) / 180);
        }
        else
        {
            sin_theta = Mathf.Sin((Vector3.Angle(Vector3.forward, az_edge) * Mathf.PI) / 180);
            cos_theta = Mathf.Cos((Vector3.Angle(Vector3.forward, az_edge) * Mathf.PI) / 180);
        }

        Origin = nodeOrgCoord;
        verts[baseIndex + 0] = transform(1 * weight, 0, 0);
        verts[baseIndex + 1] = transform(0.5f * weight, 0, .866f * weight);
        verts[baseIndex + 2] = transform(-.5f * weight, 0, .866f * weight);
        verts[baseIndex + 3] = transform(-1 * weight, 0, 0);
        verts[baseIndex + 4] = transform(-.5f * weight, 0, -.866f * weight);
        verts[baseIndex + 5] = transform(.5f * weight, 0, -.866f * weight);
        // E.g. an edge along +z gives sin_psi 1, cos_psi about 0, sin_theta 0 and cos_theta 1, so
        // transform(0, length, 0) lands at Origin + (0, 0, length), the destination.
        verts[baseIndex + 6] = transform(1 * weight, length, 0 * weight);
        verts[baseIndex + 7] = transform(.5f * weight, length, .866f * weight);
        verts[baseIndex + 8] = transform(-.5f * weight, length, .866f * weight);
        verts[baseIndex + 9] = transform(-1 * weight, length, 0 * weight);
        verts[baseIndex + 10] = transform(-.5f * weight, length, -.866f * weight);
        verts[baseIndex + 11] = transform(.5f * weight, length, -.866f * weight);
        // Two triangles per side face join the bottom ring to the top ring; 0, 5 and 6 close the
        // ring back to the start.
        int baseTri = edgeIndex * 12 * 3;
        tris[baseTri + 0] = baseIndex + 1;
        tris[baseTri + 1] = baseIndex + 0;
        tris[baseTri + 2] = baseIndex + 7;
        tris[baseTri + 3] = baseIndex + 2;
        tris[baseTri + 4] = baseIndex + 1;
        tris[baseTri + 5] = baseIndex + 8;
        tris[baseTri + 6] = baseIndex + 3;
        tris[baseTri + 7] = baseIndex + 2;
        tris[baseTri + 8] = baseIndex + 9;
        tris[baseTri + 9] = baseIndex + 4;
        tris[baseTri + 10] = baseIndex + 3;
        tris[baseTri + 11] = baseIndex + 10;
        tris[baseTri + 12] = baseIndex + 5;
        tris[baseTri + 13] = baseIndex + 4;
        tris[baseTri + 14] = baseIndex + 11;
        tris[baseTri + 15] = baseIndex + 0;
        tris[baseTri + 16] = baseIndex + 5;
        tris[baseTri + 17] = baseIndex + 6;
        tris[baseTri + 18] = baseIndex + 6;
        tris[baseTri + 19] = baseIndex + 7;
        tris[baseTri + 20] = baseIndex + 0;
        tris[baseTri + 21] = baseIndex + 7;
        tris[baseTri + 22] = baseIndex + 8;
        tris[baseTri + 23] = baseIndex + 1;
        tris[baseTri + 24] = baseIndex + 8;
        tris[baseTri + 25] = baseIndex + 9;
        tris[baseTri + 26] = baseIndex + 2;
        tris[baseTri + 27] = baseIndex + 9;
        tris[baseTri + 28] = baseIndex + 10;
        tris[baseTri + 29] = baseIndex + 3;
        tris[baseTri + 30] = baseIndex + 10;
        tris[baseTri + 31] = baseIndex + 11;
        tris[baseTri + 32] = baseIndex + 4;
        tris[baseTri + 33] = baseIndex + 11;
        tris[baseTri + 34] = baseIndex + 6;
        tris[baseTri + 35] = baseIndex + 5;
    }

    /// <summary>
    /// Maps a local point through the psi and theta terms, then adds Origin; it reads only the
    /// static fields, so it uses the frame set by the latest instanceEdge.
    /// </summary>
    private static Vector3 transform(float x, float y, float z)
    {
        Vector3 result = new Vector3();

        result.x = (-cos_theta * x - sin_theta * (z * cos_psi + y * sin_psi));
        result.y = (-z * sin_psi + y * cos_psi);
        result.z = (-sin_theta * x + cos_theta * (z * cos_psi + y * sin_psi));
        result = result + Origin;

        return result;
    }

    private static Vector3 convertAtlasCoord(string atlasCoord)
    {
        // Parses the first three space-separated tokens under the current culture; extra tokens
        // are ignored. Too few tokens, or an empty token from doubled spaces, lands in the catch,
        // e.g. "1 2 3" gives (1, 2, 3) but "1  2 3" gives the zero vector.
        string[] coords = atlasCoord.Split(' ');
        Vector3 result;
        try
        {
            float x = (float)Convert.ToDouble(coords[0]);
            float y = (float)Convert.ToDouble(coords[1]);
            float z = (float)Convert.ToDouble(coords[2]);
            result = new Vector3(x, y, z);
        }
        catch
        {
            result = new Vector3(0, 0, 0);
        }
        return result;
    }

    public void ShowEdges(atlasType at)
    {
    }

    public void HideEdges()
    {

    }
}
