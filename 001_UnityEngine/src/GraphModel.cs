using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The connectome: nodes keyed 1..N and enumerated in ascending key order, the edges between them,
/// the atlases parsed onto it by name, and the per-node state that the views and the interaction
/// scripts read and set. Arrays returned per node are indexed by key - 1.
/// </summary>
public partial class GraphModel : ScriptableObject
{
	/// <summary>
	/// While true, the providers paint each node from its currentActivity instead of its colour.
	/// </summary>
	public static bool SimulationRunning = false;

	/// <summary>
	/// Set once node colours have come from a Matlab message.
	/// </summary>
	public static bool MatlabColors = false;

	public Dictionary<int, Node> Nodes = new Dictionary<int, Node>();

	/// <summary>
	/// Each edge of the graph file once, as it was listed there.
	/// </summary>
	public List<Edge> Edges = new List<Edge>();

	/// <summary>
	/// Filled by GraphMLParser.ParseAtlas, by atlas name ("Freesurfer", "Broadmann", ...).
	/// </summary>
	public Dictionary<string, atlasType> Atlases = new Dictionary<string, atlasType>();

	/// <summary>
	/// Node keys in the order a path visits them.
	/// </summary>
	public List<int> path = new List<int>();

	public int nodeCount
	{
		get { return Nodes.Count; }
	}

	/// <summary>
	/// The mean currentActivity of all nodes; 0 without nodes.
	/// </summary>
	public float avgActivity
	{
		get
		{
			if (Nodes.Count == 0)
				return 0f;

			float sum = 0f;
			foreach (Node node in Nodes.Values)
				sum += node.currentActivity;
			return sum / Nodes.Count;
		}
	}

	public void addNode (int id, Vector3 coord)
	{
		Nodes.Add (id, new Node (id, coord));
	}

	/// <summary>
	/// The keys of the nodes that any atlas lists under this region, ascending. Region ids are
	/// compared as CsaActions passes them: lower case, with '_' for ' ', so "Frontal Left" and
	/// "frontal_left" are the same region. An unknown region gives an empty list.
	/// </summary>
	public List<int> GetNodesIndexByRegion (string region)
	{
		string wanted = RegionKey (region);
		SortedSet<int> found = new SortedSet<int> ();

		foreach (atlasType atlas in Atlases.Values) {
			foreach (nodeGroupType group in atlas.nodelist.nodegroup) {
				if (RegionKey (group.regionid) != wanted)
					continue;

				foreach (nodeType n in group.node) {
					int key = GraphMLParser.NodeKey (n.id);
					if (Nodes.ContainsKey (key))
						found.Add (key);
				}
			}
		}
		return new List<int> (found);
	}

	/// <summary>
	/// The mean of the region's node coordinates (model space), or the zero vector when no node is
	/// in that region.
	/// </summary>
	public Vector3 GetCentroidNodesCoordByRegion (string region)
	{
		List<int> keys = GetNodesIndexByRegion (region);
		if (keys.Count == 0)
			return Vector3.zero;

		Vector3 sum = Vector3.zero;
		foreach (int key in keys)
			sum += Nodes [key].currentCoordinates;
		return sum / keys.Count;
	}

	/// <summary>
	/// Whether each node is in the bookmark with this index.
	/// </summary>
	public bool[] getBookmarkedNodes (int bookMarkIndex)
	{
		bool[] marked = new bool[Nodes.Count];
		foreach (KeyValuePair<int, Node> entry in Nodes)
			marked [entry.Key - 1] = entry.Value.bookmarked [bookMarkIndex];
		return marked;
	}

	/// <summary>
	/// Per node, 0 or the id of a region whose colour is overridden. Nothing overrides a region
	/// yet, so every entry is 0.
	/// </summary>
	public int[] getOverridenRegions ()
	{
		return new int[Nodes.Count];
	}

	public void ResetSalientNodes ()
	{
		foreach (Node node in Nodes.Values)
			node.property = Node.NODE_PROPERTY.NORMAL;
	}

	/// <summary>
	/// Keys that are not in the model are skipped; so are those in the next method.
	/// </summary>
	public void MarkNodeAsLowSalient (List<int> nodeList)
	{
		MarkNodes (nodeList, Node.NODE_PROPERTY.LOW_SALIENT);
	}

	public void MarkNodeAsHighSalient (List<int> nodeList)
	{
		MarkNodes (nodeList, Node.NODE_PROPERTY.HIGH_SALIENT);
	}

	/// <summary>
	/// Clears what a simulation left on the nodes: activity, source and sink.
	/// </summary>
	public void ResetSimulation ()
	{
		foreach (Node node in Nodes.Values) {
			node.currentActivity = 0f;
			node.isSource = false;
			node.isSink = false;
		}
	}

	/// <summary>
	/// ResetSimulation, and also clears the salience marks, the path and the highlights.
	/// </summary>
	public void ClearAll ()
	{
		ResetSimulation ();
		ResetSalientNodes ();
		path.Clear ();
		foreach (Node node in Nodes.Values) {
			node.isPath = false;
			node.highlight = false;
		}
	}

	void MarkNodes (List<int> nodeList, Node.NODE_PROPERTY property)
	{
		foreach (int key in nodeList) {
			if (Nodes.ContainsKey (key))
				Nodes [key].property = property;
		}
	}

	static string RegionKey (string region)
	{
		return region.Replace (' ', '_').ToLowerInvariant ();
	}

	public partial class Node
	{
		public enum NODE_PROPERTY
		{
			NORMAL,
			LOW_SALIENT,
			HIGH_SALIENT
		}

		const int BookmarkSlots = 10;

		/// <summary>
		/// The node's key in GraphModel.Nodes.
		/// </summary>
		public int index;

		/// <summary>
		/// Position in model space, local to the object that holds the view.
		/// </summary>
		public Vector3 currentCoordinates;

		public Color DefaultColor = Color.white;
		public Color myColor = Color.white;
		public Color myPrevColor = Color.white;

		/// <summary>
		/// The edges that leave this node (NodeFrom is this node) and those that reach it (NodeTo is
		/// this node). An undirected graph lists each connection in both directions.
		/// </summary>
		public List<Edge> EdgesTo = new List<Edge>();
		public List<Edge> EdgesFrom = new List<Edge>();

		/// <summary>
		/// The node's region in each atlas, empty until regions are assigned to the nodes: the
		/// Freesurfer region (e.g. "superiorfrontal_left"), its lobe and side (e.g. "frontal_left"),
		/// the Talairach and Brodmann labels, the hemisphere and the lobe.
		/// </summary>
		public string currentRegionIndex = string.Empty;
		public string macroRegion = string.Empty;
		public string regionTalairach = string.Empty;
		public string regionBrodmannAreas = string.Empty;
		public string hemisphere = string.Empty;
		public string lobe = string.Empty;

		public string labelName = string.Empty;
		public string shortName = string.Empty;

		public float weight_node;
		public float mass;
		public float iPhase;
		/// <summary>
		/// 0..1 while a simulation runs.
		/// </summary>
		public float currentActivity;
		public int brodmannAreaFactor;

		public bool isVisible = true;
		public bool clicked;
		public bool iShowMyNetwork;
		public bool isRegion;
		public bool isRegion2;
		public bool search;
		public bool AllowPerlin;
		public bool isSink;
		public bool isSource;
		public bool isPath;
		public bool highlight;

		/// <summary>
		/// One flag per bookmark slot.
		/// </summary>
		public bool[] bookmarked = new bool[BookmarkSlots];

		public NODE_PROPERTY property = NODE_PROPERTY.NORMAL;

		public Node (int _index, Vector3 coordinates)
		{
			index = _index;
			currentCoordinates = coordinates;
		}

		public int sizeListEdgesTo
		{
			get { return EdgesTo.Count; }
		}

		/// <summary>
		/// The node's connection strength on the views' scale (line widths map 1..14, the cluster
		/// view 0..19): the GraphML's totalWeight data, else the sum of the weights of EdgesTo.
		/// </summary>
		public float totalWeight;
	}

	public class Edge
	{
		public int NodeFrom;
		public int NodeTo;
		public float Weight;

		public Edge (int from, int to, float weight)
		{
			NodeFrom = from;
			NodeTo = to;
			Weight = weight;
		}
	}

	/// <summary>
	/// Carries nothing yet; GraphMLView.OnModelChanged takes it.
	/// </summary>
	public class ModelChangedEventArgs : EventArgs
	{
	}
}
