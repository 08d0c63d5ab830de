using System;
using System.Collections.Generic;
using UnityEngine;


// Eye gazing can control the degree of transparency of the geometrical areas. When the subject focuses on an specific area, this area becomes more transparent and, with that it lets the subjects perceive the nature of their fixations.

public class MapGazing : MonoBehaviour {

	
	// Define the maximum resolution map will use to map a parcel
	static int maxFixations=1;
	/// <summary>
	/// Static so the static Map method and all instances share one heat map.
	/// </summary>
	static Texture2D sHeatMap;
	public Texture2D HeatMap;
	
	GraphModel gm;
	public GameObject brain;
	public static int cont = 1;
	public static Transform tranf;
	public static string[] areaNames;
	public static int temp;
	public static int fixations;
	public static int i;
	public static string key;
	public static string regionindex;
	public static Dictionary<string, int> areasFixs;
	public static GameObject thisArea;
	public static GUISkin saSkin;

	static float width;
	int contador;

	GUIStyle myStyle = new GUIStyle();

	// Use this for initialization
	void Start () {
		
		brain = GameObject.Find("BrainLR");
		tranf = brain.transform;

		sHeatMap = HeatMap;
		
		// Array that stores the names of the exact parcels
		areaNames = new string[]{ "cereb_L", "cereb_R", "corpus_L", "corpus_R", "frontal_left",  "frontal_right", "occipital_left", "occipital_right", "parietal_left", "parietal_right", "pitua_L",  "pitua_R", "stem_L", "stem_R", "temporal_left", "temporal_right" };
		areasFixs= new Dictionary<string, int>();
		foreach(string a in areaNames){ 
			// Every area starts at one fixation so the first colour lookup never divides by zero.
			areasFixs.Add(a, 1);
		}

		width = sHeatMap.width;
		
	}
	
	
	// Update is called once per frame
	void Update () {

		foreach(string a in areaNames){
			fixations=areasFixs[a];
			
			if (fixations>maxFixations){
				maxFixations=fixations;
			}

			// Above 511, counts are scaled to the texture width against the current maximum; below
			// that, the raw count is used as the pixel index.
			if (maxFixations > 511){
				temp = (int) Mathf.Floor( ( width * fixations / maxFixations ) + 1 );
			}
			
			if (maxFixations < 512){
				temp = fixations;
			}

			if (temp >= 0){
				i = temp;
				
				// Index is clamped into 10..width-1, so low counts still pick a visible colour and
				// high counts stay inside the texture.
				if( i < 10 ) {i=10;}
				
				if(i > width - 1) { i =(int) width - 1;} //clamp it so it does not exceed the heatmap limits
			}
			
			// The counter is shared across areas within a frame, so only one area is recoloured
			// roughly every 21 iterations.
			if (contador > 20) {
				Debug.Log(a);
				Debug.Log(i);
				
				thisArea = GameObject.Find (a);
				thisArea.GetComponent<Renderer>().material.color = sHeatMap.GetPixel (i,1);

				Color tempColor = thisArea.GetComponent<Renderer>().material.color;
				Debug.Log(tempColor);
				// Alpha is forced to 0.3 after the heat map colour is applied, so regions stay
				// see-through.
				tempColor.a=0.3f;
				
				thisArea.GetComponent<Renderer>().material.color = tempColor;

				contador=0;
			}
			contador++;
		}
	}

	// Each time this function is called, both the count of loading the parcel and the total count for the region increase.
	
	public static void Map( string _regionindex ){
		if (cont > 100 && cont <300){
			regionindex = "parietal_left";
		}
		if (cont > 300 && cont < 700){
			regionindex = "frontal_right";
		}
		if (cont > 700){
			regionindex = "temporal_right";
		}
		
		cont++;
		key = regionindex ?? _regionindex;
		
		if( areasFixs != null && areasFixs.ContainsKey(key) ){
			areasFixs[key] = areasFixs[key]+50;
		}
		
	}

	void OnGUI(){
		myStyle.fontSize = 10; 
		myStyle.normal.textColor = Color.white;
		GUI.DrawTexture (new Rect (Screen.width *.17f, Screen.height *.92f, 50, 5), HeatMap);
		GUI.Label( new Rect( Screen.width *.17f, Screen.height *.84f, 100, 50 ), "Legend", myStyle);

	}

}
