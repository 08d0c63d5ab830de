/*
 * Drives the per-frame look of a graph view during a path-choosing experiment. Start creates two
 * child mesh objects: one for the edges already walked and one for the edges leaving the path's
 * last node. instantiate puts outline spheres on the nodes, fills the experiment's camera and
 * target tables and builds the static edge mesh. After that, each Update recomputes time-based
 * pulse values and calls Render. Render gives every numerically named child a visual state from
 * the experiment's path, end flag and locked selection and from the interaction's current
 * selection, then rebuilds both highlight meshes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CsaExpGeometryProvider : 
	MonoBehaviour,
	IGeometryProvider{

		private GraphModel gm;
		private GraphMLView gv;
		private CsaExperiment csaexp;
		private InteractionCsaExp intcsa;

		/// <summary>
		/// Static, so toggling it with N changes every instance; when false, Render deactivates
		/// children whose index is above 36.
		/// </summary>
		public static bool noise_vis = true;

		private bool activateEdges;
		private bool destroyEdges;
		/// <summary>
		/// Weight bounds set by the strength-taking ShowEdges overload and SetEdgesParameters, and
		/// put back to 0 and 1 by ResetEdgesParameters.
		/// </summary>
		private float infWeightTh;
		private float supWeightTh = 1.0f;

		/// <summary>
		/// e_hlght holds the mesh of edges from the last path node to its neighbours, rebuilt by
		/// SelectionEdges; e_path holds the walked-path mesh, rebuilt by HighlightPathEdges. Both
		/// are created in Start and destroyed in OnDestroy.
		/// </summary>
		private GameObject e_hlght;
		private GameObject  e_path;

		/// <summary>
		/// Scales every edge width built here: times 0.2 gives 0.4 for static edges, times 2 gives
		/// 4 for path edges, and times (modulation2 + 2) gives 4 to 6 for selection edges.
		/// </summary>
		private float edgeGlobalMultiplier = 2.0f;

		private GUIStyle gs;
		public bool instantiated;

		////////////////////////////////////////
		//Modulation Variables
		///////////////////////////////////////
		
		private float modulation1;
		private float modulation2;
		private float modulation3;
		/// <summary>
		/// Update sets this to Time.time * 60 / 2π, so the sine of it repeats about every 0.66 s;
		/// values of the sine under 0.1 are forced to 0, giving short dark gaps in each pulse.
		/// </summary>
		private float period;
		bool experimentEnded = false;

		#region Pointing Vars
		
		Vector3 ActiveNodePos;
		Vector3[] SelectionNodesPos;

		#endregion
		
		/// <summary>
		/// Render starts each node at NORMAL and runs later checks after earlier ones, so the last
		/// match wins: SALIENT beats END, which beats BEGIN, which beats the last path node's
		/// SELECTED, then hover or lock, then EXCITED, then VISITED.
		/// </summary>
		public enum SphereVisualStates {
			NORMAL,
			EXCITED,
			OVER,
			SELECTED,
			VISITED,
			BEGIN,
			END,
			SALIENT}

		// Use this for initialization
		void Start () {
			//Get graph view
			gv = (GraphMLView)gameObject.GetComponent("GraphMLView");
			gm = gv.gm;
			// Both the experiment and interaction components are read from the object named
			// CsaExperiment; if that object is missing, GetComponent is called on null and throws.
			csaexp = GameObject.Find("CsaExperiment").GetComponent<CsaExperiment>();
			intcsa = GameObject.Find("CsaExperiment").GetComponent<InteractionCsaExp>();

			//Create additional objects
			//Edge highlight path
			e_hlght = new GameObject ("_edges_highlight_path");
			e_hlght.transform.parent = gameObject.transform;
			e_hlght.transform.localPosition = Vector3.zero;
			MeshFilter meshFilter = e_hlght.AddComponent<MeshFilter> ();
			MeshRenderer mr_e_hlght = e_hlght.AddComponent<MeshRenderer> ();
			// White self-lit material for the selection edges; e_path below gets a dark grey one
			// so walked edges stand apart.
			Material mat_hlght = new Material (Shader.Find ("Self-Illumin/Diffuse"));
			mat_hlght.color = new Color (1.0f,1.0f,1.0f);
			e_hlght.GetComponent<Renderer> ().material = mat_hlght;
			//Highlighted non-visited path
			e_path = new GameObject ("_edges_path");
			e_path.transform.parent = gameObject.transform;
			e_path.transform.localPosition = Vector3.zero;
			meshFilter = e_path.AddComponent<MeshFilter> ();
			e_path.AddComponent<MeshRenderer> ();			
			e_path.GetComponent<Renderer> ().material = new Material (Shader.Find ("Self-Illumin/Diffuse"));
			e_path.GetComponent<Renderer> ().material.color = new Color (0.2f,0.2f,0.2f);

			//Create a Style object
			gs = new GUIStyle ();
			gs.normal.textColor = Color.yellow;
			gs.fontSize = 20;
		}
		
		// Update is called once per frame
		public void Update () {	

			//Evaluate modulation
			period = Time.time * 60f / (Mathf.PI*2.0f);
			
			//get mod1 from sine wave in [0,1]
			modulation1 =  Mathf.Sin(period); 
			//values close to 0 become 0 so we have thsi short black "holes" on the wave 
			modulation1=modulation1<0.1f?0:modulation1;

			//get mod2 from sine wave in [0,1]
			modulation2 =  Mathf.Sin(period); 
			//values close to 0 become 0 so we have thsi short black "holes" on the wave
			modulation2=modulation2<0.1f?0:modulation2;


			//get mod3 from sine wave in [0,1]
			modulation3 =  Mathf.Sin(period); 
			//values close to 0 become 0 so we have thsi short black "holes" on the wave
			modulation3=modulation3<0.1f?0:modulation3;
			
			//render the new path
			Render();

			// Noise button
			// 'N' - switch noise vertices visibility
			if (Input.GetKeyUp (KeyCode.N)) {
				// GetKeyUp is true only in the frame the key is released, so one press flips the
				// flag once.
				noise_vis = !noise_vis;
			}
		}

		//When the Spheres are Instanciated, and assigned to GameObject gm.Nodes.gameobject
		public void instantiate(){
			// Must run only once node objects exist, since setupPath parents overlays onto nodes
			// looked up by index; instantiated is set only after that succeeds.
			setupPath();
			instantiated = true;
		}

		//Set spheres materials, rescale them to fit with the camera
		public void setupPath(){
		
			//Apply material shader to nodes in scene
			foreach (KeyValuePair<int, GraphModel.Node> entry in gm.Nodes) {

				//check if the node is visible in the scene (depends on the depth)
				if(entry.Key > csaexp.total_nodes || entry.Key == csaexp.n_end - 2 || entry.Key == csaexp.n_end - 1){continue;}
				GameObject node = gv.getNodeByIndex(entry.Key.ToString());
				// The collider radius of 1.25 against the primitive's default 0.5 makes the hit
				// area 2.5 times wider than the drawn overlay.
				GameObject overlaySphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
				overlaySphere.GetComponent<SphereCollider>().radius = 1.25f;
				overlaySphere.transform.parent = node.transform;
				overlaySphere.transform.localPosition =  Vector3.zero;
				overlaySphere.transform.localScale = Vector3.one * 2.725f;			
				Material material = new Material (Shader.Find ("Custom/Outline"));
				overlaySphere.GetComponent<Renderer>().material =  material;				

			}

			// New tables on each call, so a second setupPath replaces the earlier entries instead
			// of throwing on duplicate Add keys.
			csaexp.CsaPathCamera = new Hashtable();
			csaexp.CsaPathTarget = new Hashtable();
			//Set the distance the camera will have from the target when visiting it
			for(int i = 1; i <= csaexp.CsaNodes.Count; i++){
				GameObject target = gv.getNodeByIndex(i.ToString());
				// Camera spot is 75 units along -z from the node, keyed by index 1 to
				// CsaNodes.Count; each of those indices must resolve to a node object or the
				// position read throws.
				csaexp.CsaPathCamera.Add(i,target.transform.position - (75*Vector3.forward));
				csaexp.CsaPathTarget.Add(i,target.transform.position);
			
			}
			// Builds the static edge mesh, named edges_path; because that name starts with edg,
			// the next DestroyEdges removes it.
			ShowEdges ();

			
		}

		public IEnumerator render(){
			yield return null;
		}

		public void Render(){
			if (gm == null){
				Debug.Log("gm = null");
				return;
			}

			//Prerenders (changes before each frame render)
			//Check for nodes in path
			List<int> pathExcludinglastNode = new List<int>();
			// The visited list is filled only while the end is not reached; once it is,
			// experimentEnded latches true for OnGUI.
			if(!csaexp.endReached){
				for (int j=1; j < csaexp.CsaPath.Count;j++){
					foreach(int i in csaexp.CsaPath){ pathExcludinglastNode.Add(i);}
				}
			}else{
				if(!experimentEnded){
					experimentEnded = true;
				}
			}
			//Check for nodes in last neighborhood
			List<int> lastNeighborhood = new List<int>();
			// CsaNodes maps a node index to an int array of neighbours; this reads the neighbours
			// of the last path node, so CsaPath must not be empty.
			int[] last_edges = (int[])csaexp.CsaNodes[csaexp.CsaPath[csaexp.CsaPath.Count-1]];
			if(!csaexp.endReached){
				foreach (int i in last_edges){
					if(i <= csaexp.n_end){ lastNeighborhood.Add(i);}
				}
			}

			//Here begins the render
			float modulation_dark = Mathf.Sin(period); 
			// Only direct children are scanned; those with non-numeric names, such as the edge
			// mesh objects, fail the conversion and are skipped.
			foreach (Transform child in transform) {
				int nodeIndex = 0;
				//Try to cast the name to Int32, if it is not a number skip it
				float outlinethikness =  modulation1;
				try{
					nodeIndex = Convert.ToInt32(child.name);
				}catch(Exception e){
					continue;
				}

				// Reactivated every frame so that turning noise_vis back on restores nodes hidden
				// earlier.
				child.gameObject.SetActive(true);

				//Make not-interesting nodes disappear from the scene
				if(!noise_vis && nodeIndex > 36){
					child.gameObject.SetActive(false);
					continue;
				}
				
				SphereVisualStates state = SphereVisualStates.NORMAL;
				//Mark nodes in the path as visited
				if (pathExcludinglastNode.Contains(nodeIndex)){state = SphereVisualStates.VISITED;}
				
				//Mark the neighborhood of the last visited node as excited
				if (lastNeighborhood.Contains(nodeIndex)){state = SphereVisualStates.EXCITED; outlinethikness= modulation3;}
				
				// A hovered node shows as SELECTED when the experiment has locked that same index,
				// otherwise as OVER.
				if(nodeIndex == intcsa.currentSelection) {
					if(csaexp.lockedSelection == nodeIndex){
						state = SphereVisualStates.SELECTED;
					}else{
						state = SphereVisualStates.OVER;
					}
				}
				//Color last visited sphere
				if(nodeIndex == csaexp.CsaPath[csaexp.CsaPath.Count-1]){ state = SphereVisualStates.SELECTED;}
				//Color first node
				if(nodeIndex == csaexp.n_begin){ state = SphereVisualStates.BEGIN;}
				//Color last node
				if(nodeIndex == csaexp.n_end){ state = SphereVisualStates.END; }
				//Color salient nodes
				if(gm.Nodes[nodeIndex].property == GraphModel.Node.NODE_PROPERTY.HIGH_SALIENT){ state = SphereVisualStates.SALIENT; }

				// Each grandchild, such as the overlay sphere, goes to Level_3_Node for EXCITED,
				// OVER or SALIENT, or for END when it is a neighbour of the last path node;
				// otherwise it goes to layer 0.
				foreach (Transform ChildTransformObject in child){
					if(state == SphereVisualStates.EXCITED 
					|| state == SphereVisualStates.OVER 
					|| state == SphereVisualStates.SALIENT
					){ChildTransformObject.gameObject.layer = LayerMask.NameToLayer("Level_3_Node");
					}else if(state == SphereVisualStates.END && lastNeighborhood.Contains(nodeIndex)){
						ChildTransformObject.gameObject.layer = LayerMask.NameToLayer("Level_3_Node");
					}else{ChildTransformObject.gameObject.layer = 0;}

					//Apply outline and colours here
					Color AO_Color = gm.Nodes[nodeIndex].DefaultColor;
					// Colours start from the node's default with zero outline; ApplyVisualState
					// may overwrite all three through ref.
					float Outline_thick = 0.0f;
					Color Outline_color = gm.Nodes[nodeIndex].DefaultColor;
					ApplyVisualState(state,ref AO_Color, ref Outline_thick, ref Outline_color, outlinethikness);
					// Reading .material gives each renderer its own material instance, so these
					// colours affect only this node.
					ChildTransformObject.GetComponent<Renderer>().material.color = AO_Color;
					ChildTransformObject.GetComponent<Renderer>().material.SetColor("_OutlineColor",Outline_color);
					ChildTransformObject.GetComponent<Renderer>().material.SetFloat("_Outline", Outline_thick);
				}
				// Moved to the model's current coordinates every frame, so layout changes are
				// followed without any extra call.
				child.transform.localPosition = gm.Nodes[nodeIndex].currentCoordinates;
			}

			//Path edges
			HighlightPathEdges ();
			SelectionEdges();
		}

		public void OnGUI()
		{
			if(experimentEnded){
				// The label is 400 px wide and starts 200 px left of centre, so it sits centred
				// horizontally.
				GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height / 2, 400, 60), "Experiment finished. Thank you.",gs);
			}
		}

		/// <summary>
		/// Atlas, modulo and filter arguments in these overloads are not used; each one only
		/// optionally destroys edg-prefixed children and sets activateEdges.
		/// </summary>
		public void ShowEdges(atlasType at,bool destroyEdges, int modulo){
			//destroy edges if required
			if (destroyEdges == true) {
				DestroyEdges();
			}
			activateEdges = true;

		}
		
		public void ShowEdgesToNeighbors(atlasType at, int nodeIndex, int modulo, bool destroyEdges){
			//destroy edges if required
			if (destroyEdges == true) {
				DestroyEdges();
			}
			activateEdges = true;

		}

		public void ShowEdges(atlasType at,string filter, bool destroyEdges){
			//destroy edges if required
			if (destroyEdges == true) {
				DestroyEdges();
			}
			activateEdges = true;

		}

		public void ShowEdges(atlasType at,float minStrength, float maxStrength, float thickness, bool destroyEdges){
			//destroy edges if required
			if (destroyEdges == true) {
				DestroyEdges();
			}
			// Writes a static field of StandardGeometryProvider, so the thickness is shared with
			// any other user of that class.
			StandardGeometryProvider.thikcness = thickness;
			infWeightTh = minStrength;
			supWeightTh = maxStrength;
			activateEdges = true;
		}

		public void SetEdgesParameters(float minStrength, float maxStrength, float thickness)
		{
			StandardGeometryProvider.thikcness = thickness;
			infWeightTh = minStrength;
			supWeightTh = maxStrength;
		}

		public void ResetEdgesParameters()
		{
			StandardGeometryProvider.thikcness = 0.021f;
			infWeightTh = 0.0f;
			supWeightTh = 1.0f;
		}
		
		public void DestroyEdges (){
			foreach (Transform child in transform) {
				if(child.gameObject.name.Length<3){continue;}
				// The length check stops Substring from throwing on names shorter than the prefix;
				// Destroy takes effect at the end of the frame, so the loop still sees every
				// child.
				if(child.gameObject.name.Substring(0,3)=="edg") {Destroy(child.gameObject);}
			}
			destroyEdges = false;
		}

		public void DestroyPathEdges (){
			
			
			foreach (Transform child in transform) {
				if(child.gameObject.name.Length<4){continue;}
				if (child.gameObject.name.Substring(0,4)=="path") {Destroy(child.gameObject);}
			}
			
			// The two helper objects stay; only their meshes are emptied, and Render refills them
			// next frame.
			e_path.GetComponent<MeshFilter> ().mesh.Clear ();
			e_hlght.GetComponent<MeshFilter> ().mesh.Clear ();
			destroyEdges = false;
		}

		public void RecalculateEdges (atlasType at, int modulo, int nodeIndex=-1)
		{
			//No edge rendering in this geometry provider
		}

		public void RecalculateEdges ()
		{
			// Each call adds a new object; ShowEdges calls DestroyEdges first so only one static
			// edge mesh exists.
			GameObject path = new GameObject ("edges_path");
			path.transform.parent = gameObject.transform;
			path.transform.localPosition = Vector3.zero;
			MeshFilter mf = path.AddComponent<MeshFilter>();
			MeshRenderer mr_path = path.AddComponent<MeshRenderer> ();
			//add always the same material (but if you want you can pass it to the class params)
			Material mat = new Material(Shader.Find("Self-Illumin/Diffuse"));
			mr_path.material = mat;
			VisualizationProperties vp = (VisualizationProperties)gameObject.GetComponent ("VisualizationProperties");

			mr_path.material.SetTexture ("_MainTex", vp.edgeTextR);


			int edges = gm.Edges.Count;
			// Buffers are sized for every edge at 12 vertices and 36 indices each; for example, 10
			// edges give 120 vertices and 360 indices. Slots for skipped edges keep their default
			// zeros.
			Vector3[] verts = new Vector3[edges * 6 * 2];
			Vector3[] normals = new Vector3[edges*6*2];
			Vector2[] uvs = new Vector2[edges*6*2];
			int[] tris = new int[(edges*6*2) * 3];

			int i = 0;
			foreach (GraphModel.Edge e in gm.Edges) {
				// Skips edges that touch nodes above n_end or the indices n_end-1 and n_end-2, the
				// same two indices setupPath leaves without overlays.
				if(e.NodeFrom > csaexp.n_end || e.NodeTo > csaexp.n_end){continue;}
				if(e.NodeFrom == csaexp.n_end - 1|| e.NodeTo == csaexp.n_end - 1){continue;}
				if(e.NodeFrom == csaexp.n_end - 2|| e.NodeTo == csaexp.n_end - 2){continue;}
				Vector3 pointA = transform.TransformPoint (gm.Nodes [e.NodeFrom].currentCoordinates);
				Vector3 pointB = transform.TransformPoint(gm.Nodes[e.NodeTo].currentCoordinates);
				// instanceEdge fills the i-th block of each array, so i counts only the edges
				// actually kept.
				StandardGeometryProvider.instanceEdge (pointA, pointB, edgeGlobalMultiplier * 0.2f, i, ref verts, ref uvs, ref tris, ref normals);
				i++;
			}
			//Assign mesh
			mf.mesh.vertices = verts;
			mf.mesh.triangles = tris;
			mf.mesh.uv = uvs;
			mf.mesh.normals = normals;

			mf.mesh.RecalculateBounds ();
			mf.mesh.RecalculateNormals();

		}

		void HighlightPathEdges(){
			// A path of N nodes has N-1 edges; for example, the path 1,4,7 gives the edges 1→4 and
			// 4→7 and 24 vertices. With one node the method returns and draws nothing new.
			int edgeCount = csaexp.CsaPath.Count-1;
			if(edgeCount <= 0) {return;}
			Vector3[] verts = new Vector3[edgeCount * 6 * 2];
			Vector3[] normals = new Vector3[edgeCount*6*2];
			Vector2[] uvs = new Vector2[edgeCount*6*2];
			int[] tris = new int[(edgeCount*6*2) * 3];
			
			int i = 0; int lastIndex = -1;
			foreach (int index in csaexp.CsaPath) {
				// The first path entry only seeds lastIndex; every later entry draws an edge from
				// the previous one.
				if(lastIndex == -1){lastIndex = index;continue;}
				float modulation = 2.0f + Mathf.Sin (Time.time*5)*2.0f;
				Vector3 pointA = transform.TransformPoint (gm.Nodes [lastIndex].currentCoordinates);
				Vector3 pointB = transform.TransformPoint(gm.Nodes[index].currentCoordinates);
				StandardGeometryProvider.instanceEdge (pointA, pointB, edgeGlobalMultiplier * 2.0f, i, ref verts, ref uvs, ref tris, ref normals);
				i++;
				lastIndex = index;
			}

			// Cleared first so the old triangle list cannot index past a new, shorter vertex array
			// when vertices are assigned.
			e_path.GetComponent<MeshFilter> ().mesh.Clear ();
			e_path.GetComponent<MeshFilter> ().mesh.vertices = verts;
			e_path.GetComponent<MeshFilter> ().mesh.triangles = tris;
			e_path.GetComponent<MeshFilter> ().mesh.uv = uvs;
			e_path.GetComponent<MeshFilter> ().mesh.normals = normals;
			e_path.GetComponent<MeshFilter> ().mesh.RecalculateBounds ();
			e_path.GetComponent<MeshFilter> ().mesh.RecalculateNormals();
		}

		void SelectionEdges(){
			
			// Once the end is reached, no choices remain, so the selection mesh is emptied.
			if(csaexp.endReached){
				e_hlght.GetComponent<MeshFilter> ().mesh.Clear ();
				return;
			}
			List<Vector2> edgesToRender = new List<Vector2>();
			int edgeCount = csaexp.CsaPath.Count;
			if(edgeCount <= 0) {return;}
			// Edges run from the last path node s to each of its neighbours that passes the same
			// index filters as RecalculateEdges.
			int s = csaexp.CsaPath [csaexp.CsaPath.Count - 1];
			foreach(int i in (int[])csaexp.CsaNodes[s]){
				if(s > csaexp.n_end || i > csaexp.n_end){continue;}
				if(s == csaexp.n_end - 1 || i == csaexp.n_end - 1){continue;}
				if(s == csaexp.n_end - 2 || i == csaexp.n_end - 2){continue;}
				if(i <= csaexp.n_end){
					edgesToRender.Add(new Vector2(s,i));
				}
			}

			if(edgesToRender.Count == 0){return;}

			Vector3[] verts = new Vector3[edgesToRender.Count * 6 * 2];
			Vector3[] normals = new Vector3[edgesToRender.Count * 6 * 2];
			Vector2[] uvs = new Vector2[edgesToRender.Count * 6 *2];
			int[] tris = new int[((edgesToRender.Count * 6)*2) * 3];
			
			int i1 = 0;
			foreach (Vector2 iedge in edgesToRender){
				Vector3 pointA = transform.TransformPoint (gm.Nodes [(int)iedge.x].currentCoordinates);
				Vector3 pointB = transform.TransformPoint(gm.Nodes[(int)iedge.y].currentCoordinates);
				// modulation2 is in 0 to 1, so the width multiplier pulses between 2 and 3, giving
				// widths 4 to 6.
				float modulation = modulation2+2.0f ;
				StandardGeometryProvider.instanceEdge (pointA, pointB, edgeGlobalMultiplier * modulation, i1, ref verts, ref uvs, ref tris, ref normals);
				i1++;
			}
			e_hlght.GetComponent<MeshFilter> ().mesh.Clear ();
			e_hlght.GetComponent<MeshFilter> ().mesh.vertices = verts;
			e_hlght.GetComponent<MeshFilter> ().mesh.triangles = tris;
			e_hlght.GetComponent<MeshFilter> ().mesh.uv = uvs;
			e_hlght.GetComponent<MeshFilter> ().mesh.normals = normals;
			e_hlght.GetComponent<MeshFilter> ().mesh.RecalculateBounds ();
			e_hlght.GetComponent<MeshFilter> ().mesh.RecalculateNormals ();
			
		}
		
		public void AnimateEdges(atlasType at){
			
		}

		/// <summary>
		/// Only clears the flag; no mesh is removed or hidden here.
		/// </summary>
		public void HideEdges(){
			activateEdges = false;
		}

		public void ShowEdges(){
			// Destroying before rebuilding keeps one static edge mesh instead of stacking copies.
			DestroyEdges ();                    
			RecalculateEdges ();
			activateEdges = true;
		}

		public void ShowPath(){
			Debug.Log ("ShowPath is not implemented in GazeHeatMapGP");
		}

		public void Cleanup(){
			// Children whose first character is a digit, meaning the node objects, are collected
			// first and destroyed afterwards.
			Queue<GameObject> goToCleanup = new Queue<GameObject>();

			foreach (Transform child in transform) {
				int intParseResult;
				if(int.TryParse(child.name.Substring(0,1), out intParseResult)){
					goToCleanup.Enqueue(child.gameObject);
				}
			}

			while(goToCleanup.Count != 0){
				Destroy (goToCleanup.Dequeue ());
			}
		}

		public void cleanEdges(){
			foreach (Transform child in transform) {
				// Removes children whose names are longer than eight characters and begin with
				// connect_.
				if(child.gameObject.name.Length>8 && child.gameObject.name.Substring(0,8)=="connect_") {Destroy(child.gameObject);}
			}
		}
		
		void OnDestroy(){
			// The helper objects are children of this one, and both are destroyed explicitly here.
			Destroy (e_path);
			Destroy (e_hlght);
		}

		public void DestroyTempEdges (){
			
			foreach (Transform child in transform) {
				if(child.gameObject.name.Length<3){continue;}
				if (child.gameObject.name.Substring(0,3)=="tmp") {Destroy(child.gameObject);}
			}
			destroyEdges = false;
		}
	
		public void AddNodesToIgnoreCollisionLayer(int bookMarkIndex){

			// The bookmark array is indexed by node number minus one, so node names are taken as
			// 1-based; nodes not visible in that bookmark move to Ignore Raycast so the pointer
			// cannot hit them, and visible ones keep their layer.
			bool[] visibleNodes = gm.getBookmarkedNodes (bookMarkIndex);

			foreach (Transform child in transform) {
				int node_index  = 0;
				try{
					node_index = Convert.ToInt32(child.name);
				}catch(Exception e){continue;}
				foreach (Transform cchild in child) {
					if(!visibleNodes[node_index-1]){
						cchild.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
					}

				}
			}
		}

		/// <summary>
		/// Empty bodies that satisfy the interface.
		/// </summary>
		public void StartSimulation(){}
		public void LoadSimulation(int file){}
	}
