using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads a connectome from a GraphML file, and atlases onto it from their XML (see atlasType).
/// </summary>
public static class GraphMLParser
{
	static XmlSerializer atlasSerializer;

	/// <summary>
	/// Node ids are one letter and the key ("n12" is node 12); nodes are added in ascending key
	/// order. A node's "coordinates" data is "x y z" in mm with x to the right, y to the front and
	/// z up, and becomes (x, z, y), Unity's y being up. An edge's "weight" data is its Weight (1 if
	/// absent), and a node's "totalWeight" data its totalWeight (the weighted degree if absent). With
	/// edgedefault="undirected", each edge is also listed from its target to its
	/// source in the nodes' EdgesTo and EdgesFrom, while Edges holds it once.
	/// </summary>
	public static GraphModel Parse (string graphmlPath)
	{
		XDocument doc = XDocument.Load (graphmlPath);
		XNamespace g = doc.Root.Name.Namespace;
		XElement graph = doc.Root.Element (g + "graph");

		// Data keys by id, giving the attribute names.
		Dictionary<string, string> keyNames = new Dictionary<string, string> ();
		foreach (XElement key in doc.Root.Elements (g + "key"))
			keyNames [(string)key.Attribute ("id")] = (string)key.Attribute ("attr.name");

		GraphModel gm = ScriptableObject.CreateInstance<GraphModel> ();

		SortedDictionary<int, Vector3> coordinates = new SortedDictionary<int, Vector3> ();
		Dictionary<int, string> strengths = new Dictionary<int, string> ();
		foreach (XElement node in graph.Elements (g + "node")) {
			string coord = Data (node, g, keyNames, "coordinates");
			coordinates.Add (NodeKey ((string)node.Attribute ("id")), coord == null ? Vector3.zero : ConvertCoordinates (coord));
			strengths [NodeKey ((string)node.Attribute ("id"))] = Data (node, g, keyNames, "totalWeight");
		}
		foreach (KeyValuePair<int, Vector3> entry in coordinates)
			gm.addNode (entry.Key, entry.Value);

		bool undirected = (string)graph.Attribute ("edgedefault") != "directed";
		foreach (XElement edge in graph.Elements (g + "edge")) {
			int from = NodeKey ((string)edge.Attribute ("source"));
			int to = NodeKey ((string)edge.Attribute ("target"));
			string weight = Data (edge, g, keyNames, "weight");
			GraphModel.Edge e = new GraphModel.Edge (from, to, weight == null ? 1f : float.Parse (weight, CultureInfo.InvariantCulture));

			gm.Edges.Add (e);
			gm.Nodes [from].EdgesTo.Add (e);
			gm.Nodes [to].EdgesFrom.Add (e);
			if (undirected && from != to) {
				GraphModel.Edge back = new GraphModel.Edge (to, from, e.Weight);
				gm.Nodes [to].EdgesTo.Add (back);
				gm.Nodes [from].EdgesFrom.Add (back);
			}
		}
		foreach (GraphModel.Node n in gm.Nodes.Values) {
			if (strengths [n.index] != null)
				n.totalWeight = float.Parse (strengths [n.index], CultureInfo.InvariantCulture);
			else
				foreach (GraphModel.Edge e in n.EdgesTo)
					n.totalWeight += e.Weight;
		}
		return gm;
	}

	/// <summary>
	/// Reads the atlas file and stores it in gm.Atlases under atlasName, replacing one of that name.
	/// </summary>
	public static void ParseAtlas (string atlasXmlPath, string atlasName, ref GraphModel gm)
	{
		if (atlasSerializer == null)
			atlasSerializer = new XmlSerializer (typeof(atlasType));

		using (FileStream stream = File.OpenRead (atlasXmlPath)) {
			gm.Atlases [atlasName] = (atlasType)atlasSerializer.Deserialize (stream);
		}
	}

	/// <summary>
	/// The key of a node id such as "n12": the number after its first character.
	/// </summary>
	public static int NodeKey (string id)
	{
		return int.Parse (id.Substring (1), CultureInfo.InvariantCulture);
	}

	static string Data (XElement element, XNamespace g, Dictionary<string, string> keyNames, string attributeName)
	{
		foreach (XElement data in element.Elements (g + "data")) {
			string name;
			if (keyNames.TryGetValue ((string)data.Attribute ("key"), out name) && name == attributeName)
				return data.Value;
		}
		return null;
	}

	static Vector3 ConvertCoordinates (string coord)
	{
		float[] v = coord.Split (new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)
			.Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ();
		return new Vector3 (v [0], v [2], v [1]);
	}
}
