/*
 * Plays back a per-node time series as node colors: each fixed step while playback is on and not
 * paused, every value picks a color from column 16 of the colorRange texture for one graph node,
 * then the line counter advances by step. Start must run first to fetch the texture, graph model,
 * legend and 3D camera. Near the line count set by setTimeStamp, playback stops, the file is
 * reread and the legend and camera return.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class Simulation : MonoBehaviour
{

	int generalCounter = 0;
	int dataLineCounter = 0;
	int nSteps;
	bool playTimeStamp = false;



	/// <summary>
	/// One value per node; entry i colors gm.Nodes[i + 1], so nodes are addressed from 1.
	/// </summary>
	public float[] timeStamp = new float[998];
	public string[] linesInFile;

	public Texture2D colorSample;

	GraphModel gm;
	int dmn_con = 0;

	int shortStep = 2, longStep = 20;
	int step;
	float elapsed;

	public class Tuple<T1, T2>
	{
		public T1 First { get; private set; }
		public T2 Second { get; private set; }

		internal Tuple(T1 first, T2 second)
		{
			First = first;
			Second = second;
		}
	}
	public static class Tuple
	{
		public static Tuple<T1, T2> New<T1, T2>(T1 first, T2 second)
		{
			return new Tuple<T1, T2>(first, second);
		}
	}




	void Start()
	{
		colorSample = (Texture2D)Resources.Load("colorRange", typeof(Texture2D));

		GraphMLView g = gameObject.GetComponent("GraphMLView") as GraphMLView;
		this.gm = g.gm;

		GameObject gui = GameObject.Find("GUI");
		myLegend = gui.GetComponent<Legend>();
		cameraAnatomical3D = GameObject.Find("Camera3D");
		
	}
	private Legend myLegend;
	private GameObject cameraAnatomical3D;
	private string simEnded;
	private bool endOfSim = false;

	public bool simulationRunning = false;
	public bool simulationPaused = false;


	void Update()
	{

	}

	public void FixedUpdate()
	{
		if (generalCounter == 1)
		{
			if (dataLineCounter <= nSteps - 1)
			{
				if (playTimeStamp == true && simulationPaused == false)
				{

					readingPoints(dataLineCounter);
					float r = 0;
					float g = 0;
					float b = 0;

					for (int i = 0; i < timeStamp.Length; i++)
					{
						if (lastSim != "sim998" && lastSim !="epiPert2_998")
						{
							// Values 0..100 pick texture rows 1..790; e.g. 50 gives 395.5,
							// truncated to row 395.
							int indice = (int)Map(timeStamp[i], 0, 100, 1, 790);
							r = Map(colorSample.GetPixel(16, indice).r, 0, 1, 0.01f, 1f);
							g = Map(colorSample.GetPixel(16, indice).g, 0, 1, 0.01f, 1f);
							b = Map(colorSample.GetPixel(16, indice).b, 0, 1, 0, 1);
							// Values below 0.25 are drawn black instead of the sampled color.
							if (timeStamp[i] < 0.25f)
							{
								gm.Nodes [i + 1].myColor = new Color(0f, 0f,0f, 1);
							}
							else {
								gm.Nodes [i + 1].myColor = new Color(r, g,b, 1);
							}

						}
						else
						{
							// For these two runs the value is a phase: its sine, -1..1, picks rows
							// 254..790, so phase 0 gives row 522.
							float myPhase = timeStamp [i];
							gm.Nodes [i + 1].iPhase = myPhase;
							int indice = (int)Map(Mathf.Sin(myPhase), -1, 1, 254, 790);
							r = Map(colorSample.GetPixel (16, indice).r, 0, 1, 0, 1);
							g = Map(colorSample.GetPixel (16, indice).g, 0, 1, 0, 1);
							b = Map(colorSample.GetPixel (16, indice).b, 0, 1, 0, 1);
							gm.Nodes [i + 1].myColor = new Color (r, g, b, 1);												
						}

					}
					if (dataLineCounter >= (nSteps - step))
					{
						Debug.Log("the file has ended");

						simEnded = "- Simulation ended";
						endOfSim = true;
						elapsed = nSteps;
						playTimeStamp = false;

						setTimeStamp(lastSim);
						simulationRunning = false;
						simulationPaused = false;
						enableGUI();

						// GameObject.Find returns null when no active Camera3D exists.
						if (cameraAnatomical3D != null)
						{
							cameraAnatomical3D.SetActive(true);
						}

					}
					else
					{
						simEnded = "";
						endOfSim = false;
					}

					dataLineCounter = dataLineCounter + step;
				}
			}
		}
	}

	string lastSim;
	public void readingPoints(int valueIn)
	{
	}

	/// <summary>
	/// Linear rescale without clamping; e.g. Map(0.5, 0, 1, 0.01, 1) = 0.505.
	/// </summary>
	public float Map(float value, float from1, float to1, float from2, float to2)
	{
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}

	/// <summary>
	/// The path is relative to the working directory; each line is one step, so nSteps becomes the
	/// line count.
	/// </summary>
	public void setTimeStamp(string inFile){
		//reads the whole time stamp file
		string inFilePath = "./Data/timeStamp/" + inFile+".csv";
		linesInFile = System.IO.File.ReadAllLines (inFilePath);

		nSteps = linesInFile.Length;
	}


	void disableGUI()
	{
		myLegend.enabled = false;
	}

	void enableGUI()
	{
		myLegend.enabled = true;
	}

}
