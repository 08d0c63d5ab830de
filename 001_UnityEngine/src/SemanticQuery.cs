/*
 * Runs a text search over brain regions and annotations, and shows the search as a draggable
 * screen marker joined by lines to the matching nodes. initialize finds the scene objects and
 * scores regions in queryDB: words to match are intersected and excluded words are removed. It
 * hands the scores to a new NetworkMap component, then create spawns a child object carrying its
 * own SemanticQuery. addPositions, called on the creating instance, fills the child's line lists
 * and flags each node as searched. The child's Start builds its line from those lists, and its
 * Update and OnGUI move the marker and remove the query on a click.
 */
using UnityEngine;
using Vectrosity;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class SemanticQuery : MonoBehaviour{
	public string name;
	public int myId = -1;
	public Dictionary<string, int> matchesDB;
	private CompositionEngine thisEngine;
	public List<string> matchesAnnotations;
	public static Material lineMaterial;
	public Vector3 v3Pos;
	public Vector3 textPos;
	public Vector3 tp;
	public GameObject n_go;
	public Font newFont; 
	public Material material;	
	private bool hasBeenPressed;
	private GameObject query;

	private NeuroscienceOldGeometryProvider nogp;

	public VectorLine myLine;
	public Vector3 nodePos;
	private Vector3 pos_1;
	private Vector3 pos_2;
	public string checking;
	public bool clicked;
	public bool dragged;
	public int myCounter;
	private Vector3 pMousePos;

	private Texture2D tex2;
	private float distance;
    public float smoothTime = 0.25f;
    private Vector3 velocity = Vector3.zero;
    private GUIStyle myStyleMssge = new GUIStyle();

	public List<Vector3> linePositions = new List<Vector3>();
	public List<int> nodeIds = new List<int>();
	public List<int> myWidths = new List<int>();
	public Color lineColor = new Color(0, 150 / 255f, 1);
	public Vector3[] positionArray = new Vector3[] {
			new Vector3(-100, 0, 0), // first point
			new Vector3(-100, 0, 0) // second point 
	};
		
	public Legend myLegend;
	private float easing = 0.1f;
	private GameObject network;
	public NetworkMap nMap;
	private List<string> matches = new List<string>();
	public bool cleanEdges;
	private DataBaseParser myBrodmannInformation;

	private void Start() {
		v3Pos = new Vector3(Random.Range(0.05f,0.15f), Random.Range(0.2f,0.8f), 50);
		pos_1= new Vector3(0.15f, Random.Range(0.2f,0.8f), (50)+0.25f);
		pos_2= new Vector3(Random.Range(0.2f,0.8f), Random.Range(0.2f,0.8f), 50+0.25f);

		network = GameObject.Find("Network");
		GameObject ceObj = GameObject.Find("CE");
		if(ceObj != null){
            thisEngine = ceObj.GetComponent<CompositionEngine>();
        }

		// tp is the marker's drawn position in GUI coordinates, with the origin at top-left.
		// Update eases it toward textPos each frame.
		tp = new Vector2(Screen.width-400, 50);

		newFont = Resources.Load("Arial", typeof(Font)) as Font;

		// Random.Range with ints excludes the maximum, so w falls in 1.2 to 4.8 and h in 1.5 to
		// 4.9. The marker's target therefore starts between 120 and 480 pixels across and 150 and
		// 490 down.
		float w = Random.Range(2,7) * Random.Range(0.6f,0.8f);
		float h = Random.Range(3,8) * Random.Range(0.5f,0.7f);
		textPos = new Vector3(w*100, h*100, 0);

		tex2 = Resources.Load("emitter_ii",typeof(Texture2D)) as Texture2D;
		int addPos = 0;
		// The display type shifts the target to the right: 2000 pixels for XIM and 10 for desktop.
		if(thisEngine.xim == CompositionEngine.DISPLAY_TYPE.XIM){			
			addPos = 2000;
		}
		else if(thisEngine.xim == CompositionEngine.DISPLAY_TYPE.DESKTOP){			
			addPos = 10;
		}
		
		textPos = new Vector3(w*100+addPos, h*100, 0);

		Material materialRed = new Material(Shader.Find("FobiaAlpha"));
		materialRed.SetColor("_Color", lineColor);

		// Each pair of points in linePositions forms one discrete segment. Segment i takes the
		// colour of node nodeIds[i] at alpha 0.15, and a width of myWidths[i] times 1.5. A node
		// width of 2, stored tripled as 6, is drawn 9 wide.
		myLine = new VectorLine ("Line", linePositions, null, 1.5f,LineType.Discrete,Joins.None);
		for (int i = 0; i < myLine.GetSegmentNumber(); i += 1){

			Color32 lc = new Color (thisEngine.cc.CurrentGV.gm.Nodes[nodeIds[i]].myColor.r, thisEngine.cc.CurrentGV.gm.Nodes[nodeIds[i]].myColor.g, thisEngine.cc.CurrentGV.gm.Nodes[nodeIds[i]].myColor.b, 0.15f);

			float w2 = myWidths[i]*1.5f;
			myLine.SetColor (lc, i);
			myLine.SetWidth(w2, i);				
		}
	}
	/// <summary>
	/// Needs scene objects named Content, ConnectomeRoot, CE, Network and GUI. The scores are
	/// computed before the new NetworkMap receives them, and create runs last.
	/// </summary>
	public void initialize(string query, List<region> regionsInfo, int id){
		GameObject searchTag = GameObject.Find("Content");
		myBrodmannInformation = searchTag.GetComponent<DataBaseParser>();
		nogp = (NeuroscienceOldGeometryProvider) GameObject.Find("ConnectomeRoot").GetComponent("NeuroscienceOldGeometryProvider");
		thisEngine = GameObject.Find("CE").GetComponent<CompositionEngine>();
		name = query;
		matchesDB = queryDB(query, regionsInfo);
		matchesAnnotations = queryAnnotations(query);
		myId = id;		
		network = GameObject.Find("Network");
		NetworkMap tmpMap = network.AddComponent<NetworkMap>();
		tmpMap.regions = matchesDB;
		tmpMap.queryName = name;		
		create();
	}
	/// <summary>
	/// Legend.makeQueryLists splits the query into words that must match and words that must not.
	/// Each match word's hits are intersected with the running result, with counts summed, and the
	/// loop stops early once nothing is left. Example: "a" hits {X:4, Y:1} and "b" hits {X:3},
	/// which gives {X:7} and then 4 after averaging. Every region hit by an excluded word is then
	/// removed.
	/// </summary>
	private Dictionary<string, int> queryDB(string query, List<region> regionsInfo){
		GameObject searchTag = GameObject.Find("GUI");
		myLegend = searchTag.GetComponent<Legend>();

		string currentword;
		List<string> queryListMatch = new List<string>();
		List<string> queryListNoMatch = new List<string>();	

		queryListMatch = myLegend.makeQueryLists(query, "match");
		queryListNoMatch = myLegend.makeQueryLists(query, "no match");

		Dictionary<string, int> finalDict = new Dictionary<string, int>();

		for(int i=0;i<queryListMatch.Count;i++){
			Dictionary<string, int> nextMatches = new Dictionary<string, int>();
			currentword = queryListMatch[i];
			nextMatches =  findMatches(currentword, regionsInfo);
			if(i==0){
				finalDict = nextMatches;			
			}else{
				finalDict = Intersect(finalDict, nextMatches);
			}
			if(finalDict.Count==0){//If does not find any region that matches both queries
				break;//escape without finishing the for
			}
			if( i==(queryListMatch.Count-1) ){
				List<string> keys = new List<string>(finalDict.Keys);
				foreach(string key in keys){
					// The summed count is averaged over the words and rounded: counts 4 and 3 sum
					// to 7, and 7/2 stores 4.
					finalDict[key] = (int)Mathf.Round(finalDict[key]/(float)queryListMatch.Count);
				}
			}
		}
		if(finalDict!=null){
			for(int j=0;j<queryListNoMatch.Count;j++){
				Dictionary<string, int> nextMatches = new Dictionary<string, int>();			
				currentword = queryListNoMatch[j];
				nextMatches = findMatches(currentword, regionsInfo);
				finalDict =  Substract(finalDict,nextMatches);
				if(finalDict.Count==0){//If it does not find any regions that match both query//escape without finishing the for
					break;
				}
			}
		}
		return finalDict;
	}
	/// <summary>
	/// Every region whose SpecsData holds the keyword at least once is entered with its occurrence
	/// count. Each such region also passes the matched text to the DataBaseParser's setSearch.
	/// </summary>
	private Dictionary<string, int> findMatches(string keyword, List<region> regionsInfo){
		Dictionary<string, int> findingDict = new Dictionary<string, int>();
		string dataRegion = string.Empty;
		string nameRegion = string.Empty;
		for(int j = 0; j < regionsInfo.Count(); ++j ){
			region regionInfo = regionsInfo[j];

			dataRegion = regionInfo.SpecsData;
			// The keyword is matched literally, ignoring case. Count is the number of occurrences
			// in the region's data.
			var count = Regex.Matches(dataRegion, "(?i)"+Regex.Escape(keyword)).Count;

			Match tmpBlabel = Regex.Match(dataRegion, "(?i)"+Regex.Escape(keyword));

			if(tmpBlabel.Success){
                myBrodmannInformation.setSearch(tmpBlabel.Value);
   			}			                  

			if(count > 0){				
				nameRegion = regionsInfo[j].Name;
				findingDict.Add(nameRegion, count);
			}
		}
		return findingDict;
	}	
	/// <summary>
	/// Walks the smaller dictionary and keeps only keys present in both, summing their counts into
	/// a new dictionary. For example, {A:2, B:1} and {B:5} give {B:6}.
	/// </summary>
	private Dictionary<string, int> Intersect(Dictionary<string, int> dictA, Dictionary<string, int> dictB){
		Dictionary<string, int> dict1 = new Dictionary<string, int>();
		Dictionary<string, int> dict2 = new Dictionary<string, int>();
		Dictionary<string, int> newDict = new Dictionary<string, int>();
		if(dictA.Count()>dictB.Count()){
			dict1 = dictB;
			dict2 = dictA;
		}else{
			dict1 = dictA;
			dict2 = dictB;
		}
		foreach (KeyValuePair<string, int> item in dict1){
			if (dict2.ContainsKey(item.Key)){
				newDict.Add(item.Key, dict1[item.Key] + dict2[item.Key]);
			}
		}
		return newDict;
	}
	/// <summary>
	/// Removes dictB's keys from dictA itself and returns that same dictionary.
	/// </summary>
	private Dictionary<string, int> Substract(Dictionary<string, int> dictA, Dictionary<string, int> dictB){
		foreach (KeyValuePair<string, int> ls in dictB){
			dictA.Remove(ls.Key);
		}
		return dictA;
	}
	/// <summary>
	/// Clears the shared matches list, then adds the name of every Annotation whose body contains
	/// the whole keyword, ignoring case. The same list object is returned, so matchesAnnotations
	/// and matches hold one list.
	/// </summary>
	private List<string> queryAnnotations(string keyword){		
		string annotationBody = string.Empty;
		string annotationTitle = string.Empty;
		matches.Clear();
		Annotation[] AList = FindObjectsOfType(typeof(Annotation)) as Annotation[];
		foreach (Annotation A in AList){ 
			annotationBody = A.body;			
			Match tmpResult = Regex.Match(annotationBody, "(?i)"+Regex.Escape(keyword));
			if(tmpResult.Success){
				annotationTitle = A.name;
				matches.Add(annotationTitle);
			}
		}
		return matches;
	}
	/// <summary>
	/// The child sits under Query on layer 21 and is named name_myId, which is how OnGUI and
	/// cleanAllQueries find it again. It gets its own SemanticQuery with the same name, id and
	/// Legend.
	/// </summary>
	public void create() {
		GameObject query = GameObject.Find("Query");
		n_go = new GameObject();
		n_go.transform.parent = query.transform;	
		n_go.layer = 21;
		n_go.name = name+"_"+myId;
		n_go.AddComponent<SemanticQuery>().name = name;
		n_go.GetComponent<SemanticQuery>().myId = myId;
		n_go.SetActive(true);
	
		Destroy (n_go.GetComponent<Rigidbody>());
		Destroy(n_go.GetComponent<MeshCollider>());
		GameObject gui = GameObject.Find("GUI");
        n_go.GetComponent<SemanticQuery>().myLegend = gui.GetComponent("Legend") as Legend;
	}	
	/// <summary>
	/// Appends one segment to the child's lists. It runs from this instance's textPos to the node
	/// position shifted by 0.5 on x and y. The first point is overwritten every frame by the
	/// child's Update. The width is stored tripled, and the node is marked as searched so that
	/// cleanAllQueries can reset it.
	/// </summary>
	public void addPositions(Vector3 inPos, int nodeId, int myWidth){
	    Vector3 posTmp = new Vector3(inPos.x+0.5f, inPos.y+0.5f, inPos.z);
	    n_go.GetComponent<SemanticQuery>().linePositions.Add (textPos);
	    n_go.GetComponent<SemanticQuery>().linePositions.Add (posTmp);
	    n_go.GetComponent<SemanticQuery>().nodeIds.Add(nodeId);
	    n_go.GetComponent<SemanticQuery>().myWidths.Add(myWidth*3);

	    GameObject ceObj = GameObject.Find("CE");
		if(ceObj != null){
            thisEngine = ceObj.GetComponent<CompositionEngine>();
            thisEngine.cc.CurrentGV.gm.Nodes[nodeId].search = true;
        }
	}
	public void Draw () {
    }
	void Update(){
		// Each frame closes a quarter of the remaining gap: a gap of 100 pixels leaves 75, then
		// about 56.
		tp += (textPos-tp)*smoothTime;	
		// The marker centre is tp plus 50. Its y is flipped because ScreenPointToRay and
		// mousePosition count from the bottom of the screen, while tp counts from the top.
		Vector3 markerScreenPos =  new Vector3(tp.x+50, tp.y+50, 0);	
		float flippedY = markerScreenPos.y;
	    flippedY =  Screen.height - flippedY;
	    markerScreenPos.y = flippedY;

	    Ray ray = Camera.main.ScreenPointToRay(markerScreenPos);
	    Vector3 markerWorldPos = ray.GetPoint(0);
	    Vector3 diffVector = markerScreenPos - Input.mousePosition;
		distance = diffVector.magnitude;

		if(linePositions.Count>0){
			int next = 0;
			// next steps 0, 2, 4 and wraps around, so only the even indices change. These are the
			// first point of each segment, which are all moved onto the marker's world position.
			for (int i = 0; i < linePositions.Count; i += 1){
		        linePositions[next] = markerWorldPos;
		        next += 2;
		        next %= linePositions.Count;
			}
			try{
				myLine.Draw();
			}catch(System.Exception e){
				print(e.Message);
			}
		}
		if(matches.Count>0){
			print("Info----> "+matches);
		}

		// A press within 50 pixels of the marker centre starts a drag; a release away from that
		// press sets dragged, which OnGUI reads after this when it takes the same release.
		if ( Input.GetMouseButtonDown(0) && distance < 50) {
			clicked = true;
			pMousePos = Input.mousePosition;
		}
		if(Input.GetMouseButtonUp(0)){
			dragged = clicked && pMousePos != Input.mousePosition;
			clicked = false;
		}		
		// While the button is held, textPos follows the cursor. Shifting the target by 50 and
		// flipping y puts the marker centre exactly under the mouse.
		if(clicked){		
			Vector2 target = new Vector2(Input.mousePosition.x-50,Input.mousePosition.y+50);
				
			float flipped = target.y;
	        flipped =  Screen.height - flipped;
	        target.y = flipped;

			 textPos = target;
	    	
		}
    }
	/// <summary>
	/// Replaces the shared GUI skin's button backgrounds with the emitter texture, so any
	/// GUI.Button drawn afterwards with that skin uses it too.
	/// </summary>
	void OnGUI() {
		int width = 150;
		int height = 50;
		GUIContent image = new GUIContent();
		image.image = tex2;		
		GUI.skin.button.normal.background = (Texture2D)image.image;
		GUI.skin.button.hover.background = (Texture2D)image.image;
      	GUI.skin.button.active.background = (Texture2D)image.image;		

      	GUI.skin.label.fontSize = 20;
      	// The button covers 120 by 120 pixels at tp. A release that ends a drag is ignored, and a
      	// plain click removes the query object, its line, its legend entry and its maps. It then
      	// sets iShowMyNetwork on node keys 1 through Count.
      	if (GUI.Button (new Rect (tp.x, tp.y,120,120),new GUIContent(" "))&&!dragged) {
      		string queryNameAndId = name+"_"+myId;
      		Destroy(GameObject.Find(queryNameAndId));
      		VectorLine.Destroy(ref myLine, this.gameObject);
      		myLegend.removeThisQuery(name);
      		destroyMap(name);

      		for (int i = 1; i <= thisEngine.cc.CurrentGV.gm.Nodes.Count; i++){
      			thisEngine.cc.CurrentGV.gm.Nodes[i].iShowMyNetwork = true;      			
      		}
      	}
      	GUI.Label (new Rect (tp.x+40, tp.y+45,1000, height), name);
    }
	/// <summary>
	/// Removes the query like a click does, and also destroys the VectorCanvas object and clears
	/// the DataBaseParser search. It resets the search flag that addPositions set on nodes 1
	/// through Count.
	/// </summary>
	public void cleanAllQueries(){		
		string queryNameAndId = name+"_"+myId;
		if(GameObject.Find(queryNameAndId)!=null){
			Destroy(GameObject.Find(queryNameAndId));
		}
		VectorLine.Destroy(ref myLine);		
		if(GameObject.Find("VectorCanvas")!=null){
			Destroy(GameObject.Find("VectorCanvas"));
		}

		myLegend.removeThisQuery(name);
  		destroyMap(name);
  		myBrodmannInformation.cleanSearch();
  		for (int i = 1; i <= thisEngine.cc.CurrentGV.gm.Nodes.Count; i++){
			thisEngine.cc.CurrentGV.gm.Nodes[i].search = false;
  		}
	}
	public void destroyMap(string _queryName){
		// Labels and maps belong to a query through queryName. Only those matching the given name
		// are removed from the Network object, and DestroyImmediate drops each map at once rather
		// than at the end of the frame.
		NetworkMapLabel[] labels = network.GetComponents<NetworkMapLabel>();
    	foreach (NetworkMapLabel l in labels) {
    		if(l.queryName == _queryName){
    			Destroy(l);
    		}
		}
		NetworkMap[] maps = network.GetComponents<NetworkMap>();
    	// Only this query's maps lose their lines and go.
    	for (int i = 0; i < maps.Length; i ++) {
    		if(maps[i].queryName != _queryName) continue;
    		maps[i].linePositions.Clear();
			maps[i].destroyLines();
			DestroyImmediate(maps[i]);
		}
	}
	void OnMouseDrag(){
	}
}
