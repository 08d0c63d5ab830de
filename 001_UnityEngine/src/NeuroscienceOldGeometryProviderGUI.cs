using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The provider's IMGUI panel: the switch between the anatomical and the cluster view, and, once a
/// simulation is loaded, its progress, the plot of the node under the pointer (its activity, or
/// its region's synchrony for the phase simulations), the comparison of the loaded simulation with
/// the first of allFiles and the edges coloured by how they vary between the two datasets.
/// </summary>
public partial class NeuroscienceOldGeometryProvider
{
    /// <summary>
    /// The two datasets whose "&lt;name&gt;_edges.csv" DatasetAnalysis compares.
    /// </summary>
    public List<string> edgeDatasets = new List<string> { "dataset1", "dataset2" };
    Rect compare_pos, variability_pos;

    void OnGUI()
    {
        if (!guiElementsAdded)
        {
            // The plot lies in the lower left corner, in Vectrosity's screen pixels (y up).
            xminPlot = 120; xmaxPlot = 520; yminPlot = 120; ymaxPlot = 320;
            tickOffset = 40; backgroundOffsetLeft = 100; yAxisLabelOffset = 100;
            simProgress_pos = new Rect(20, 20, 400, 30);
            hidePlot_pos = new Rect(20, Screen.height - 60, 100, 30);
            nodeClusters_button_pos = new Rect(20, Screen.height - 100, 140, 30);
            compare_pos = new Rect(140, Screen.height - 60, 300, 30);
            variability_pos = new Rect(180, Screen.height - 100, 160, 30);
            guiElementsAdded = true;
        }
        // The node under the pointer is the one the plot shows.
        if (GraphMLView.CurrentNodeSelected != -1)
            nodeID = GraphMLView.CurrentNodeSelected;

        clusterView_button();
        if (GUI.Button(variability_pos, "Edges variability"))
            dA.showEdgesVariability(edgeDatasets, gm);
        if (lastSim == null)
            return;

        GUI.Label(simProgress_pos, lastSim + ": " + elapsed + " / " + nSteps + " " + simEnded, myStyleProgress);
        plot_button();
        if (lastSim != allFiles[0] && GUI.Button(compare_pos, "Compare with " + allFiles[0]))
            compareSimulations(allFiles[0], lastSim);
    }
}
