/*
 * Draws the graph's edges as immediate-mode GL line segments. Each edge of the Connectome model
 * found under ConnectomeRoot becomes a start/end pair appended to lp. OnPostRender submits lp as
 * GL.LINES in the space of the helper object g. Lines are built when the model first becomes
 * available in Update, appended again on E and cleared on Q.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public class LinesGL : MonoBehaviour
{
    public Shader shader;

    GraphModel gm;

    private Dictionary<int, List<Vector3>> nodeLines = new Dictionary<int, List<Vector3>>();

    /// <summary>
    /// Static, so every LinesGL instance shares the material that the last Start created.
    /// </summary>
    static Material m;
    GameObject g;

    /// <summary>
    /// Flat list of line endpoints, read two at a time by GL.LINES, so its length stays even.
    /// </summary>
    Vector3[] lp;
    private float speed = 100.0f;

    private Vector3 s;
    private int counter = 0;
    private GUIStyle labelStyle;
    private GUIStyle linkStyle;


    void Start()
    {
        // The model may still be null here; Update keeps retrying the lookup.
        gm = GameObject.Find("ConnectomeRoot").GetComponent<Connectome>().gm;

        labelStyle = new GUIStyle();
        labelStyle.normal.textColor = Color.black;

        linkStyle = new GUIStyle();
        linkStyle.normal.textColor = Color.blue;


        m = new Material(shader);
        g = new GameObject("g");
        lp = new Vector3[0];
    }

    void processInput()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Clears every line; pressing E afterwards rebuilds them, and pressing E without Q
            // adds a duplicate copy of each edge.
            lp = new Vector3[0];
        }


        if (Input.GetKeyDown(KeyCode.E))
        {
            creatingLines();
        }
    }


    void creatingLines()
    {
        // Assumes model keys run from 1 to Nodes.Count with no gaps.
        for (int from = 1; from <= gm.Nodes.Count; from++)
        {
            Vector3 fromCoord = gm.Nodes[from].currentCoordinates;
            for (int edgeId = 0; edgeId < gm.Nodes[from].EdgesTo.Count; edgeId++)
            {
                int edgeTo = gm.Nodes[from].EdgesTo[edgeId].NodeTo;
                Vector3 toCoord = gm.Nodes[edgeTo].currentCoordinates;
                {


                    Color color = new Color(0, 0.5f, 1, 0.5f);
                    m.SetColor("_Color", color);
                    // Each append copies the whole array, so building n edges costs time that
                    // grows with n squared.
                    lp = AddLine(lp, fromCoord, toCoord, false);
                }
            }
        }
        Debug.Log("creating lines");
    }
    void Update()
    {
        processInput();

        if (gm == null)
        {
            gm = GameObject.Find("ConnectomeRoot").GetComponent<Connectome>().gm;
            if (gm != null) creatingLines();
        }
    }
    void Update1()
    {
    }
    private Vector3[] AddLine(Vector3[] l, Vector3 s, Vector3 e, bool tmp)
    {
        int li = l.Length;

        // With tmp false, or with an empty array, it grows by two and writes at the end. With tmp
        // true it overwrites the last pair: for a length of 4, it writes indices 2 and 3.
        if (!tmp || li == 0)
        {
            l = resizeVertices(l, 2);
        }
        else
        {
            li -= 2;
        }

        l[li] = s;
        l[li + 1] = e;

        return l;
    }
    private Vector3[] resizeVertices(Vector3[] oldVertices, int extraCount)
    {
        Vector3[] newVertices = new Vector3[oldVertices.Length + extraCount];
        for (int i = 0; i < oldVertices.Length; i++)
        {
            newVertices[i] = oldVertices[i];
        }
        return newVertices;
    }
    private Vector3 GetNewPoint()
    {
        // The depth is the negated camera z, which puts the point on the z = 0 plane for a camera
        // looking along +z. The result is in g's local space.
        return g.transform.InverseTransformPoint(
            Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                                                       Camera.main.transform.position.z * -1)));
    }

    /// <summary>
    /// Unity calls this only for scripts attached to a camera. The points are drawn through g's
    /// local-to-world matrix.
    /// </summary>
    void OnPostRender()
    {
        m.SetPass(0);
        GL.PushMatrix();
        GL.MultMatrix(g.transform.transform.localToWorldMatrix);
        GL.Begin(GL.LINES);
        for (int i = 0; i < lp.Length; i++)
        {
            GL.Vertex3(lp[i].x, lp[i].y, lp[i].z);
        }
        GL.End();
        GL.PopMatrix();
    }

    private void OnGUI()
    {
    }

}
