/*
 * Places screen-space labels for a query's right-hemisphere regions on a circle and draws a
 * Vectrosity line for each pair the legend reports as connected. Start adds one NetworkMapLabel
 * per region key containing "Right" in any case, builds the connection list once and draws. Update
 * redraws every frame while the legend's network view is on. regions and queryName must be set
 * before Start, since the layout and the line name come from them.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
using System.Text.RegularExpressions;

public class NetworkMap : MonoBehaviour
{

	public Dictionary<string, int> regions = new Dictionary<string, int> ();
	public string queryName;
	bool drawOnce = false;
	public VectorLine myLine;
	public int c = 0;
	private GUIStyle labelStyle = new GUIStyle ();

	public int _width = 20;
	public int _height = 50;
	public List<Vector3> linePositions = new List<Vector3> ();
	Vector3 objpos1;
	Vector3 objpos2;
    
	public NetworkMapLabel lab1;
	public NetworkMapLabel lab2;
	Legend myLegend;

	private List<Tuple<NetworkMapLabel, NetworkMapLabel>> connections = new List<Tuple<NetworkMapLabel, NetworkMapLabel>> ();

	/// <summary>
	/// Linear remap without clamping: mapping 2..33 onto 100..250, a count of 33 gives 250 and a
	/// count of 64 gives 400.
	/// </summary>
	private float Map (float value, float from1, float to1, float from2, float to2)
	{
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}

	void Start ()
	{        
		GameObject go = GameObject.Find ("GUI");
		myLegend = go.GetComponent<Legend> ();


		// Even counts add one before halving, so 10 regions give 2π/5.5 and 9 give 2π/4.5. Each
		// placed label then steps 1.111 slices, starting one slice before zero.
		float slice = 2 * Mathf.PI / ((regions.Count + Mathf.Abs (regions.Count % 2 - 1)) / 2f);
		float angle = slice * -1;

        float posScale = Map(regions.Count, 2, 33, 100, 250);
		Vector2 center = new Vector2 (Screen.width * 0.2f, Screen.height * 0.5f);
        
		foreach (KeyValuePair<string, int> item in regions) {
			string key = item.Key;
			int val = item.Value;
			Match match = Regex.Match (key, "(?i)Right");

			if (match.Success) {
				NetworkMapLabel network = gameObject.AddComponent<NetworkMapLabel> ();
				string[] elems = key.Split (' ');

				// The key's first word becomes the label name; getConnections looks it up
				// lowercased with "_right" added.
				network.name = elems [0];
				network.queryName = queryName;
                network.pos = new Vector2(center.x + posScale * Mathf.Cos(angle), center.y + posScale * Mathf.Sin(angle));
				network.labelStyle.fontSize = scale (val);

				angle += slice * 1.111f;

			}
		}
		myLine = new VectorLine (queryName, linePositions, (Material)null, 1.0f, LineType.Continuous, Joins.Fill);
		getConnections ();
		drawMap ();
	}

	void OnGUI ()
	{
	}

	public void drawLine ()
	{

	}


	void Update ()
	{
		drawMap ();
	}

	//uses the approximate width of the label and height arbitrarily chosen by me
	bool overlap (Vector2 label1, Vector2 label2)
	{
		bool v;

		// True when either axis is within range: labels 10 px apart in x but 200 in y count as
		// overlapping.
		if (Mathf.Abs (label1.x - label2.x) < _width || Mathf.Abs (label1.y - label2.y) < _height) {
			v = true;

		} else {
			v = false;
		}
		return v;
	}

	public void destroyMap (string _queryName)
	{
		NetworkMap[] map = gameObject.GetComponents<NetworkMap> ();

		foreach (NetworkMap item in map) {
			if (item.queryName == _queryName) {
				Destroy (item);
			}
		}
	}

	public void destroyLines ()
	{
		VectorLine.Destroy (ref myLine);
	}

	private void drawMap ()
	{

		if (myLegend.networkVisible) {
			// linePositions, the list handed to myLine in Start, is refilled with two points per
			// connection.
			linePositions.Clear ();
			foreach (Tuple<NetworkMapLabel, NetworkMapLabel> tuple in connections) {
				lab1 = tuple.First;
				lab2 = tuple.Second;

				// Each end sits about 6 px per name character right of the label and 15 px below
				// it. y is flipped to bottom-origin screen space, and the ray origin, GetPoint(0),
				// becomes the world point.
				Vector3 p1 = new Vector3 (lab1.pos.x + lab1.name.Length * 6.0f, lab1.pos.y + 15.0f);
				float y1 = p1.y;
				y1 = Screen.height - y1;
				p1.y = y1;
				Ray mousRay1 = Camera.main.ScreenPointToRay (p1);
				Vector3 mousePos1 = mousRay1.GetPoint (0);
				linePositions.Add (mousePos1);

				Vector3 p2 = new Vector3 (lab2.pos.x + lab2.name.Length * 6.0f, lab2.pos.y + 15.0f);
				float y2 = p2.y;
				y2 = Screen.height - y2;
				p2.y = y2;
				Ray mousRay2 = Camera.main.ScreenPointToRay (p2);
				Vector3 mousePos2 = mousRay2.GetPoint (0);
				linePositions.Add (mousePos2);	


			}

			myLine.Draw ();
		}



	}


	/// <summary>
	/// Turns a match count into a font size. Counts are clamped at 15, so 1 gives 17, 8 gives 20.5
	/// floored to 20, and 15 or more give 24; counts below 1 give less than 17.
	/// </summary>
	private int scale (int _matches)
	{
		float i = _matches;
		float outNum;
		float outMin = 17.0f;
		float outMax = 24.0f;
		float max = 15.0f;
		float min = 1.0f;

		if (i > max) {
			i = max;
		}
		outNum = outMin + (i - min) * ((outMax - outMin) / (max - min));
		return ((int)Mathf.Floor (outNum));        
	}

	void getConnections ()
	{
		NetworkMapLabel[] labels = gameObject.GetComponents<NetworkMapLabel> ();

		for (int i = 0; i < labels.Length; i++) {
			lab1 = labels [i];
			string key1 = lab1.name.ToLower () + "_right";

			// j starts after i, so each pair is tested once and a connection yields a single
			// tuple.
			for (int j = i + 1; j < labels.Length; j++) {
				lab2 = labels [j];
				string key2 = lab2.name.ToLower () + "_right";

				if (myLegend.RegionsConnected (key1, key2)) {
					Tuple<NetworkMapLabel, NetworkMapLabel> tuple = new Tuple<NetworkMapLabel, NetworkMapLabel> (lab1, lab2);
					connections.Add (tuple);
				}
			}       			

		}     
	}

	public class Tuple<T1, T2>
	{
		public T1 First { get; private set; }
		public T2 Second { get; private set; }

		internal Tuple (T1 first, T2 second)
		{
			First = first;
			Second = second;
		}
	}

	public static class Tuple
	{
		public static Tuple<T1, T2> New<T1, T2> (T1 first, T2 second)
		{
			return new Tuple<T1, T2> (first, second);
		}
	}
}
