/*
 * Builds a 3D electrode montage from CSV files and animates it over time. electrodesPosition
 * creates a labelled sphere for each coordinate row, then adds interpolated spheres and connecting
 * capsules; readEEGData hands each named sphere its time series; readEventsData places event
 * labels along the time slider; readMatrixData turns an electrode-by-electrode matrix into
 * Correlation pairs drawn as coloured Vectrosity lines. startNew runs these steps in a fixed
 * order, and cleanAll tears everything down, so loadData and OpenFile clear before loading. During
 * playback a coroutine steps a time index, and readPoints recolours every sphere from the
 * colorSample texture for that step.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Vectrosity;

public class Electrodes : MonoBehaviour {
	[HideInInspector]
	public static string[] electrodeOrder = new string[165];
	[SerializeField]
	public GameObject labelPrefabIn;
	[SerializeField]
	public GameObject labelPrefabOut;
	/// <summary>
	/// Current playback step. It is held as a float but always set to whole values.
	/// </summary>
	private float timeIndex;
	/// <summary>
	/// Column count of the last EEG row read. PlayData uses it as the wrap-around length.
	/// </summary>
	private int eegDataLength;
	public GameObject slider;
	public GameObject labelTimeCounter;
	Text labelTimeCounterText;
	public GameObject labelMaxTime;
	/// <summary>
	/// Seconds waited between playback steps. SetTimeSpam replaces it with 0.05 when the input is
	/// invalid or not positive.
	/// </summary>
	public float timeSpam = 0.0005f;
	public Vector2 pointer = Vector2.zero;
	/// <summary>
	/// Created once in startNew and reused by Play and Stop, so startNew must run before either of
	/// them.
	/// </summary>
	IEnumerator playCoroutine;
	/// <summary>
	/// Keeps the PlayData loop running. Stop clears it.
	/// </summary>
	public static bool play = false;

	/// <summary>
	/// Bit 29 matches the layer given to every electrode sphere.
	/// </summary>
	int rayLayerMask;
	public bool showMatrix = true;

	public RaycastHit hit;
	public Texture activity;
	public GameObject TextGo;

	/// <summary>
	/// Maps an electrode name to its sphere. Dictionary.Add throws on a repeated name, so cleanAll
	/// must clear this before the next load.
	/// </summary>
	private Dictionary<string, GameObject> electrodes = new Dictionary<string, GameObject>();

	public VectorLine myLine;
	/// <summary>
	/// Colour-bar texture loaded in Start. readPoints samples pixel column 12 and
	/// Correlation.paintFloat samples column 16.
	/// </summary>
	public static Texture2D colorSample;
	/// <summary>
	/// Event label keyed by sample position. A repeated position in the events file throws on Add.
	/// </summary>
	private Dictionary<int, string> eventsData = new Dictionary<int, string>();	
	private string pathToLocalFile = @"./Data/recordings/epilepsy/electrodes_coordinates/";

	[Serializable]
	public class Correlation{
		public int from_electrode;
		public int to_electrode;
		public VectorLine myLine;
		public List<float> time_weigth = new List<float>();
		public List<Vector3> connections = new List<Vector3>();
		Color lineColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
		Material line_material = new Material(Shader.Find("BlackLine"));

		public Correlation(){}
		/// <summary>
		/// Stores both indices plus one so they address electrodeOrder as described there. The
		/// given weight becomes step 0, which is the only weight findCoordinates reads.
		/// </summary>
		public Correlation(int iFrom, int iTo, float iWeigth) {
			from_electrode = iFrom+1;
			to_electrode = iTo+1;
			this.time_weigth.Add(iWeigth);
		}
		public void addTime(float inTime){
			this.time_weigth.Add(inTime);
		}
		/// <summary>
		/// Steps past the recorded weights read as 0 rather than throwing.
		/// </summary>
		public float getTime(int timeStep){
			if(timeStep < this.time_weigth.Count){
				return this.time_weigth[timeStep];
			}
			return 0f;
		}
		/// <summary>
		/// Draws only pairs whose step-0 weight exceeds 0.1. Endpoints are found by name with
		/// GameObject.Find, which sees only active objects, so it depends on electrodesPosition
		/// having run and on cleanAll deactivating old spheres. Each call appends two points to
		/// connections, so cleanLines must come before a redraw. Line width grows with weight: a
		/// weight of 0.5 gives (0.5+1)*2.5 = 3.75.
		/// </summary>
		public void findCoordinates(){
			if(this.time_weigth[0] > 0.1f){
				GameObject from = GameObject.Find(Electrodes.electrodeOrder[from_electrode]);
				GameObject to = GameObject.Find(Electrodes.electrodeOrder[to_electrode]);
				if( from != null && to != null){
				    this.connections.Add(from.transform.position);
				    this.connections.Add(to.transform.position);
				    lineColor = paintFloat(this.time_weigth[0]);
				    
				     line_material.SetColor("_Color", lineColor);
				     line_material.SetColor("_BackColor", lineColor);
				     line_material.SetColor("_EmissionColor", lineColor);
				     line_material.SetFloat("_Mode", 0.0f);
				     line_material.SetFloat("_ZWrite", 1.0f);
				     line_material.SetFloat("_Shininess", 0.05f);
				    this.myLine = new VectorLine("line", this.connections, this.line_material, (this.time_weigth[0]+1f)*2.5f, LineType.Discrete);
				    
				    this.myLine.Draw3D();
				}
			}
		}
		public void draw(){
			this.myLine.Draw3D();
		}
		public void cleanLines(){
			this.connections.Clear();
			VectorLine.Destroy(ref myLine);
		}

		/// <summary>
		/// Maps a weight in -1..1 onto texture rows 0..511 of column 16. For example, 0.5 gives
		/// 511*1.5/2 = 383.25, truncated to row 383. Alpha is always 1.
		/// </summary>
		public Color paintFloat(float inFloat){
			int yPos = (int)scale(inFloat, -1, 1, 0, 511);
			float r = colorSample.GetPixel(16, yPos).r;
			float g = colorSample.GetPixel(16, yPos).g;
			float b = colorSample.GetPixel(16, yPos).b;
			return new Color(r, g, b, 1f);
		}

		float Map(float value, float from1, float to1, float from2, float to2) {
			return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
		}

		/// <summary>
		/// Same linear remap as Map, computed in double.
		/// </summary>
		public static double scale(double valueIn, double baseMin, double baseMax, double limitMin, double limitMax) {
        	return ((limitMax - limitMin) * (valueIn - baseMin) / (baseMax - baseMin)) + limitMin;
    	}

	}

	/// <summary>
	/// Every pair built by the matrix readers. findCoordinates, cleanLines and readMatrix all walk
	/// this list.
	/// </summary>
	private List<Correlation> eCorreleations = new List<Correlation>();

	// Use this for initialization
	public void Start () {
		// Must run before any colouring, because readPoints and paintFloat read colorSample.
		colorSample = (Texture2D)Resources.Load("colorbar_new", typeof(Texture2D));
	}

	private void Update () {
	}

	public void readElectrodeOrder(){
		//NOTE: 164
		string[] eOrder = System.IO.File.ReadAllLines (pathToLocalFile+"electrodeOrder.csv");
		for(int i=0; i < eOrder.Length; i++){
			electrodeOrder[i] = eOrder[i].Split(',')[0];
		}
	}

	//NOTE: Read EEG data , set value to electrodes
	public void readEEGData(string filename){
		// Row i of the EEG file is paired with line i of electrodos_names.csv, and row 0 of both
		// is skipped. The EEG file therefore needs at least as many lines as the names file. Names
		// with no sphere are skipped.
		string[] eegData = System.IO.File.ReadAllLines (filename);
		string[] electrodesName = System.IO.File.ReadAllLines (pathToLocalFile+"electrodos_names.csv");
		int fileSize = 0;
		float tempX = 0;
		float tempY = 0;
		//NOTE: I ignore first line because there is no data.
		for(int i=1; i < electrodesName.Length; i++){
			string[] lineData = eegData [i].Split (',');
			fileSize = lineData.Length;
			if(electrodes.ContainsKey(electrodesName[i])){
				//NOTE: Send list of values to electrode for lave this to display in each time step.
				electrodes [electrodesName [i]].GetComponent<Electrode> ().SetEegData (lineData);
			}
		}
		// Playback length, slider range and the max-time label all come from the last row's column
		// count. For example, rows of 90000 values give a slider maximum of 90000.
		eegDataLength = fileSize;
		this.slider.GetComponent<Slider>().maxValue = fileSize;
		labelMaxTime.GetComponent<Text> ().text = " / "+ eegDataLength;
	}

	public void readMatrixDataTime(){
		// Holds up to 125 rows of 100 side-by-side 125x125 blocks, one block per time step. Only
		// the first 10 blocks are read below.
		float [,] eM = new float[125,12500];
		string[] netData_raw = System.IO.File.ReadAllLines (pathToLocalFile+"time_matrix_1k.csv");
		for(int r=0; r < netData_raw.Length; r++){
			string[] lineData = netData_raw [r].Split(',');
			for(int c=0; c < lineData.Length; c++){
				float _value = float.Parse(lineData[c]);
				eM[r, c] = _value;
			}
		}

		// 10 steps x 125 rows x 124 off-diagonal columns = 155000 pairs. The counter fills them in
		// one continuous run, so step 0 uses entries 0..15499, step 1 uses 15500..30999, and so
		// on.
		for(int i = 0; i < 155000; i++){
			eCorreleations.Add(new Correlation());
		}
		int j = 0;
		int blockIndex = 0;
		int contador = 0;
		for(int t = 0; t < 10; t++) { //NOTE: Number time steps
			for(int row = 0; row < 125; row++) { //NOTE: Number electrodes
				for(int col = t*125; col < 125+t*125; col++) {
					// Column within the current block is the target electrode. Unlike the
					// Correlation constructor, these indices stay zero-based.
					j = col%125;
					if(j != row){
						eCorreleations[contador].from_electrode = row;
						eCorreleations[contador].to_electrode = j;
						eCorreleations[contador].time_weigth.Add(eM[row, col]);
						contador++;
					}
				}
			}
		}	
	}
	
	public void readMatrixData(string filename){
		List<float> flat_matrix = new List<float>();
		// Values are flattened row-major, and each line is assumed to hold as many values as there
		// are lines. float.Parse follows the current culture's decimal separator.
		string[] netData_raw = System.IO.File.ReadAllLines (filename);
		for(int r=0; r < netData_raw.Length; r++){
			string[] lineData = netData_raw [r].Split(',');
			foreach (string s in lineData){
				float _value = float.Parse (s);
				flat_matrix.Add (_value);
			}
		}

		// Pair i < j takes element [i, j] of the square matrix. For example, 125 lines give 7750 pairs.
		int index = 0;
		// With n = 3 lines, pair (0,2) reads flat[2] and pair (1,2) reads flat[1*3+2] = flat[5].
		for (int i = 0; i < netData_raw.Length; i++){
			for (int j = i+1; j < netData_raw.Length; j++){
				if(i != j){
					eCorreleations.Add(new Correlation(i, j, flat_matrix[i * netData_raw.Length + j]));
				}
				index++;
			}
		}
	}

	/// <summary>
	/// Same parsing and upper-triangle pairing as readMatrixData.
	/// </summary>
	public void readMatrixDataOnFile(string path) {
		List<float> flat_matrix = new List<float>();
		string[] netData_raw = System.IO.File.ReadAllLines (path);
		for(int r=0; r < netData_raw.Length; r++){
			string[] lineData = netData_raw [r].Split(',');
			foreach (string s in lineData){
				float _value = float.Parse (s);
				flat_matrix.Add (_value);
			}
		}
		int index = 0;
		for (int i = 0; i < netData_raw.Length; i++){
			for (int j = i+1; j < netData_raw.Length; j++){
				if(i != j){
					eCorreleations.Add(new Correlation(i, j, flat_matrix[i * netData_raw.Length + j]));
				}
				index++;
			}
		}
	}

	public void electrodesPosition(string path){
		// A null path falls back to the default coordinates file, which is how loadData calls it.
		if (path == null){
			path = pathToLocalFile+"electrodes_coordinates.csv";
		}
			int counter = 0;
			string[] velectrodes = System.IO.File.ReadAllLines(path);	
			List<Vector3> basedPosition = new List<Vector3>();
			List<Vector3> nose = new List<Vector3>();
			List<Vector3> endPoints = new List<Vector3>();
			List<string> basedNames = new List<string>();
			List<int> stepsBased = new List<int>();
			string save = string.Empty;
			for(int i = 1; i < velectrodes.Length; i++) {
				string[] _electrodePosition = velectrodes[i].Split(',');
				// Columns 1..3 give the position, with x negated to mirror it; column 11 gives the
				// name. Row 0 is a header.
				Vector3 position = new Vector3(float.Parse(_electrodePosition[1])*-1, float.Parse(_electrodePosition[2]), float.Parse(_electrodePosition[3]));
				string electrodeName = _electrodePosition[11];

				// Data rows are split by order: the first 15 are base points, the next 15 fill
				// nose, and every later row is an end point.
				if(counter <= 14){
					basedPosition.Add(position);
					basedNames.Add(electrodeName);
				}else if(counter > 14 && counter <= 29){
					nose.Add(position);
				}else if(counter > 29){
					string[] nameSplit = electrodeName.Split('_');
					// The step count is the text before the first '_' with its first character
					// dropped. For example, a name of one letter then 12 then '_' gives 12.
					int stepNumber = int.Parse(nameSplit[0].Substring(1));
					stepsBased.Add(stepNumber);
					endPoints.Add(position);
				}

		        // Every row, whatever its group, also gets a sphere on layer 29 with a TextMesh
		        // label child, and is registered under its name.
		        GameObject dot = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		        dot.name = electrodeName;
		        dot.layer = 29;
		        Color _color = new Color(255f, 0f, 0f);
		        dot.transform.parent = this.gameObject.transform;
		        dot.transform.localPosition = position;
				dot.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		        dot.AddComponent<Electrode>();

				
		        Material material = new Material(Shader.Find("Custom/Outline"));
		        material.SetColor("_Color", _color);
		        dot.GetComponent<Renderer>().material = material;
		        TextGo = new GameObject(dot.name+"_text");
				TextMesh t = TextGo.AddComponent<TextMesh>();
				t.GetComponent<TextMesh>().text = dot.name;
				t.transform.parent = dot.transform;
				// The label takes the main camera's rotation once, at creation, so a main camera
				// must exist.
				t.transform.rotation = Camera.main.transform.rotation;
				t.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				t.GetComponent<MeshRenderer>().receiveShadows = false;
				t.GetComponent<Renderer>().material.renderQueue = 3000; //Draw above effects (transparency)
				t.transform.localPosition = new Vector3(0.0f,0.0f,0.0f); 
				t.fontSize = 11;//NOTE:pointSize
				t.richText = true;
				t.anchor = TextAnchor.MiddleLeft;
				t.fontStyle = FontStyle.Normal;
		        electrodes.Add(electrodeName, dot);
		        counter ++;
			}

			List<Vector3> finalNose = new List<Vector3>();
			finalNose.Add(nose[1]);
			finalNose.Add(nose[2]);
			finalNose.Add(nose[3]);
			finalNose.Add(nose[4]);
			finalNose.Add(nose[5]);
			finalNose.Add(nose[6]);
			finalNose.Add(nose[7]);
			finalNose.Add(nose[8]);
			finalNose.Add(nose[9]);
			finalNose.Add(nose[10]);
			finalNose.Add(nose[11]);
			finalNose.Add(nose[12]);
			finalNose.Add(nose[13]);
			finalNose.Add(nose[14]);
			finalNose.Add(nose[0]);
			int finalP = 0;
			// Base point i names the spheres, but their geometry comes from index (i+1) wrapped,
			// so the last base point uses index 0. This needs at least 15 nose entries and end
			// points.
			for(int i = 0; i < basedPosition.Count; i++){
				finalP = (i+1)%basedPosition.Count;
				// The fraction along the segment is j*1.09/steps. For steps = 10, j runs 1..8 and
				// the fractions run 0.109..0.872. Names get suffixes 2 through steps-1.
				for(int j = 1; j <= stepsBased[finalP]-2; j++){
					GameObject dot = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			        dot.name = basedNames[i]+(j+1);
			        dot.layer = 29;
			        Color _color = new Color(255f, 0f, 0f);
			        dot.transform.parent = this.gameObject.transform;
			        Vector3 distance = nose[finalP] - endPoints[finalP];
			        float d = Vector3.Distance(nose[finalP], endPoints[finalP]);
			        float spam = (d/stepsBased[finalP])*1.09f;

			        Vector3 myPosition = Vector3.Lerp(nose[finalP], endPoints[finalP], j*(spam/d));
			        dot.transform.localPosition = myPosition;
					dot.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			        dot.AddComponent<Electrode>();

			        Material material = new Material(Shader.Find("Custom/Outline"));
			        material.SetColor("_Color", _color);
			        dot.GetComponent<Renderer>().material = material;
			        save = save+basedNames[i]+(j+1)+"\n";
			        TextGo = new GameObject(basedNames[i]+(j+1)+"_text");
					TextMesh t = TextGo.AddComponent<TextMesh>();
					t.GetComponent<TextMesh>().text = basedNames[i]+(j+1);
					t.transform.parent = dot.transform;
					t.transform.rotation = Camera.main.transform.rotation;
					t.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					t.GetComponent<MeshRenderer>().receiveShadows = false;
					t.GetComponent<Renderer>().material.renderQueue = 3000; //Draw above effects (transparency)
					t.transform.localPosition = new Vector3(0.0f,0.0f,0.0f); 
					t.fontSize = 11;//NOTE:pointSize
					t.richText = true;
					t.anchor = TextAnchor.MiddleLeft;
					t.fontStyle = FontStyle.Normal;
			        electrodes.Add(basedNames[i]+(j+1), dot);
				}
			}

			//NOTE: Create cylinders from based to paint corticality
			int nextIndex = 0;
			// Each base point is joined by a capsule to the nose point of the next index, with the
			// last one wrapping to the first.
			for(int i = 0; i < basedPosition.Count; i++){
				nextIndex = (i+1)%basedPosition.Count;
				create_cylinder(basedPosition[i], nose[nextIndex]);
			}
	}

	/// <summary>
	/// Recolours every sphere for one time step. GetEegDataAt's text is parsed as a float and
	/// clamped to -100..100, then mapped to rows 1..684 of column 12. Each colour channel is then
	/// lifted from 0..1 to 0.05..1, so no channel goes fully dark.
	/// </summary>
	public void readPoints(int inPoint){
		foreach(KeyValuePair<string, GameObject> pElectrode in electrodes){
			//NOTE: Value hold state between -100 and 100
			float myValue = float.Parse(pElectrode.Value.GetComponent<Electrode>().GetEegDataAt (inPoint));
			//NOTE: Change scale between -100 and 100 converting into position in texture. The texture has 685 pixels,
			//but he is rotate and has 684 position because I take the number 0 of list as number 1 in texture, so i always have
			//one pixels fewer.
			int yPos = (int)Map(Mathf.Clamp(myValue, -100f, 100f), -100, 100, 1, 684);
				float red = colorSample.GetPixel(12,yPos).r;
				float red_ = Map(red, 0f, 1f, 0.05f, 1f);
				float green_ = Map(colorSample.GetPixel(12,yPos).g, 0f, 1f, 0.05f, 1f);
				float blue_ = Map(colorSample.GetPixel(12,yPos).b, 0f, 1f, 0.05f, 1f);
				Color myColor = new Color(red_, green_, blue_);
				pElectrode.Value.GetComponent<Renderer>().material.SetColor("_EmissionColor", myColor);
				pElectrode.Value.GetComponent<Renderer>().material.SetColor("_Color", myColor);
		}
	}

	/// <summary>
	/// Linear remap from one range to another. For example, Map(0, -100, 100, 1, 684) = 0.5*683 + 1
	/// = 342.5, which readPoints truncates to row 342.
	/// </summary>
	public float Map(float value, float from1, float to1, float from2, float to2) {
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}

	/// <summary>
	/// Truncates the slider's float to a whole step before recolouring.
	/// </summary>
	public void SetTimePoint(float index){
		timeIndex = (int)index;
		readPoints((int)index);
	}

	/// <summary>
	/// The flag must be set before starting, or PlayData would exit at once.
	/// </summary>
	public void Play (){
		play = true;
		StartCoroutine (playCoroutine);
	}

	public void Stop(){
		play = false;
		StopCoroutine (playCoroutine);
	}

	/// <summary>
	/// Each pass shows the current step, then advances it with wrap-around: with a length of 90000,
	/// step 89999 goes to 0. WaitForSeconds cannot resume within the same frame, so very small
	/// waits still give at most one step per frame.
	/// </summary>
	IEnumerator PlayData(){
		while(play){
			SetTimePoint (timeIndex);
			timeIndex = (timeIndex+1) % eegDataLength;
			this.slider.GetComponent<Slider> ().value = timeIndex;
			labelTimeCounterText.text = ""+timeIndex;
			yield return new WaitForSeconds(timeSpam);
		}
		yield return null;
	}

	/// <summary>
	/// Unparseable or non-positive text falls back to 0.05 seconds.
	/// </summary>
	public void SetTimeSpam(string freq){
		try{
			float _t = float.Parse (freq);
			if(_t > 0){
				timeSpam = float.Parse (freq);
			}else{
				timeSpam = 0.05f;
			}
		}catch(Exception){
			timeSpam = 0.05f;
		}
	}
		
	/// <summary>
	/// Unity's default capsule is 2 units tall, so a y scale of half the distance spans p1 to p2.
	/// FromToRotation turns its up axis onto the segment, and it is centred at the midpoint. It is
	/// parented to the object named "Electrodes", which must exist.
	/// </summary>
	public void create_cylinder(Vector3 p1, Vector3 p2){

        Vector3 _offset = (p1 + p2)  * .5f;
        GameObject parent = GameObject.Find("Electrodes");
 
        GameObject newOne = GameObject.CreatePrimitive(PrimitiveType.Capsule);
        Material material = new Material(Shader.Find("Standard"));
        Color _BaseColor = new Color(1.0f, 1.0f, 1.0f);
        Color _LightColor = new Color(1.0f, .5f, 0.0f);
        material.SetColor("_Color", _BaseColor);
        material.SetColor("_EmissionColor", _LightColor);
        newOne.GetComponent<Renderer>().material = material;

	    // The collider is removed, so the tube takes no raycast hits.
	    CapsuleCollider m_capsuleCollider =  newOne.GetComponent("CapsuleCollider") as CapsuleCollider;
	    UnityEngine.Object.Destroy(m_capsuleCollider);


        newOne.name  = "ElectrodeTube";
        newOne.transform.parent = parent.transform;
        newOne.transform.localScale = new Vector3(newOne.transform.localScale.x,
                                                      Vector3.Distance(p1, p2) * .5f,
                                                       newOne.transform.localScale.z);
        newOne.transform.localPosition = _offset;
        newOne.transform.localRotation = Quaternion.FromToRotation(Vector3.up, p2 - p1);
    }

    /// <summary>
    /// Row 0 is a header. Column 0 is the sample position and column 1 the label. "I" uses the In
    /// prefab at height 50; any other label uses the Out prefab at height 85.
    /// </summary>
    public void readEventsData(string fileName) {
		string[] ev = System.IO.File.ReadAllLines (fileName);
    	int pos = 0;
    	string val = string.Empty;
    	for(int i=1; i < ev.Length; i++){
	    	string[] fileData = ev [i].Split (',');
	    	pos = int.Parse(fileData[0]);
	    	val = (fileData[1]);
	    	eventsData.Add(pos, val);
			UnityEngine.Object myPrefab;
	    	float height = 50.0f;
	    	if(val == "I"){
	    		myPrefab = labelPrefabIn;
	    	} else{
	    		myPrefab = labelPrefabOut;
	    		height = 85.0f;
	    	}

	    	GameObject l = Instantiate(myPrefab, slider.transform.position, slider.transform.localRotation) as GameObject;
	    	l.transform.parent = slider.transform;
	    	l.GetComponent<Text>().text = val;
	    	RectTransform rt = (RectTransform) l.transform;
	    	rt.anchoredPosition = new Vector2(GetSliderPosition(pos), height);
	    	rt.localScale = new Vector3(1.111677f, 1.111677f, 1.111677f);
    	}
    }

    /// <summary>
    /// Maps samples 0..90000 to slider x -739..745 on a fixed span that does not depend on
    /// eegDataLength. For example, 45000 gives 0.5*1484 - 739 = 3.
    /// </summary>
    private float GetSliderPosition(int time){
    	float _time = 0;
    	_time = ((time/90000f)*1484)-739;
    	return _time;
    }
    
	/// <summary>
	/// Order matters. The spheres must exist before readEEGData hands out data, and electrodeOrder
	/// and the pairs must be loaded before findCoordinates looks endpoints up by name.
	/// </summary>
	public void startNew(string eegData, string eventData, string matrixData, string electrodePosition){
        electrodesPosition(electrodePosition);
		readEEGData (eegData);
        readEventsData(eventData);
        readElectrodeOrder();
        readMatrixData(matrixData);
        playCoroutine = PlayData ();
        labelTimeCounterText = labelTimeCounter.GetComponent<Text>();
		labelTimeCounterText.text = "0";
		rayLayerMask = (1 << 29);
		for(int i = 0; i < eCorreleations.Count; i++){
			eCorreleations[i].findCoordinates();
		}
	}
	/// <summary>
	/// Destroy takes effect at the end of the frame, so the old electrodes are deactivated to keep
	/// them out of Find until then.
	/// </summary>
	public void cleanAll(){
		for(int i = 0; i < eCorreleations.Count; i++){
			eCorreleations[i].cleanLines();
		}
		eCorreleations.Clear();

        // Each sphere and its label are found by name before the sphere is deactivated, because
        // GameObject.Find does not return inactive objects.
        foreach(KeyValuePair<string, GameObject> pElectrode in electrodes){
        	var TextGo = GameObject.Find(pElectrode.Key+"_text");
        	var myDot = GameObject.Find(pElectrode.Key);
        	pElectrode.Value.SetActive(false);
        	Destroy(pElectrode.Value.GetComponent<Renderer>().sharedMaterial);
        	Destroy(TextGo, 0);
        	Destroy(myDot, 0);
        }

        // Event labels are recognised by their prefab clone names under the "Time Slider" object.
        GameObject timeSlider = GameObject.Find("Time Slider");

        foreach (Transform child in timeSlider.transform)
        {
            if(child.name == "Label_Event_In(Clone)" || child.name == "Label_Event_Out(Clone)"){
            	Destroy(child.gameObject, 0);
            }
        }

        GameObject myElectrodes = GameObject.Find("Electrodes");

        foreach(Transform child in myElectrodes.transform){
        	if(child.name == "ElectrodeTube"){
        		Destroy(child.GetComponent<Renderer>().sharedMaterial);
        		Destroy(child.gameObject, 0);
        	}
        }

        // Clearing both maps lets the next load reuse the same electrode names and event positions
        // without Add throwing.
        electrodes.Clear();
        eventsData.Clear();
	}

	/// <summary>
	/// Lines are always removed first. They are redrawn only when shown, and findCoordinates
	/// rereads the sphere positions.
	/// </summary>
	public void readMatrix(bool index){
		this.showMatrix = index;
		for(int i = 0; i < eCorreleations.Count; i++){
			eCorreleations[i].cleanLines();
		}
		if(index){
			for(int i = 0; i < eCorreleations.Count; i++){
				eCorreleations[i].findCoordinates();
			}
		}
	}

	public void loadData(int index){
		cleanAll();
		// Cases 0..2 load preset file sets from the default folder with the default coordinates;
		// case 3 and any other value leave the scene cleared.
		switch (index) {
			case 0:
				this.startNew(pathToLocalFile+"agency.csv", pathToLocalFile+"events_agency.csv", pathToLocalFile+"FC_all_RS.csv", null);
				break;
			case 1:
				this.startNew(pathToLocalFile+"no_agency.csv", pathToLocalFile+"events_no_agency.csv", pathToLocalFile+"FC_diff.csv", null);
				break;
			case 2:
				this.startNew(pathToLocalFile+"RS_timeseries_new.csv", pathToLocalFile+"events_rs.csv", pathToLocalFile+"FC_all_RS.csv", null);
				break;
			case 3:
				cleanAll();
				break;
		}
	}
	public void OpenFile(string path){
		cleanAll();
		// All four roles, "act" EEG, "conn" matrix, "ep" positions and "events", must be present.
		// Otherwise the scene stays cleared and nothing loads.
		string[] folderContent = System.IO.Directory.GetFiles(path);
		string getEGG = string.Empty;
		string getEvents = string.Empty;
		string getFC = string.Empty;
		string getElectrodeP = string.Empty;
		foreach(string myFile in folderContent){
			// The text before the first '_' in the file name selects its role. A later file with the
			// same prefix replaces an earlier one.
			var _fname = myFile.Split('/', '\\');
			var _partInName = _fname[_fname.Length-1].Split('_');
				Debug.Log(myFile+" "+_partInName[0]);
			if(_partInName[0] == "act"){
				getEGG = myFile;
			}else if(_partInName[0] == "conn"){
				getFC = myFile;
			}else if(_partInName[0] == "ep"){
				getElectrodeP = myFile;
			}else if(_partInName[0] == "events"){
				getEvents = myFile;
			}
		}
		if(!string.IsNullOrEmpty(getEGG) && !string.IsNullOrEmpty(getEvents) && !string.IsNullOrEmpty(getFC) && !string.IsNullOrEmpty(getElectrodeP)){
			readElectrodeOrder();
			startNew(getEGG, getEvents, getFC, getElectrodeP);	
		}
	}
}
