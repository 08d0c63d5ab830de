using UnityEngine;

public class TaskPath : MonoBehaviour {

    private GraphModel path;
    private GraphMLView pathRenderer;

    // Use this for initialization
	void Awake () {
        // path must exist before ReloadModel, which iterates its nodes.
        Clear();

        pathRenderer = gameObject.AddComponent<GraphMLView>();
        pathRenderer.ReloadModel(path, true);

    }

    void Start()
    {
        pathRenderer.SetGeometryProvider("PathGeometryProvider");
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void PushNode(Vector3 coord)
    {
        Debug.Log("Push Node: " + coord);
        // Node ids start at 1: each new node gets the current count + 1.
        int id = path.Nodes.Count;

        if (id == 0)
        {
            path.addNode(id + 1, coord);
        } else
        {
            path.addNode(id + 1, coord);
            path.Edges.Add(new GraphModel.Edge(id, id + 1, 1f));
        }
            

        // The whole view is rebuilt and instantiated on every push; until the provider has
        // arrived (a few frames after Start), it instantiates the nodes itself.
        pathRenderer.ReloadModel(path, true);
        if (pathRenderer.gp != null)
            pathRenderer.Instantiate();
        pathRenderer.ShowEdges();
           
    }

    public void Clear()
    {
        path = ScriptableObject.CreateInstance<GraphModel>();
    }
}
