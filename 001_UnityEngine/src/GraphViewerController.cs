using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Joins a GraphModel to the GraphMLView that shows it. Connectome and IntroAnim create one by
/// name, set currentCm, subscribe their view and call Init, which loads the model into the view,
/// makes the atlas current and adds the geometry provider asked for. The other scripts reach the
/// view and its provider through CurrentGV.
/// </summary>
public class GraphViewerController : ScriptableObject
{
	public GraphModel currentCm { get; set; }

	/// <summary>
	/// Null until a view is subscribed.
	/// </summary>
	public GraphMLView CurrentGV { get; private set; }

	/// <summary>
	/// The atlas given to the last Init; edges are drawn with it.
	/// </summary>
	atlasType currentAtlas;

	public void SuscribeViewComponent (GraphMLView gv)
	{
		CurrentGV = gv;
	}

	/// <summary>
	/// Loads currentCm into the view (one child per node), makes the atlas with this name the
	/// current one, also for the Connectome on the view's object, and puts the geometry provider
	/// with this class name on the view. The provider arrives a few frames later (see
	/// GraphMLView.ApplyGeometryProvider). An atlas the model lacks leaves the current one.
	/// </summary>
	public void Init (string atlasName, string geometryProviderName)
	{
		if (currentCm.Atlases.ContainsKey (atlasName))
			currentAtlas = currentCm.Atlases [atlasName];
		else
			Debug.Log ("No atlas " + atlasName + " in the model");

		Connectome connectome = CurrentGV.GetComponent<Connectome> ();
		if (connectome != null)
			connectome.currentAtlas = currentAtlas;

		CurrentGV.ReloadModel (currentCm);
		CurrentGV.SetGeometryProvider (geometryProviderName);
	}

	/// <summary>
	/// Writes, for every node the atlas lists, its region into the node field that atlas feeds:
	/// Freesurfer into currentRegionIndex (and, from SimplifiedFreesurfer when the model has it,
	/// macroRegion), Hemisphere into hemisphere, Lobe into lobe, Talairach into regionTalairach,
	/// Broadmann into regionBrodmannAreas.
	/// SimplifiedFreesurfer may also be given on its own.
	/// </summary>
	public void AssignRegionsToNodes (string atlasName, GraphModel gm)
	{
		if (!gm.Atlases.ContainsKey (atlasName)) {
			Debug.Log ("No atlas " + atlasName + " in the model");
			return;
		}

		foreach (nodeGroupType group in gm.Atlases [atlasName].nodelist.nodegroup) {
			if (group.node == null)
				continue;
			foreach (nodeType n in group.node) {
				int key = GraphMLParser.NodeKey (n.id);
				if (!gm.Nodes.ContainsKey (key))
					continue;

				GraphModel.Node node = gm.Nodes [key];
				switch (atlasName) {
				case "Freesurfer":
					node.currentRegionIndex = group.regionid;
					break;
				case "SimplifiedFreesurfer":
					node.macroRegion = group.regionid;
					break;
				case "Hemisphere":
					node.hemisphere = group.regionid;
					break;
				case "Lobe":
					node.lobe = group.regionid;
					break;
				case "Talairach":
					node.regionTalairach = group.regionid;
					break;
				case "Broadmann":
					node.regionBrodmannAreas = group.regionid;
					break;
				}
			}
		}

		if (atlasName == "Freesurfer" && gm.Atlases.ContainsKey ("SimplifiedFreesurfer"))
			AssignRegionsToNodes ("SimplifiedFreesurfer", gm);
	}

	/// <summary>
	/// Gives every node its default colour back and forgets colours from Matlab.
	/// </summary>
	public void ResetColors ()
	{
		GraphModel.MatlabColors = false;
		foreach (GraphModel.Node node in currentCm.Nodes.Values) {
			node.myColor = node.DefaultColor;
			node.myPrevColor = node.DefaultColor;
		}
	}

	/// <summary>
	/// Colours the nodes by the module Matlab found for each: the message holds one number per
	/// node, in key order, separated by spaces, commas, semicolons or line breaks; nodes in the
	/// same module get the same colour, read from the heat map (module 0 at its left end, the
	/// highest module at its right end). Tokens that are not numbers are skipped; nodes past the end of
	/// the list keep their colour.
	/// </summary>
	public void ApplyColors (string matlabMessage)
	{
		List<float> modules = new List<float> ();
		foreach (string token in matlabMessage.Split (new char[] { ' ', ',', ';', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
			float value;
			if (float.TryParse (token, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
				modules.Add (value);
		}
		if (modules.Count == 0)
			return;

		Texture2D heatMap = VisualizationProperties.sHeatMap;
		float maxModule = 1f;
		foreach (float m in modules)
			maxModule = Mathf.Max (maxModule, m);

		int i = 0;
		foreach (GraphModel.Node node in currentCm.Nodes.Values) {
			if (i >= modules.Count)
				break;
			Color c = heatMap.GetPixel ((int)(modules [i] / maxModule * (heatMap.width - 1)), 0);
			node.myColor = c;
			node.myPrevColor = c;
			i++;
		}
	}

	public void SetEdgesParameters (float minStrength, float maxStrength, float thickness)
	{
		CurrentGV.SetEdgesParameters (minStrength, maxStrength, thickness);
	}

	/// <summary>
	/// Draws the edges of the current atlas with the parameters last set.
	/// </summary>
	public void DisplayEdges (bool destroyEdges)
	{
		CurrentGV.DisplayEdges (currentAtlas, destroyEdges);
	}

	public void HideEdges ()
	{
		CurrentGV.HideEdges ();
	}

	/// <summary>
	/// Clears the selection, the simulation and path state and the colours, hides the edges and,
	/// a frame later, draws them again.
	/// </summary>
	public IEnumerator Reset ()
	{
		GraphMLView.CurrentNodeSelected = -1;
		GraphMLView.CurrentMacroRegionSelected = string.Empty;
		currentCm.ClearAll ();
		ResetColors ();
		HideEdges ();
		yield return null;
		DisplayEdges (true);
	}

	/// <summary>
	/// True while a view is subscribed (the connectome is observed); area is the selected node's
	/// region and hemisphere as "region_hemisphere" (e.g. "frontal_left"), "--" with no node selected.
	/// </summary>
	public bool CurrentSelectionInfo (out string area)
	{
		area = "--";
		GraphModel.Node node = SelectedNode ();
		if (node != null)
			area = node.macroRegion != string.Empty ? node.macroRegion : node.currentRegionIndex;
		return CurrentGV != null;
	}

	/// <summary>
	/// True when a node is selected, with its area as above and the mean position (model space) of
	/// the nodes in its region; zero with nothing selected.
	/// </summary>
	public bool CurrentSelectionInfo (out string area, out Vector3 centroid)
	{
		centroid = Vector3.zero;
		if (!CurrentSelectionInfo (out area) || SelectedNode () == null)
			return false;

		centroid = currentCm.GetCentroidNodesCoordByRegion (area);
		return true;
	}

	/// <summary>
	/// True when a node is selected, with its area as the first, the selected node's mean outgoing
	/// edge weight, the number of nodes in its region, its number of outgoing edges and a page about
	/// its region (empty: none is known).
	/// </summary>
	public bool CurrentSelectionInfo (out string area, out float averageStrength, out int numberNodes, out int numberConnections, out string metadataURL)
	{
		averageStrength = 0f;
		numberNodes = 0;
		numberConnections = 0;
		metadataURL = string.Empty;
		if (!CurrentSelectionInfo (out area) || SelectedNode () == null)
			return false;

		GraphModel.Node node = SelectedNode ();
		numberConnections = node.sizeListEdgesTo;
		if (numberConnections > 0)
			averageStrength = node.totalWeight / numberConnections;
		numberNodes = currentCm.GetNodesIndexByRegion (area).Count;
		return true;
	}

	GraphModel.Node SelectedNode ()
	{
		if (currentCm == null || !currentCm.Nodes.ContainsKey (GraphMLView.CurrentNodeSelected))
			return null;
		return currentCm.Nodes [GraphMLView.CurrentNodeSelected];
	}
}
