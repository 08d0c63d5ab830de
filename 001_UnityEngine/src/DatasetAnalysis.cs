/*
 * Reads per-edge values for two graph models from CSV files and combines them line by line into a
 * mean and a population standard deviation for each edge label. Update looks up the geometry
 * provider lazily, so both show methods depend on it having been found first. The variability
 * method tracks the range of both dictionaries and passes the deviations with their range on for
 * redrawing. The functional connectivity method reuses the means stored by the last variability
 * call.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class DatasetAnalysis : MonoBehaviour { 

    NeuroscienceOldGeometryProvider nogp;
    public Dictionary<string, float> edgesWeight;
    public Dictionary<string, float> edgesSd;
    string pathGM = "Assets/Connectome/Resources/DataSets/ConnectomeFiles/CXIM/";

    /// <summary>
    /// These start inverted so that the first edge processed replaces them.
    /// </summary>
    public float min = 1000;
    public float max = -1000;
    public float minWeight = 1000;
    public float maxWeight = -1000;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {

        if (nogp == null)
        {
            nogp = GameObject.Find("ConnectomeRoot").GetComponent("NeuroscienceOldGeometryProvider") as NeuroscienceOldGeometryProvider;
        }
    }

    public void showEdgesVariability(List<string> graphmodels, GraphModel GM)
    {
        int cont = graphmodels.Count;
        edgesWeight = new Dictionary<string, float>();
        edgesSd = new Dictionary<string, float>();
        
        // Only the first two entries of graphmodels are read, and each line is expected as
        // label,value with the number in the second column.
        string[] test1 = System.IO.File.ReadAllLines(pathGM + "Edges_csv/" + graphmodels[0] + "_edges.csv");
        string[] test2 = System.IO.File.ReadAllLines(pathGM + "Edges_csv/" + graphmodels[1] + "_edges.csv");

        // Lines are paired by index, so the second file needs at least as many lines as the first.
        for (int i=0; i< test1.Length; i++)
        {

            string[] edge1 = test1[i].Split(',');
            string[] edge2 = test2[i].Split(',');
            
            float durationEdge1 = float.Parse(edge1[1]);
            float durationEdge2 = float.Parse(edge2[1]);

            float value = (durationEdge1 + durationEdge2) / 2;

            // Example: durations 2 and 6 give mean 4 and sd sqrt((4+4)/2) = 2.
            float sd = Mathf.Sqrt((Mathf.Pow(value - durationEdge1, 2) + Mathf.Pow(value - durationEdge2, 2)) / 2);

            string label1 = edge1[0];
            string label2 = edge2[0];

            // An edge is recorded only when both files name the same label on that line, and Add
            // throws if a label appears twice.
            if(label1 == label2)
            {
                edgesWeight.Add(label1, value);
                edgesSd.Add(label1, sd);
                if (edgesSd[label1] > max)
                {
                    max = edgesSd[label1];
                }
                if (edgesSd[label1] < min)
                {
                    min = edgesSd[label1];
                }

                if (edgesWeight[label1] > maxWeight)
                {
                    maxWeight = edgesWeight[label1];
                }
                if (edgesWeight[label1] < minWeight)
                {
                    minWeight = edgesWeight[label1];
                }
            }
            else
            {
                Debug.Log("EDGES dONT MATCH");
            }
        }
        Debug.Log("max: " + max);
        Debug.Log("min: " + min);

        // Hands the per-edge deviations and their observed range to the geometry provider.
        nogp.RecalculateEdges(edgesSd, min, max);      
    }

    public void showEdgesFunctionalConnectivity()
    {
        // Uses the means kept by the last showEdgesVariability call, and edgesWeight is null until
        // that method has run.
        nogp.RecalculateEdges(edgesWeight);
    }

    public float Map(float value, float from1, float to1, float from2, float to2)
    {
        // Linear remap between ranges, e.g. value 5 in 0..10 onto 0..100 gives
        // (5-0)/(10-0)*(100-0)+0 = 50.
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
