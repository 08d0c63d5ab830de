/*
 * Loads the 998-node Hagmann connectome and six atlas files through GraphMLParser, then checks the
 * GraphModel they produce. The first test covers node keys, edge weights and edge symmetry, and
 * checks that each atlas lists every node exactly once and pairs node groups with regions in
 * order. The second test looks up nodes and centroids by region name and sets and clears salience
 * marks. Each test calls LoadConnectome itself, so each works on its own model and salience marks
 * never carry from one test to the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GraphModelTests
{
    /// <summary>
    /// The keys under which LoadConnectome registers the atlases in gm.Atlases; the first test
    /// loops over them, so an atlas loaded but not named here goes unchecked.
    /// </summary>
    static readonly string[] Atlases = { "Freesurfer", "SimplifiedFreesurfer", "Hemisphere", "Lobe", "Talairach", "Broadmann" };

    // The connectome and its six atlases, parsed as Connectome.Awake does, from 001_UnityEngine.
    static GraphModel LoadConnectome()
    {
        // Climbs from the test binary's folder one parent at a time until a folder holding
        // 001_UnityEngine/Assets appears; at the filesystem root Parent is null and the throw ends
        // the climb instead of looping.
        var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "001_UnityEngine", "Assets")))
            dir = dir.Parent ?? throw new DirectoryNotFoundException("No 001_UnityEngine/Assets above " + AppDomain.CurrentDomain.BaseDirectory);
        string data = Path.Combine(dir.FullName, "001_UnityEngine", "Assets", "Connectome", "Resources", "DataSets");

        // Parse builds the nodes and edges first; each ParseAtlas then adds one atlas to that same
        // model through ref, so the graph must exist before any atlas is read.
        GraphModel gm = GraphMLParser.Parse(Path.Combine(data, "ConnectomeFiles", "Hagmann_998.graphml"));
        GraphMLParser.ParseAtlas(Path.Combine(data, "Atlases", "Freesurfer.xml"), "Freesurfer", ref gm);
        GraphMLParser.ParseAtlas(Path.Combine(data, "Atlases", "SimplifiedFreesurfer.xml"), "SimplifiedFreesurfer", ref gm);
        GraphMLParser.ParseAtlas(Path.Combine(data, "Atlases", "Talairach", "Hemisphere.xml"), "Hemisphere", ref gm);
        GraphMLParser.ParseAtlas(Path.Combine(data, "Atlases", "Talairach", "Lobe.xml"), "Lobe", ref gm);
        GraphMLParser.ParseAtlas(Path.Combine(data, "Atlases", "Talairach", "Talairach.xml"), "Talairach", ref gm);
        GraphMLParser.ParseAtlas(Path.Combine(data, "Atlases", "Talairach", "Broadmann.xml"), "Broadmann", ref gm);
        return gm;
    }

    [Fact]
    public void ConnectomeHas998NodesKeyedInOrderEachInOneRegionOfEveryAtlas()
    {
        GraphModel gm = LoadConnectome();

        // Keys must enumerate as exactly 1..998 in order, so the dictionary's enumeration order is
        // checked too, and every node's index must equal its key.
        Assert.Equal(Enumerable.Range(1, 998), gm.Nodes.Keys);
        Assert.All(gm.Nodes, kv => Assert.Equal(kv.Key, kv.Value.index));
        Assert.NotEmpty(gm.Edges);
        Assert.All(gm.Edges, e => Assert.InRange(e.Weight, 0.001f, 0.1f));
        // Undirected: each edge is listed from both of its ends.
        GraphModel.Edge first = gm.Edges[0];
        // Looks in the first edge's target node for an edge back to its source with an identical
        // weight, so both directions must carry the same parsed float.
        Assert.Contains(gm.Nodes[first.NodeTo].EdgesTo, e => e.NodeTo == first.NodeFrom && e.Weight == first.Weight);

        foreach (string name in Atlases)
        {
            atlasType atlas = gm.Atlases[name];
            // Flattens every node group, maps each node id to its integer key with NodeKey and
            // sorts; equality with 1..998 rules out a missing node and a node listed twice.
            List<int> listed = atlas.nodelist.nodegroup.SelectMany(g => g.node).Select(n => GraphMLParser.NodeKey(n.id)).OrderBy(k => k).ToList();
            Assert.Equal(Enumerable.Range(1, 998), listed);
            // Groups and regions must line up one to one in the same order, so the group at
            // position i belongs to the region at position i.
            Assert.Equal(atlas.nodelist.nodegroup.Select(g => g.regionid), atlas.regionlist.regiongroup.region.Select(r => r.id));
        }
        Assert.Equal(66, gm.Atlases["Freesurfer"].regionlist.regiongroup.region.Length);
        Assert.Equal(new[] { "left", "right" }, gm.Atlases["Hemisphere"].regionlist.regiongroup.region.Select(r => r.id));
        // Sorted before comparing, so the order of lobes in the file does not matter.
        Assert.Equal(new[] { "cingulate", "frontal", "occipital", "parietal", "temporal" }, gm.Atlases["Lobe"].regionlist.regiongroup.region.Select(r => r.id).OrderBy(s => s));
        Assert.All(gm.Atlases["Broadmann"].regionlist.regiongroup.region, r => Assert.StartsWith("Brodmann area ", r.id));
    }

    [Fact]
    public void RegionsGiveTheirNodesAndCentroidAndNodesTakeSalienceMarks()
    {
        GraphModel gm = LoadConnectome();

        // CsaActions passes region names lower case with '_' for ' '.
        List<int> frontalLeft = gm.GetNodesIndexByRegion("Frontal Left".Replace(' ', '_').ToLower());
        List<int> superiorFrontalLeft = gm.GetNodesIndexByRegion("superiorfrontal_left");
        List<int> left = gm.GetNodesIndexByRegion("left");
        Assert.NotEmpty(superiorFrontalLeft);
        // Assert.Subset takes the superset first: superiorfrontal_left lies inside frontal_left,
        // which lies inside the left hemisphere, so the atlases nest.
        Assert.Subset(new HashSet<int>(frontalLeft), new HashSet<int>(superiorFrontalLeft));
        Assert.Subset(new HashSet<int>(left), new HashSet<int>(frontalLeft));
        // 499 is half of 998, so the hemisphere atlas splits the nodes evenly.
        Assert.Equal(499, left.Count);
        Assert.Empty(gm.GetNodesIndexByRegion("no such region"));

        Vector3 centroid = gm.GetCentroidNodesCoordByRegion("superiorfrontal_left");
        Vector3 sum = Vector3.zero;
        foreach (int key in superiorFrontalLeft)
            sum += gm.Nodes[key].currentCoordinates;
        // The centroid is the plain mean of the region's currentCoordinates, summed here in the
        // order GetNodesIndexByRegion returns the keys.
        Assert.Equal(sum / superiorFrontalLeft.Count, centroid);
        Assert.True(centroid.x < 0 && centroid.y > 0, "superiorfrontal_left lies left and high: " + centroid);
        // An unknown region gives the zero vector instead of dividing by a count of zero.
        Assert.Equal(Vector3.zero, gm.GetCentroidNodesCoordByRegion("no such region"));

        // Node 2 is marked low and then high; the later mark replaces the earlier one, while node
        // 4 is never marked and stays NORMAL.
        gm.MarkNodeAsLowSalient(new List<int> { 1, 2 });
        gm.MarkNodeAsHighSalient(new List<int> { 2, 3 });
        Assert.Equal(GraphModel.Node.NODE_PROPERTY.LOW_SALIENT, gm.Nodes[1].property);
        Assert.Equal(GraphModel.Node.NODE_PROPERTY.HIGH_SALIENT, gm.Nodes[2].property);
        Assert.Equal(GraphModel.Node.NODE_PROPERTY.HIGH_SALIENT, gm.Nodes[3].property);
        Assert.Equal(GraphModel.Node.NODE_PROPERTY.NORMAL, gm.Nodes[4].property);
        gm.ResetSalientNodes();
        Assert.All(gm.Nodes.Values, n => Assert.Equal(GraphModel.Node.NODE_PROPERTY.NORMAL, n.property));
    }
}
