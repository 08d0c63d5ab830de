using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The members of GraphModel that read what other scripts keep: the selected node
/// (GraphMLView.CurrentNodeSelected), the navigation level (InteractionGUI) and the notes
/// (Annotation).
/// </summary>
public partial class GraphModel
{
	/// <summary>
	/// The region of node nodeIndex at the current navigation level: at REGION its macroRegion
	/// (e.g. "frontal_left"), otherwise its Freesurfer region, currentRegionIndex (e.g.
	/// "superiorfrontal_left"). Empty for a key that is not in the model, such as -1 for no
	/// selection.
	/// </summary>
	public string GetSelectedRegion (int nodeIndex)
	{
		if (!Nodes.ContainsKey (nodeIndex))
			return string.Empty;

		Node node = Nodes [nodeIndex];
		if (InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.REGION)
			return node.macroRegion;
		return node.currentRegionIndex;
	}

	/// <summary>
	/// The region of the selected node.
	/// </summary>
	public string GetSelectedRegion ()
	{
		return GetSelectedRegion (GraphMLView.CurrentNodeSelected);
	}

	/// <summary>
	/// Per node, whether it is in the selected node's region; all false with nothing selected.
	/// </summary>
	public bool[] getSelectedRegionFromSelectedNode ()
	{
		bool[] inRegion = new bool[Nodes.Count];
		string region = GetSelectedRegion ();
		if (region == string.Empty)
			return inRegion;

		foreach (int key in Nodes.Keys)
			inRegion [key - 1] = GetSelectedRegion (key) == region;
		return inRegion;
	}

	public partial class Node
	{
		/// <summary>
		/// The live annotations whose node list holds this node.
		/// </summary>
		public List<Annotation> getNodeAnnotations ()
		{
			List<Annotation> notes = new List<Annotation> ();
			Annotation[] all = Object.FindObjectsOfType (typeof(Annotation)) as Annotation[];
			foreach (Annotation note in all) {
				if (note.nodes != null && note.nodes.Contains (index))
					notes.Add (note);
			}
			return notes;
		}
	}
}
