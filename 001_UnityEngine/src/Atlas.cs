using System.Xml.Serialization;

/// <summary>
/// One atlas file as GraphMLParser.ParseAtlas reads it: every node of the connectome listed under
/// the id of the region it belongs to (nodelist), and the atlas's regions (regionlist). Node ids
/// are one letter and the node key, e.g. "n12". The class names follow the file's schema:
/// &lt;atlas&gt;&lt;nodelist&gt;&lt;nodegroup regionid=".."&gt;&lt;node id=".."/&gt;...
/// &lt;regionlist&gt;&lt;regiongroup&gt;&lt;region id=".."/&gt;...
/// </summary>
[XmlRoot("atlas")]
public class atlasType
{
	public nodeListType nodelist;
	public regionListType regionlist;
}

public class nodeListType
{
	[XmlElement("nodegroup")]
	public nodeGroupType[] nodegroup;
}

/// <summary>
/// The nodes of one region.
/// </summary>
public class nodeGroupType
{
	[XmlAttribute]
	public string regionid;

	[XmlElement("node")]
	public nodeType[] node;
}

public class nodeType
{
	[XmlAttribute]
	public string id;
}

public class regionListType
{
	public regionGroupType regiongroup;
}

public class regionGroupType
{
	[XmlElement("region")]
	public regionType[] region;
}

public class regionType
{
	[XmlAttribute]
	public string id;
}
