/*
 * Builds a 3D brain network from the graph held by the GraphMLView component on the same
 * GameObject, then recolors it from CSV time series. Start gives each node a color and names by
 * region and a weight from its edge weights. It then places a sphere on each node object and
 * builds one Vectrosity line set per node from the node colors. Update calls Render every frame:
 * it keeps labels on their nodes, handles keys that load a CSV, step through or play its rows, and
 * draws every line. Each parsed row picks colorSample rows that recolor the nodes, and the lines
 * are rebuilt from those colors; RecalculateEdges only appends, so cleanEdges is called before
 * every rebuild. The other methods manage text labels, path meshes, collision layers and removal
 * of named child objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using Vectrosity;


/// <summary>
/// Needs a GraphMLView on this GameObject, read once in Start; ShowPath also reads a
/// VisualizationProperties component from the same GameObject.
/// </summary>
public class NeuroscienceGeometryProvider : MonoBehaviour, IGeometryProvider
{
    /// <summary>
    /// The lower-case members match the keys of regionSwitchMap, and AssignVisualStateByRegion maps
    /// a region name onto them.
    /// </summary>
    public enum NodeVisualStates
    {
        NORMAL, OVER_AREA, OVER_NODE, SELECTED_REGION, SOURCE, SINK, HIGH_SALIENCY, LOW_SALIENCY, PATH,
        IGNORE,
        frontal_right, frontal_left, parietal_right, parietal_left, occipital_right, occipital_left,
        cingulate_right, cingulate_left, temporal_right, temporal_left

    }

    /// <summary>
    /// Graph model taken from the GraphMLView in Start; nodes are read by integer key, and the
    /// coloring, edge and label code reads keys counting up from 1.
    /// </summary>
    private GraphModel gm;
    private GraphMLView gv;
    public bool activateEdges;
    /// <summary>
    /// The ShowEdges overloads take a parameter of the same name, which hides this field inside
    /// them; only the Destroy methods write the field, always back to false.
    /// </summary>
    public bool destroyEdges = false;
    public float infWeightTh = 0.0f;
    public float supWeightTh = 1.0f;
    /// <summary>
    /// Private and never assigned in this class, so SmoothDamp in Render receives its default value
    /// of 0.
    /// </summary>
    private float smoothTime;
    public Font newFont = null;
    /// <summary>
    /// Chooses the full labelName over the shortName when paintText writes labels.
    /// </summary>
    private bool textInfo;
    public static bool render_guard;
    public bool isActiveByHand = false;
    public Color niceColor = new Color(0f, 0.3f, 1f, 0.1f);
    /// <summary>
    /// A single velocity passed by ref to SmoothDamp for every label in Render, so all labels share
    /// and overwrite the same damping state within a frame.
    /// </summary>
    public Vector3 localVelocity = new Vector3(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Color ramp loaded in Start and sampled with GetPixel at column 16, rows 1 to 790; GetPixel
    /// needs the texture to be readable on the CPU.
    /// </summary>
    public Texture2D colorSample;
    /// <summary>
    /// Values of the current CSV row; entry i sets the color of node i + 1, so the 998 entries
    /// cover node keys 1 to 998.
    /// </summary>
    public float[] timeStamp = new float[998];
    /// <summary>
    /// While true, Render consumes ten rows each frame; the '-' key toggles it through
    /// StartSimulation, and LoadSimulation or reaching the end of the file turns it off.
    /// </summary>
    public bool playTimeStamp = false;
    /// <summary>
    /// Index of the current row in linesInFile; the ',' and '.' keys move it by one, playback by
    /// ten, and LoadSimulation puts it back to 0.
    /// </summary>
    public int dataLineCounter = 0;
    public int fileCounter = 0;
    public bool showConnections = true;
    private bool paintAgainEdges = false;
    public Material mat;
    /// <summary>
    /// One VectorLine per node, filled by RecalculateEdges and drawn at the end of every Render.
    /// cleanEdges empties the list and destroys the materials the lines use.
    /// </summary>
    public   List<VectorLine> myLine = new List<VectorLine>();
    /// <summary>
    /// Base names of the CSV files in ./Data/timeStamp; LoadSimulation indexes this array, with the
    /// J key picking entry 1 and K entry 0.
    /// </summary>
    public string[] allFiles = new string[5] { "Noise_01", "LesionNoise_01",
                                                            "Noise_07", "LesionNoise_07", "TMS_test" };
    /// <summary>
    /// Raw lines of the loaded CSV. Until setTimeStamp runs every entry is null, so readingPoints
    /// fails on Split and only logs its message.
    /// </summary>
    public string[] linesInFile = new string[10000];
    /// <summary>
    /// Static, so it is built on first use and then shared by every instance of this component.
    /// </summary>
    private static Dictionary<string, int> regionSwitchMap;


    /// <summary>
    /// Start replaces the inspector value with 1; in this class only paintText reads it, clamped
    /// into the label cutoff.
    /// </summary>
    public float connection_threshold = 2.2f;

    void Start()
    {

        // The GraphMLView must already have its gm in place here, since gm is copied right away
        // and every later step reads it.
        gv = (GraphMLView)gameObject.GetComponent("GraphMLView");
        gm = gv.gm;
        // Both assets come from a Resources folder; paintText and singleText take their label
        // material from this font.
        newFont = Resources.Load("Arial", typeof(Font)) as Font;
        colorSample = (Texture2D)Resources.Load("colorRange", typeof(Texture2D));
        // Region colors must be set before createNodes and RecalculateEdges, because both copy
        // each node's myColor into new materials.
        paintAllRegions();
        connection_threshold = 1f;
        // AddWeights fills weight_node, which paintText later compares against the cutoff.
        AddWeights();
        // Nothing has been added to myLine yet at this point, so this only makes sure the list is
        // empty before RecalculateEdges appends to it.
        cleanEdges();
        createNodes();
        RecalculateEdges();
    }

    /// <summary>
    /// Runs once per frame; all input handling, label movement and line drawing happen in Render.
    /// </summary>
    public void Update()
    {
        //looping neccesary functions
        Render();

    }

    public void instantiate()
    {

    }

    /// <summary>
    /// Gives each graph node a visible sphere: the 'node' prefab is instantiated, named
    /// node_&lt;key&gt;, and parented under the object GraphMLView holds for that key. That object
    /// is then moved to the node's coordinates, and the sphere gets a material in the node's color.
    /// </summary>
    public void createNodes()
    {
        // counter, not item.Key, indexes gm.Nodes below, so positions and colors line up only if
        // Nodes enumerates its keys as 1, 2, 3… in that order.
        int counter = 1;
        foreach (KeyValuePair<int, GraphModel.Node> item in gm.Nodes)
        {
            GameObject obj = gv.getNodeByIndex("" + item.Key);
            GameObject nodeToInstantiate = Instantiate((GameObject)Resources.Load("node", typeof(GameObject)));

            // Layer 21 and the CenterNodes tag are set by number and by string, so both must exist
            // in the project's layer and tag settings.
            nodeToInstantiate.layer = 21;
            nodeToInstantiate.name = "node_" + item.Key;
            nodeToInstantiate.tag = "CenterNodes";
            nodeToInstantiate.GetComponent<MeshRenderer>().receiveShadows = false;

            SphereCollider tempCollider = nodeToInstantiate.GetComponent<SphereCollider>();
            tempCollider.isTrigger = false;
            if (tempCollider != null)
            {

               
                // The radius is in the sphere's local units, so with the 1.33 scale set below it
                // reaches about 2.0 units before any parent scale.
                tempCollider.radius = 1.5f;

            }
            // Parenting first and then zeroing localPosition puts the sphere exactly on its node
            // object, so moving that object moves the sphere with it.
            nodeToInstantiate.transform.parent = obj.transform;
            nodeToInstantiate.transform.localPosition = new Vector3(0, 0, 0);
            obj.transform.localPosition = gm.Nodes[counter].currentCoordinates;
            Material newMat = new Material(Shader.Find("Standard"));

            // Alpha is forced to 1, so the sphere is opaque whatever alpha myColor carries.
            Color auxColor = new Color(gm.Nodes[counter].myColor.r, gm.Nodes[counter].myColor.g, gm.Nodes[counter].myColor.b, 1f);
            newMat.SetColor("_Color", auxColor);
            nodeToInstantiate.GetComponent<Renderer>().material.renderQueue = 3800;
            nodeToInstantiate.GetComponent<Renderer>().material = newMat;


            nodeToInstantiate.GetComponent<Renderer>().transform.localScale = new Vector3(1.33f, 1.33f, 1.33f);


            counter++;

        }




    }

    public void initiatingNodes()
    {

    }

    public IEnumerator render()
    {

        yield return null;

    }

    /// <summary>
    /// Called from Update every frame; each GetKeyDown check is true only on the frame the key goes
    /// down, so one press performs one step.
    /// </summary>
    public void Render()
    {
        // GameObject.Find runs every frame and returns null when no object is named Point_light,
        // and then this line throws.
        GameObject.Find("Point_light").transform.localPosition = Camera.main.transform.position;
        int nodeKey = 1;
        // Direct children named Text_<n> or Hand_<n> are labels; the number after the
        // five-character prefix is the key of the node each one follows.
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length >= 5)
            {
                if (child.gameObject.name.Substring(0, 5) == "Text_" || child.gameObject.name.Substring(0, 5) == "Hand_")
                {
                    // For 'Text_12', Substring(5, 7 - 5) gives '12', so that label tracks
                    // gm.Nodes[12]; a non-numeric tail throws in Convert.ToInt32.
                    nodeKey = Convert.ToInt32(child.gameObject.name.Substring(5, child.gameObject.name.Length - 5));
                    // The label is pulled toward its node's current coordinates every frame, so
                    // labels keep following nodes as their coordinates change.
                    child.transform.localPosition = Vector3.SmoothDamp(child.transform.localPosition, gm.Nodes[nodeKey].currentCoordinates, ref localVelocity, smoothTime);
                    // Copying the camera's rotation keeps each TextMesh facing the viewer while
                    // the camera moves.
                    child.rotation = Camera.main.transform.rotation;
                }
            }
        }
            // Removes the lines only; they come back on the next step, playback frame, threshold
            // key or playback toggle.
            if (Input.GetKeyDown("c")) { cleanEdges(); }
         // Steps one row back; the > 0 test keeps the index from going below the first row.
         if (Input.GetKeyDown(",") && dataLineCounter > 0)
         {
             dataLineCounter--;
             readingPoints(dataLineCounter);

             for (int i = 0; i < timeStamp.Length; i++)
             {
                 // The value is clamped to 0..100, as the "." key does. For example, 50 maps to
                 // (50/100)*789 + 1 = 395.5, giving row 395.
                 int auxMapColor = (int)Map(Mathf.Clamp(timeStamp[i], 0, 100), 0, 100, 1, 790);
                 // Each sampled channel, in 0..1, is remapped to 0.05..1, so no node goes fully
                 // black: a channel value of 0.5 gives 0.5 × 0.95 + 0.05 = 0.525.
                 float aux_color_r = Map(colorSample.GetPixel(16, auxMapColor).r, 0f, 1f, 0.05f, 1f);
                 float aux_color_g = Map(colorSample.GetPixel(16, auxMapColor).g, 0f, 1f, 0.05f, 1f);
                 float aux_color_b = Map(colorSample.GetPixel(16, auxMapColor).b, 0f, 1f, 0.05f, 1f);
                 // i + 1 because CSV column 0 belongs to node key 1.
                 gm.Nodes[i + 1].myColor = new Color(aux_color_r, aux_color_g, aux_color_b, 1);

             }
             // Lines take their colors from myColor, so they are rebuilt after the nodes are
             // recolored.
             cleanEdges();
             RecalculateEdges();
         }
         // Steps one row forward, up to index 9999; past the end of a shorter loaded file,
         // readingPoints only logs, and the zeroed values color every node from the ramp's first
         // row.
         if (Input.GetKeyDown(".") && dataLineCounter < 9999)
         {
             dataLineCounter++;
             readingPoints(dataLineCounter);
             for (int i = 0; i < timeStamp.Length; i++)
             {
                 int auxMapColor = (int)Map(Mathf.Clamp(timeStamp[i],0,100), 0, 100, 1, 790);

                 float aux_color_r = Map(colorSample.GetPixel(16, auxMapColor).r, 0f, 1f, 0.05f, 1f);
                 float aux_color_g = Map(colorSample.GetPixel(16, auxMapColor).g, 0f, 1f, 0.05f, 1f);
                 float aux_color_b = Map(colorSample.GetPixel(16, auxMapColor).b, 0f, 1f, 0.05f, 1f);
                 gm.Nodes[i + 1].myColor = new Color(aux_color_r, aux_color_g, aux_color_b, 1);
             }
            cleanEdges();
            RecalculateEdges();
        }
        if (Input.GetKeyDown("-"))
        {
            StartSimulation();
        }
         // Playback stops once the counter steps past the file's last line.
         if (playTimeStamp && dataLineCounter <= 9999)
         {
            // Sets the label cutoff used by paintText; StartSimulation sets it to 1.1 again when
            // playback is switched off.
            connection_threshold = 1.55f;
            readingPoints(dataLineCounter);
            float aux_color_r = 0f;
            float aux_color_g = 0f;
            float aux_color_b = 0f;
            for (int i = 0; i < timeStamp.Length; i++)
            {
                // The value is not clamped here, so only values in 0..100 land on rows 1 to 790;
                // for example 20 gives 0.2 × 789 + 1 = 158.8, row 158.
                int auxMapColor = (int)Map(timeStamp[i], 0, 100, 1, 790);

                // Red and green start at a floor of 0.01 and blue at 0, darker than the 0.05 floor
                // the stepping keys use.
                aux_color_r = Map(colorSample.GetPixel(16, auxMapColor).r, 0f, 1f, 0.01f, 1f);
                aux_color_g = Map(colorSample.GetPixel(16, auxMapColor).g, 0f, 1f, 0.01f, 1f);
                aux_color_b = Map(colorSample.GetPixel(16, auxMapColor).b, 0f, 1f, 0.00f, 1f);
                 // Values below 0.001 are painted pure black instead of the ramp color; paintText
                 // then gives such nodes red labels.
                 if (timeStamp[i] < 0.001f) {
                    gm.Nodes[i + 1].myColor = new Color(0.0f, (0.0f), 0.0f, 1);   
                 }
                 else {
                    gm.Nodes[i + 1].myColor = new Color(aux_color_r, aux_color_g, aux_color_b, 1);
                }
             }
            // Starting from 0, the rows shown are 0, 10, 20 and so on; the nine rows in between
            // are skipped.
            dataLineCounter += 10;
            cleanEdges();
            RecalculateEdges();
            // With a 1000-line file the last row played is 990; the counter then reaches 1000 and
            // playback is switched off.
            if(dataLineCounter >= linesInFile.Length) {
                playTimeStamp = false;
             }
        }
        // GetKeyUp means the file loads once, when the key is released.
        if (Input.GetKeyUp (KeyCode.J)) {
             LoadSimulation(1);
        }
        if (Input.GetKeyUp (KeyCode.K)) {
             LoadSimulation(0);
        }

        // Ignored during playback, which sets the cutoff to 1.55 on every frame anyway.
        if (Input.GetKeyDown("8") && !playTimeStamp)
        {
            connection_threshold = 1.1f;
            cleanEdges();
            RecalculateEdges();
        }
        if (paintAgainEdges)
        {
            cleanEdges();
            ShowEdges();
            paintAgainEdges = false;
        }
        // Rebuilds the Text_ labels from the current weights and cutoff.
        if (Input.GetKeyDown("t"))
        {
            paintText();
        }
        // Every line in myLine is drawn again on each frame, so a line removed from the list stops
        // being drawn on the next frame.
        if (myLine.Count > 0)
        {
            for (int i = 0; i < myLine.Count; ++i)
            {
                myLine[i].Draw3D();
            }
        }
    }

    /// <summary>
    /// Toggles playback. Turning it off sets the 1.1 cutoff and rebuilds the lines from the colors
    /// of the last row played. Turning it on changes nothing else, so playback resumes from the
    /// current dataLineCounter.
    /// </summary>
    public void StartSimulation()
    {
        playTimeStamp = !playTimeStamp;
        Debug.Log("running simulation");
        
        if (!playTimeStamp)
        {
            connection_threshold = 1.1f;
            cleanEdges();
            RecalculateEdges();
        }
    }

    /// <summary>
    /// Stops playback, loads the chosen CSV and rewinds to row 0. Nodes keep their old colors, and
    /// the lines stay removed until the next step or playback rebuilds them. An index outside
    /// allFiles or a missing file throws here, after playback has already been turned off.
    /// </summary>
    public void LoadSimulation (int file) {
        playTimeStamp = false;
        setTimeStamp(allFiles[file]);
        dataLineCounter = 0;
        cleanEdges();
        Debug.Log(allFiles[file]);
    }

    /// <summary>
    /// With destroyEdges set, children named edg… and tmp… are removed before the atlas-based
    /// rebuild; activateEdges is set either way.
    /// </summary>
    public void ShowEdges(atlasType at, bool destroyEdges, int modulo)
    {
        if (destroyEdges)
        {
            DestroyEdges();
        }
        RecalculateEdges(at, modulo);
        activateEdges = true;
    }
    public void ShowEdges()
    {
    }

    /// <summary>
    /// Removes only the tmp… children, then labels nodeIndex with a Hand_ text.
    /// </summary>
    public void ShowEdgesToNeighbors(atlasType at, int nodeIndex, int modulo, bool destroyEdges)
    {
        DestroyTempEdges();
        RecalculateEdges(at, modulo, nodeIndex);
        activateEdges = true;
        // singleText removes any earlier Hand_ label first, so only one node carries the large
        // label at a time.
        singleText(nodeIndex);
    }

    public void ShowEdges(atlasType at, string filter, bool destroyEdges)
    {
        if (destroyEdges)
        {
            DestroyEdges();
        }
        RecalculateEdges(at, filter);
        activateEdges = true;
    }

    public void ShowEdges(atlasType at, float minStrength, float maxStrength, float thickness, bool destroyEdges)
    {
        if (destroyEdges)
        {
            DestroyEdges();
        }
        // thikcness is a static field of StandardGeometryProvider, so this width applies wherever
        // that class reads it, not only to this instance.
        StandardGeometryProvider.thikcness = thickness;
        infWeightTh = minStrength;
        supWeightTh = maxStrength;


        RecalculateEdges(at, 1);
        activateEdges = true;
    }


    /// <summary>
    /// Stores the same settings as the five-argument ShowEdges without removing or rebuilding
    /// anything.
    /// </summary>
    public void SetEdgesParameters(float minStrength, float maxStrength, float thickness)
    {
        StandardGeometryProvider.thikcness = thickness;
        infWeightTh = minStrength;
        supWeightTh = maxStrength;
    }

    /// <summary>
    /// Restores a 0.021 thickness and the 0..1 strength range, which matches the initial values of
    /// these two fields.
    /// </summary>
    public void ResetEdgesParameters()
    {
        StandardGeometryProvider.thikcness = 0.021f;
        infWeightTh = 0.0f;
        supWeightTh = 1.0f;
    }



    public void DestroyEdges()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length >= 3)
            {
                // The length test keeps Substring from throwing on names shorter than three
                // characters; names are compared on their first three characters only.
                if (child.gameObject.name.Substring(0, 3) == "edg" || child.gameObject.name.Substring(0, 3) == "tmp")
                {
                    // Unity defers Destroy to the end of the frame, so removing children while
                    // enumerating transform does not disturb this loop.
                    Destroy(child.gameObject);
                }
            }
        }
        destroyEdges = false;
    }

    public void DestroyTempEdges()
    {
        foreach (Transform child in transform)
        {
            // Only names of four or more characters are tested: 'tmp_3' is removed, while a child
            // named just 'tmp' stays.
            if (child.gameObject.name.Length >= 4) {
                if (child.gameObject.name.Substring(0, 3) == "tmp")
                {
                    Destroy(child.gameObject);
                }
            }
        }
        destroyEdges = false;
    }

    /// <summary>
    /// Removes children whose names start with 'path', including the path_&lt;a&gt;-&lt;b&gt;
    /// meshes ShowPath creates.
    /// </summary>
    public void DestroyPathEdges()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length >= 4) {
                if (child.gameObject.name.Substring(0, 4) == "path")
                {
                    Destroy(child.gameObject);
                }
            }
        }
        destroyEdges = false;
    }

    public void RecalculateEdges(atlasType at, string regionID)
    {

    }

    public void cleanEdges() {
        if (myLine.Count > 0) {
            // VectorLine.Destroy removes the lines' objects but not the materials RecalculateEdges
            // made for them. Clear then drops the now-dead references so Render stops drawing them.
            foreach (VectorLine line in myLine) {
                Destroy(line.material);
            }
            VectorLine.Destroy(myLine);
            
        }
        myLine.Clear();
    }


    /// <summary>
    /// Only direct children of this transform are tested; deeper descendants go only when their
    /// parent does.
    /// </summary>
    public void cleanNodes(){
        foreach (Transform child in transform) {
            // This removes any direct child whose name has up to three characters, the node ids
            // "1" to "998". Longer names like "Text_3" are left alone.
            if (child.gameObject.name.Length <= 3) {
                Destroy(child.gameObject);
            }
        }
    }


    public void RecalculateEdges(atlasType at, int modulo, int nodeIndex = -1)
    {
        
    }

    /// <summary>
    /// Builds one VectorLine per node from its EdgesTo list and appends it to myLine. The list is
    /// never cleared here, so without a prior cleanEdges the old lines would stay and each edge
    /// would be drawn twice.
    /// </summary>
    public void RecalculateEdges () {
        // Keys 1 through Nodes.Count are read directly, so the dictionary must hold every key in
        // that range.
        for (int i = 1; i <= gm.Nodes.Count; i++)
        {
            // A new material for each node keeps its line color separate from the others;
            // cleanEdges destroys these materials along with the lines.
            Material newMat = new Material(Shader.Find("Simple Glass"));

            // Half alpha, with the same color as emission, so each node's lines glow in its region
            // color or time-step color.
            Color auxColor = new Color(gm.Nodes[i].myColor.r, gm.Nodes[i].myColor.g, gm.Nodes[i].myColor.b, 0.5f);
            newMat.SetColor("_Color", auxColor);
            newMat.SetColor("_Emission", auxColor);
            newMat.SetFloat("_Shininess", 0.05f);

            List<Vector3> points = new List<Vector3>();
            // Every edge of the node's EdgesTo list is drawn.
            for (int j = 0; j < gm.Nodes[i].EdgesTo.Count; j++)
            {

                // Points go in pairs, start then end, which LineType.Discrete draws as separate
                // segments. For a node at (0,0,0) linked to one at (10,2,0), the segment runs from
                // (0,0.5,0) to (10,2.15,0).
                points.Add(new Vector3(gm.Nodes[i].currentCoordinates.x, gm.Nodes[i].currentCoordinates.y + 0.5f, gm.Nodes[i].currentCoordinates.z));
                
                // NodeTo is used as a key into gm.Nodes, so every edge must point at an existing
                // node.
                Vector3 auxVecPoint = gm.Nodes[gm.Nodes[i].EdgesTo[j].NodeTo].currentCoordinates;
                points.Add(new Vector3(auxVecPoint.x, auxVecPoint.y+0.15f, auxVecPoint.z));


            }

            // The line is named region plus key, e.g. 'cuneus_left_17', and its width is
            // totalWeight × 0.2, so a totalWeight of 10 gives 2. A node with no edges still adds a
            // line, with an empty point list.
            myLine.Add(new VectorLine((gm.Nodes[i].currentRegionIndex + "_" + i), points, newMat, (gm.Nodes[i].totalWeight*0.2f), LineType.Discrete, Joins.Fill));
        }
    }
    /// <summary>
    /// Draws gm.path as a chain of meshes, one child path_&lt;a&gt;-&lt;b&gt; for each consecutive
    /// pair, each built by StandardGeometryProvider.instanceEdge, after removing the previous path_
    /// children.
    /// </summary>
    public void ShowPath()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length >= 5) {
                if (child.gameObject.name.Substring(0, 5) == "path_")
                {
                    Destroy(child.gameObject);
                }
            }
        }
        // An empty gm.path makes this index -1 and throws. The loop stops at the first node equal
        // to the last one, so the path 3, 7, 9 gives 3-7 and 7-9; if the last node also appears
        // earlier, the chain ends there.
        int lastNode = gm.path[gm.path.Count - 1];
        int pathCounter = 0;
        foreach (int node in gm.path)
        {
            if (node == lastNode) { break; }
            // pathCounter tracks node's position in the list, so gm.path[pathCounter + 1] is the
            // node after it.
            GameObject someObj = new GameObject("path_" + node + "-" + gm.path[pathCounter + 1]);
            // The new object starts at the world origin and keeps that world placement when
            // parented, so the world-space vertices built below land on the nodes.
            someObj.transform.parent = gameObject.transform;
            MeshFilter meshFilter = someObj.AddComponent<MeshFilter>();
            MeshRenderer meshRenderer = someObj.AddComponent<MeshRenderer>();
            Material mat = new Material(Shader.Find("Custom/cBasic"));
            meshRenderer.material = mat;
            // VisualizationProperties must be on this GameObject; its pathText texture goes on
            // every segment.
            VisualizationProperties visData = (VisualizationProperties)GetComponent("VisualizationProperties");

            meshRenderer.material.SetTexture("_MainTex", visData.pathText);


            // Buffers for 12 vertices and 36 triangle indices, which instanceEdge fills starting
            // at index 0.
            Vector3[] vertices = new Vector3[12];
            Vector3[] normals = new Vector3[12];
            Vector2[] uv = new Vector2[12];
            int[] triangles = new int[36];
            int index = 0;

            // Node coordinates are local to this object, so TransformPoint turns them into the
            // world points the mesh is built from.
            Vector3 centerPosition = transform.TransformPoint(gm.Nodes[node].currentCoordinates);
            Vector3 endPosition = transform.TransformPoint(gm.Nodes[gm.path[pathCounter + 1]].currentCoordinates);



            StandardGeometryProvider.instanceEdge(centerPosition, endPosition, 0.09f, index, ref vertices, ref uv, ref triangles, ref normals);
            meshFilter.mesh.vertices = vertices;
            meshFilter.mesh.triangles = triangles;
            meshFilter.mesh.uv = uv;
            meshFilter.mesh.normals = normals;

            meshFilter.mesh.RecalculateBounds();
            meshFilter.mesh.RecalculateNormals();

            pathCounter++;


        }
    }

    /// <summary>
    /// Walks two levels, each child of this transform and each of that child's children; every one
    /// of them with a SphereCollider moves to the Level_3_Node layer.
    /// </summary>
    public void SetNodesToDefaultCollisionLayer()
    {
        foreach (Transform networks in transform)
        {
            foreach (Transform nodes in networks)
            {
                
                if (nodes.GetComponent<SphereCollider>() != null)
                {
                    nodes.gameObject.layer = LayerMask.NameToLayer("Level_3_Node");
                }
            }
        }
    }




    /// <summary>
    /// Moves the children of every unbookmarked node object to Ignore Raycast. Bookmarked nodes are
    /// left untouched, so an earlier call's settings stay until SetNodesToDefaultCollisionLayer
    /// runs.
    /// </summary>
    public void AddNodesToIgnoreCollisionLayer(int bookMarkIndex)
    {
        // The array is indexed by key − 1: node object '5' reads tempNodes[4].
        bool[] tempNodes = gm.getBookmarkedNodes(bookMarkIndex);

        foreach (Transform networks in transform)
        {
            int nodeIndex;
            try
            {
                // Children with non-numeric names, such as Text_ labels or path_ meshes, throw in
                // Convert.ToInt32 and are skipped by the catch.
                nodeIndex = Convert.ToInt32(networks.name);
            }
            catch
            {
                continue;
            }

            foreach (Transform nodes in networks)
            {

                if (!tempNodes[nodeIndex - 1])
                {
                    nodes.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
                }
            }
        }
    }




    /// <summary>
    /// The same rebuild as ShowEdges with modulo 1, without removing children first.
    /// </summary>
    public void AnimateEdges(atlasType at)
    {
        RecalculateEdges(at, 1);
        activateEdges = true;
    }

    /// <summary>
    /// Clears the flag and removes the edg… and tmp… children; the VectorLines in myLine are left
    /// in place and Render keeps drawing them.
    /// </summary>
    public void HideEdges()
    {
        activateEdges = false;
        DestroyEdges();
    }

    /// <summary>
    /// Removes everything this component spawns: lines, Text_ and Hand_ labels, short-named
    /// children, then any child whose name starts with a digit.
    /// </summary>
    public void Cleanup()
    {
        cleanEdges();
        cleanAllText();
        cleanHandText();
        cleanNodes();

        // Children are gathered first and destroyed afterwards, which keeps the destruction out of
        // the loop over transform.
        Queue destroyQ = new Queue();

        foreach (Transform child in transform)
        {
            int x;
            // Only the first character is tested: '12' and '3_x' both match, while 'node_3' does
            // not.
            if (int.TryParse(child.name.Substring(0, 1), out x))
            {
                destroyQ.Enqueue(child.gameObject);
            }
        }

        while (destroyQ.Count != 0)
        {
            Destroy((GameObject)destroyQ.Dequeue());
        }
    }

    void OnDestroy()
    {

    }

    // HARD CODED :(
    private void AssignVisualStateByRegion(ref NeuroscienceGeometryProvider.NodeVisualStates state, string regionIndex)
    {
        // A null or unknown region name leaves state as it was.
        if (regionIndex != null)
        {
            // Built once, on the first call, with a capacity that matches its ten entries.
            if (regionSwitchMap == null)
                regionSwitchMap = new Dictionary<string,int>(10) { {"frontal_right", 0},{"frontal_left", 1},{"parietal_right", 2},{"parietal_left", 3}, {"occipital_right", 4},
                               {"occipital_left", 5},
                               {"cingulate_right", 6}, {"cingulate_left", 7}, {"temporal_right", 8}, {"temporal_left", 9} };
            int num;
            if (regionSwitchMap.TryGetValue(regionIndex, out num))
            {
                // Each number selects the enum member whose name matches the key, e.g.
                // 'occipital_left' → 5 → occipital_left.
                switch (num)
                {
                    case 0:
                        state = NeuroscienceGeometryProvider.NodeVisualStates.frontal_right;
                        break;
                    case 1:
                        state = NeuroscienceGeometryProvider.NodeVisualStates.frontal_left;
                        break;
                    case 2:
                        state = NeuroscienceGeometryProvider.NodeVisualStates.parietal_right;
                        break;
                    case 3:
                        state = NeuroscienceGeometryProvider.NodeVisualStates.parietal_left;
                        break;
                    case 4:
                        state = NeuroscienceGeometryProvider.NodeVisualStates.occipital_right;
                        break;
                    case 5:
                        state = NeuroscienceGeometryProvider.NodeVisualStates.occipital_left;
                        break;
                    case 6:
                        state = NeuroscienceGeometryProvider.NodeVisualStates.cingulate_right;
                        break;
                    case 7:
                        state = NeuroscienceGeometryProvider.NodeVisualStates.cingulate_left;
                        break;
                    case 8:
                        state = NeuroscienceGeometryProvider.NodeVisualStates.temporal_right;
                        break;
                    case 9:
                        state = NeuroscienceGeometryProvider.NodeVisualStates.temporal_left;
                        break;
                }
            }
        }

       

   }

    /// <summary>
    /// Linear remap from from1..to1 onto from2..to2 with no clamping. Map(0.75, 0.0001, 0.75, 1, 5)
    /// gives 5, and an input outside the source range lands outside the target range. If from1
    /// equals to1, float division yields infinity or NaN rather than an exception.
    /// </summary>
    public float Map(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    /// <summary>
    /// Derives weight_node and mass for nodes reached through the node lists of the Freesurfer
    /// atlas.
    /// </summary>
    public void AddWeights()
    {
        atlasType at = gm.Atlases["Freesurfer"];
        foreach (nodeGroupType aux_nodes in at.nodelist.nodegroup)
        {
            foreach (nodeType node in aux_nodes.node)
            {
                // The first character of node.id is dropped and the rest is parsed as the key into
                // gm.Nodes; a non-numeric remainder throws.
                foreach (GraphModel.Edge edge in gm.Nodes[Convert.ToInt32(node.id.Remove(0, 1))].EdgesTo)
                {
                    // Edge weights from 0.0001 to 0.75 map to 1 to 5: 0.375 gives about 3.0, and
                    // weights above 0.75 give more than 5.
                    float newWeight = Map(edge.Weight, 0.0001f, 0.75f, 1, 5);

                    // Each edge overwrites weight_node, so a node keeps the mapped weight of its
                    // last edge, while mass grows by 1.2 per edge: three edges add 3.6.
                    gm.Nodes[edge.NodeFrom].weight_node = newWeight;
                    gm.Nodes[edge.NodeFrom].mass += 1.2f;

                }
            }
        }
    }

    /// <summary>
    /// Sets the color, full label and short name of each edge's NodeFrom node, first by macroRegion
    /// and then by the finer currentRegionIndex. The checks run in sequence, so a node matching
    /// both ends with its currentRegionIndex settings.
    /// </summary>
    public void paintAllRegions()
    {
        atlasType at = gm.Atlases["Freesurfer"];
        foreach (nodeGroupType aux_nodes in at.nodelist.nodegroup)
        {
            foreach (nodeType node in aux_nodes.node)
            {
                // The work is done per outgoing edge, so a node with no EdgesTo entries keeps
                // whatever color and names it had, and a node with several edges is set to the
                // same values several times.
                foreach (GraphModel.Edge edge in gm.Nodes[Convert.ToInt32(node.id.Remove(0, 1))].EdgesTo)
                {
                    if (gm.Nodes[edge.NodeFrom].macroRegion == "parietal_left" ||
                       gm.Nodes[edge.NodeFrom].macroRegion == "parietal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.8f, 0.45f, 0f);
                        gm.Nodes[edge.NodeFrom].labelName = "Parietal";
                        gm.Nodes[edge.NodeFrom].shortName = "Prt";
                    }
                    if (gm.Nodes[edge.NodeFrom].macroRegion == "frontal_left" ||
                       gm.Nodes[edge.NodeFrom].macroRegion == "frontal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0f, 0.51f, 0.89f);
                        gm.Nodes[edge.NodeFrom].labelName = "Frontal";
                        gm.Nodes[edge.NodeFrom].shortName = "Frt";
                    }
                    if (gm.Nodes[edge.NodeFrom].macroRegion == "cingulate_left" ||
                       gm.Nodes[edge.NodeFrom].macroRegion == "cingulate_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.6f, 0f, 0.6f);
                        gm.Nodes[edge.NodeFrom].labelName = "Cingulate";
                        gm.Nodes[edge.NodeFrom].shortName = "Cin";
                    }
                    if (gm.Nodes[edge.NodeFrom].macroRegion == "occipital_left" ||
                       gm.Nodes[edge.NodeFrom].macroRegion == "occipital_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.15f, 0.67f, 0.03f);
                        gm.Nodes[edge.NodeFrom].labelName = "Occipital";
                        gm.Nodes[edge.NodeFrom].shortName = "Occ";
                    }
                    if (gm.Nodes[edge.NodeFrom].macroRegion == "temporal_left" ||
                       gm.Nodes[edge.NodeFrom].macroRegion == "temporal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0f, 0f, 0.5f);
                        gm.Nodes[edge.NodeFrom].labelName = "Temporal";
                        gm.Nodes[edge.NodeFrom].shortName = "Tmp";
                    }
                    //  B
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "bankssts_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "bankssts_right")
                    {
                        // Matching is by exact string, including the _left or _right suffix; a
                        // name that matches none of these checks keeps its macro-region settings.
                        gm.Nodes[edge.NodeFrom].myColor = new Color(1f, 0.91f, 0.22f);
                        gm.Nodes[edge.NodeFrom].labelName = "bank of the superior temporal sulcus";
                        gm.Nodes[edge.NodeFrom].shortName = "BSTS";
                    }
                    //  C   
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "caudalanteriorcingulate_left" || 
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "caudalanteriorcingulate_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(1f, 0.74f, 0.25f);
                        gm.Nodes[edge.NodeFrom].labelName = "caudal anterior cingulate cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "CAC";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "caudalmiddlefrontal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "caudalmiddlefrontal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(1f, 0.53f, 0.19f);
                        gm.Nodes[edge.NodeFrom].labelName = "caudal middle frontal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "CMF";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "cuneus_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "cuneus_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(1f, 0.27f, 0.13f);
                        gm.Nodes[edge.NodeFrom].labelName = "cuneus";
                        gm.Nodes[edge.NodeFrom].shortName = "CUN";
                    }
                    //  E
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "entorhinal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "entorhinal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(1f, 0.27f, 0.13f);
                        gm.Nodes[edge.NodeFrom].labelName = "entorhinal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "ENT";
                    }
                    // F
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "frontalpole_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "frontalpole_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(1f, 0.17f, 0.53f);
                        gm.Nodes[edge.NodeFrom].labelName = "frontal pole";
                        gm.Nodes[edge.NodeFrom].shortName = "FP";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "fusiform_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "fusiform_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(1f, 0.31f, 0.96f);
                        gm.Nodes[edge.NodeFrom].labelName = "fusiform gyrus";
                        gm.Nodes[edge.NodeFrom].shortName = "FUS";
                    }
                    //  I
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "inferiorparietal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "inferiorparietal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.76f, 0.24f, 0.96f);
                        gm.Nodes[edge.NodeFrom].labelName = "inferior parietal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "IP";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "inferiortemporal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "inferiortemporal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.47f, 0.23f, 0.96f);
                        gm.Nodes[edge.NodeFrom].labelName = "inferior temporal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "IT";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "isthmuscingulate_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "isthmuscingulate_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.14f, 0.22f, 0.96f);
                        gm.Nodes[edge.NodeFrom].labelName = "isthmus of the cingulate cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "ISTC";
                    }
                    //  L
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "lateraloccipital_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "lateraloccipital_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.07f, 0.44f, 0.96f);
                        gm.Nodes[edge.NodeFrom].labelName = "lateral occipital cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "LOCC";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "lateralorbitofrontal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "lateralorbitofrontal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.05f, 0.62f, 0.97f);
                        gm.Nodes[edge.NodeFrom].labelName = "lateral orbitofrontal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "LOF";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "lingual_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "lingual_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0f, 0.96f, 0.99f);
                        gm.Nodes[edge.NodeFrom].labelName = "lingual gyrus";
                        gm.Nodes[edge.NodeFrom].shortName = "LING";
                    }
                    //  M
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "medialorbitofrontal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "medialorbitofrontal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.4f, 0.89f, 0.58f);
                        gm.Nodes[edge.NodeFrom].labelName = "medial orbitofrontal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "MOF";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "middletemporal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "middletemporal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0f, 0.84f, 0.27f);
                        gm.Nodes[edge.NodeFrom].labelName = "middle temporal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "MT";
                    }
                    //  P 
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "paracentral_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "paracentral_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.85f, 0.82f, 0.27f);
                        gm.Nodes[edge.NodeFrom].labelName = "paracentral lobule";
                        gm.Nodes[edge.NodeFrom].shortName = "PARC";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "parahippocampal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "parahippocampal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.85f, 0.82f, 0.27f);
                        gm.Nodes[edge.NodeFrom].labelName = "parahippocampal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "PARH";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "parsopercularis_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "parsopercularis_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.8f, 0.26f, 0.11f);
                        gm.Nodes[edge.NodeFrom].labelName = "pars opercularis";
                        gm.Nodes[edge.NodeFrom].shortName = "POPE";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "parsorbitalis_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "parsorbitalis_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.8f, 0.09f, 0.09f);
                        gm.Nodes[edge.NodeFrom].labelName = "pars orbitalis";
                        gm.Nodes[edge.NodeFrom].shortName = "PORB";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "parstriangularis_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "parstriangularis_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.81f, 0.12f, 0.36f);
                        gm.Nodes[edge.NodeFrom].labelName = "pars triangularis";
                        gm.Nodes[edge.NodeFrom].shortName = "PTRI";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "pericalcarine_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "pericalcarine_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.75f, 0.16f, 0.63f);
                        gm.Nodes[edge.NodeFrom].labelName = "pericalcarine cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "PCAL";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "postcentral_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "postcentral_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.53f, 0.18f, 0.77f);
                        gm.Nodes[edge.NodeFrom].labelName = "postcentral gyrus";
                        gm.Nodes[edge.NodeFrom].shortName = "PSTS";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "posteriorcingulate_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "posteriorcingulate_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.11f, 0.16f, 0.75f);
                        gm.Nodes[edge.NodeFrom].labelName = "posterior cingulate cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "PC";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "precentral_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "precentral_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.04f, 0.36f, 0.77f);
                        gm.Nodes[edge.NodeFrom].labelName = "precentral gyrus";
                        gm.Nodes[edge.NodeFrom].shortName = "PREC";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "precuneus_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "precuneus_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.02f, 0.59f, 0.81f);
                        gm.Nodes[edge.NodeFrom].labelName = "precuneus";
                        gm.Nodes[edge.NodeFrom].shortName = "PCUN";
                    }
                    //  R
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "rostralanteriorcingulate_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "rostralanteriorcingulate_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.61f, 0.88f, 0.43f);
                        gm.Nodes[edge.NodeFrom].labelName = "rostral anterior cingulate cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "RAC";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "rostralmiddlefrontal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "rostralmiddlefrontal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.84f, 0.73f, 0.39f);
                        gm.Nodes[edge.NodeFrom].labelName = "rostral middle frontal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "RMF";
                    }
                    //  S
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "superiorfrontal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "superiorfrontal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.39f, 0.7f, 0.86f);
                        gm.Nodes[edge.NodeFrom].labelName = "superior frontal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "SF";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "superiorparietal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "superiorparietal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.34f, 0.53f, 0.22f);
                        gm.Nodes[edge.NodeFrom].labelName = "superior parietal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "SP";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "superiortemporal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "superiortemporal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.67f, 0.76f, 0.82f);
                        gm.Nodes[edge.NodeFrom].labelName = "superior temporal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "ST";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "supramarginal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "supramarginal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.50f, 0.59f, 0.65f);
                        gm.Nodes[edge.NodeFrom].labelName = "supramarginal gyrus";
                        gm.Nodes[edge.NodeFrom].shortName = "SMAR";
                    }
                    //  T
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "temporalpole_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "temporalpole_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.42f, 0.47f, 0.49f);
                        gm.Nodes[edge.NodeFrom].labelName = "temporal pole";
                        gm.Nodes[edge.NodeFrom].shortName = "TP";
                    }
                    if (gm.Nodes[edge.NodeFrom].currentRegionIndex == "transversetemporal_left" ||
                        gm.Nodes[edge.NodeFrom].currentRegionIndex == "transversetemporal_right")
                    {
                        gm.Nodes[edge.NodeFrom].myColor = new Color(0.29f, 0.35f, 0.39f);
                        gm.Nodes[edge.NodeFrom].labelName = "transverse temporal cortex";
                        gm.Nodes[edge.NodeFrom].shortName = "TT";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes the existing Text_ labels, then creates a Text_&lt;key&gt; label for each node whose
    /// weight_node exceeds the clamped cutoff.
    /// </summary>
    public void paintText()
    {

        cleanAllText();


        Color myBlack = new Color(0.2f, 0.2f, 0.2f, 1f);

        for (int i = 1; i <= gm.nodeCount; i++)
        {
            // The threshold is clamped to 1.507288..2.4: the 1.1 set by key 8 becomes 1.507288,
            // while playback's 1.55 stays 1.55.
            float supWeightUpdate = Mathf.Clamp(connection_threshold, 1.507288f, 2.4f);

            // Through AddWeights' mapping, passing the 1.507288 cutoff takes a last-edge weight
            // above about 0.095.
            if (gm.Nodes[i].weight_node > supWeightUpdate)
            {
                GameObject go = new GameObject("Text_" + i);
                TextMesh tm = go.AddComponent<TextMesh>();
                tm.font = newFont;
                go.transform.parent = gameObject.transform;
                go.GetComponent<Renderer>().material = tm.font.material;
                go.GetComponent<Renderer>().material.mainTexture = tm.font.material.mainTexture;
                go.GetComponent<MeshRenderer>().castShadows = false;
                go.GetComponent<MeshRenderer>().receiveShadows = false;
                // Queue 3000 is below the 3010 used for Hand_ labels, so a node's Hand_ label
                // renders after its Text_ label.
                go.GetComponent<Renderer>().material.renderQueue = 3000;
                // The label starts 0.5 to the right and 15.5 below its node, but Render pulls
                // every Text_ child toward the node's coordinates each frame, so this offset does
                // not last.
                Vector3 myPos = new Vector3(gm.Nodes[i].currentCoordinates.x+0.5f, (gm.Nodes[i].currentCoordinates.y-15.5f), gm.Nodes[i].currentCoordinates.z);
                go.transform.localPosition = myPos;
                tm.fontSize = 18;
                tm.richText = true;
                tm.anchor = TextAnchor.LowerLeft;
                tm.fontStyle = FontStyle.Normal;

                // Red text goes on nodes darker than 0.2 in all three channels, such as those
                // playback paints black; every other node gets white text.
                if (gm.Nodes[i].myColor.r < myBlack.r && gm.Nodes[i].myColor.g < myBlack.g && gm.Nodes[i].myColor.b < myBlack.b)
                {
                    tm.color = new Color(1, 0, 0);
                }
                else
                {
                    tm.color = new Color(1, 1, 1);
                }
                if (textInfo)
                {
                    tm.text = gm.Nodes[i].labelName;
                }
                else
                {
                    tm.text = gm.Nodes[i].shortName;
                }
            }
        }
    }
    /// <summary>
    /// Only names longer than five characters are tested, so 'Hand_7' is removed while a bare
    /// 'Hand_' stays.
    /// </summary>
    public void cleanHandText()
    {

        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length > 5)
            {
                if (child.gameObject.name.Substring(0, 5) == "Hand_")
                {
                    Destroy(child.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// The same rule as cleanHandText, for the Text_ prefix that paintText uses.
    /// </summary>
    public void cleanAllText()
    {

        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Length > 5)
            {
                if (child.gameObject.name.Substring(0, 5) == "Text_")
                {
                    Destroy(child.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Shows one larger Hand_&lt;node&gt; label and removes any previous one; Render then keeps it
    /// following the node and facing the camera.
    /// </summary>
    public void singleText(int node)
    {

        cleanHandText();


        GameObject go = new GameObject("Hand_" + node);
        TextMesh tm = go.AddComponent<TextMesh>();

        tm.font = newFont;
        go.transform.parent = gameObject.transform;
        go.GetComponent<Renderer>().material = tm.font.material;
        go.GetComponent<Renderer>().material.mainTexture = tm.font.material.mainTexture;

        go.GetComponent<MeshRenderer>().castShadows = false;
        go.GetComponent<MeshRenderer>().receiveShadows = false;

        go.GetComponent<Renderer>().material.renderQueue = 3010;

        // The label starts 25.5 below its node, lower than a Text_ label's 15.5, and uses font
        // size 22 instead of 18.
        Vector3 myPos = new Vector3(gm.Nodes[node].currentCoordinates.x + 0.5f, (gm.Nodes[node].currentCoordinates.y - 25.5f), gm.Nodes[node].currentCoordinates.z);
        go.transform.localPosition = myPos;
        tm.fontSize = 22;
        tm.richText = true;
        tm.anchor = TextAnchor.LowerLeft;
        tm.fontStyle = FontStyle.Normal;
        tm.color = new Color(1, 1, 1);
        // Clicked nodes show the full labelName and others the shortName, both set in
        // paintAllRegions.
        if (gm.Nodes[node].clicked)
        {
            tm.text = gm.Nodes[node].labelName;
        }
        else
        {
            tm.text = gm.Nodes[node].shortName;
        }
    }
    /// <summary>
    /// Reads ./Data/timeStamp/&lt;name&gt;.csv, resolved against the process working directory;
    /// each line is one time step and each comma-separated field one node value. A missing file
    /// throws, and nothing here catches it.
    /// </summary>
    public void setTimeStamp (string inFile) {
        linesInFile = new string[1000];
        linesInFile = File.ReadAllLines("./Data/timeStamp/" + inFile + ".csv");
    }
    /// <summary>
    /// Parses row valueIn of linesInFile into timeStamp. Any failure is caught and logged: a null
    /// or missing row, a non-numeric or empty field, or more than 998 fields.
    /// </summary>
    public void readingPoints(int valueIn)
    {
        try
        {
            // A fresh zeroed array on every call, so nodes without a field in a short row read 0;
            // values parsed before a failure are kept and the rest stay 0.
            timeStamp = new float[998];
            string[] words = linesInFile[valueIn].Split(',');
            for (int x = 0; x < words.Length; x++)
            {

                
                // float.Parse follows the current culture's number format, and an empty field,
                // such as one left by a trailing comma, throws FormatException.
                timeStamp[x] = (float.Parse(words[x]));


            }
            // The message appears only for index 9999, the last row the '.' key can reach; shorter
            // files end without it.
            if (valueIn == 9999)
            {
                Debug.Log("the file has ended");
            }
        }
        catch (Exception)
        {

            Debug.Log("Data is not loaded, press k");
        }
    }
}
