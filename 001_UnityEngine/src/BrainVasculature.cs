/*
 * Loads a vessel network from two CSV files, draws it as one red 3D Vectrosity line, and hides or
 * shows it by scale. LoadFromFile runs once from Start. It parses the node coordinates, turns each
 * connection row into a pair of points, and builds the line. It then hands the line's game object
 * to MenuVisibility and places it with fixed position and rotation corrections. Show reads that
 * object back through MenuVisibility, so LoadFromFile must have run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Vectrosity;
using System.IO;

public class BrainVasculature : MonoBehaviour {
	
	private string pathToLocalFile = "./Data/Vasculature/Default/";
	private string connectionsFileName = "Connections.csv";
	private string coordinatesFileName = "Coordinates.csv";
	
	private List<Vector3> nodeArray = new List<Vector3>();
	private List<Vector3> lineArray = new List<Vector3>();

	private Vector3 correctionPos = new Vector3(81.4f, -132.5f, 76.8f);
	private Quaternion correctionRotation = Quaternion.Euler(new Vector3(-90, -90, -90));
	private Vector3 correctionScale = new Vector3(0.9352036f, 0.9702662f, 1.065246f);

	public List<VectorLine> connections = new List<VectorLine>();
	
	void Start () {
		LoadFromFile();
	}

	public void LoadFromFile()
	{
		string[] lines = File.ReadAllLines(pathToLocalFile + coordinatesFileName);
		for (int i = 0; i < lines.Length; ++i)
		{
			string[] nums = lines[i].Split(',');
			try
			{
				// Each row needs at least three comma-separated numbers. A row that fails to parse
				// is logged and skipped, so node positions count only the rows that parsed.
				Vector3 pos = new Vector3(float.Parse(nums[0]), float.Parse(nums[1]), float.Parse(nums[2]));
				nodeArray.Add(pos);
			}
			catch(Exception)
			{
				Debug.Log("Exception parsing " + coordinatesFileName + " at line " + i);

			}
		}
		
		lines = File.ReadAllLines(pathToLocalFile + connectionsFileName);
		for(int i = 0; i < lines.Length; ++i)
		{
			string[] nums = lines[i].Split(',');
			try{
				int first = int.Parse(nums[0]);
				int second = int.Parse(nums[1]);

				// Connection indices are one-based: a row "3,7" appends the nodes at list
				// positions 2 and 6. An index of 0 or one past the end throws, and that row is
				// logged and skipped.
				lineArray.Add(nodeArray[first-1]);
				lineArray.Add(nodeArray[second-1]);
			}
			catch(Exception)
			{
				Debug.Log("Exception parsing " + connectionsFileName + " at line " + i);
			}
		}
		// The shader is looked up by name, and red is set as the front, back and emission colour.
		Material mat = new Material(Shader.Find("BlackLine"));
		float lineWidth = 3.0f;
		Color predefinedC = Color.red;

		mat.SetColor("_Color", predefinedC);
		mat.SetColor("_BackColor", predefinedC);
		mat.SetColor("_EmissionColor", predefinedC);
		mat.SetFloat("_Mode", 0.0f);
		mat.SetFloat("_ZWrite", 1.0f);
		mat.SetFloat ("_Shininess", .05f);



		connections.Add(new VectorLine("vasculature", lineArray, mat, lineWidth, LineType.Continuous, Joins.None));

		connections[connections.Count-1].Draw3D();

		MenuVisibility visibility = FindObjectOfType<MenuVisibility>();
		// This lookup finds the object only because it carries the name given to the VectorLine
		// above.
		visibility.vasculature = GameObject.Find("vasculature");

		RectTransform r = visibility.vasculature.GetComponent<RectTransform>();
		// Zero scale keeps the vessels hidden until Show(true) applies correctionScale.
		r.transform.localScale = Vector3.zero;
		r.transform.position = correctionPos;
		r.transform.rotation = correctionRotation;
	}
	
	void Update () {
		
	}

	public void Show(bool show)
	{
		MenuVisibility visibility = FindObjectOfType<MenuVisibility>();
		RectTransform r = visibility.vasculature.GetComponent<RectTransform>();

		if(show)
			r.transform.localScale = correctionScale;
		else
			r.transform.localScale = Vector3.zero;
	}

	public void Destroy()
	{
	}
}
