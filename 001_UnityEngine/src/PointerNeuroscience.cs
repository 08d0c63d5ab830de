/*
 * Draws the on-screen cursor from HCI_Hub's pointer and works out which brain region or node lies
 * under it. While the pointer is active, Update raycasts into the layer for the current navigation
 * level and keeps the hit. OnGUI picks the cursor texture from Selection.currentStatus and the
 * grab state, turns the hit into a node index, optionally snaps the cursor toward the hit object,
 * draws it and passes the index to the graph view. When the pointer is inactive, the last hit
 * stays in use.
 */
using System;
using UnityEngine;

public class PointerNeuroscience : MonoBehaviour {
	public Vector2 pointer_r = Vector2.zero;
	public Vector2 pointer_l = Vector2.zero;
	public Vector2 gaze = Vector2.zero;
	
	public Texture2D pointerText_select;
	public Texture2D pointerText_Grab;
    public Texture2D pointerText_Orbit;
    public Texture2D pointerText_HandOpen;
	public Texture2D pointerText_HandClose;
    public Texture2D pointerText_touch;
	public Texture2D pointerText_Arrow;
	/// <summary>
	/// 0.5 on DESKTOP and 0.6 on XIM; other display types keep the previous value.
	/// </summary>
	public float scaleFactor; //linked to ximOn
	
	public RaycastHit hit;
	
    
    
	CompositionEngine ce;
	HeatmapSender hs;
	
	public int currentSelection = -1;
	private int SelectedNode = -1;

    public int selectedRegion = -1;
    public int grabbingID;
    private GraphMLView gv;

    int rayLayerMask;

    float timeSinceLastFix;
    int fixNodeIndex = -1;

    bool Snap = false;
    Vector2 SnapCoords = Vector2.zero;
    // Use this for initialization
    void Start()
    {
        Cursor.visible = false;
        Debug.Log("Cursor.visible: " + Cursor.visible);
        if (GameObject.Find("ConnectomeRoot").GetComponent<Connectome>() != null) 
        {
            gv = GameObject.Find("ConnectomeRoot").GetComponent<Connectome >().cc.CurrentGV;
        }

        ce = GameObject.Find("CE").GetComponent<CompositionEngine>();
        hs = GameObject.Find("Effectors").GetComponent<HeatmapSender>();
        


        timeSinceLastFix = Time.time;
	}
	
	// Update is called once per frame
	void Update () {

        if (HCI_Hub.Instance.controllers.pointer_select_active)
        {
            pointer_r.x = HCI_Hub.Instance.controllers.pointer_select.x;
            // The hub pointer has its origin at the bottom, while GUI drawing starts at the top.
            // On a 1080-pixel screen, y 200 becomes 880 here and is flipped back for the ray.
            pointer_r.y = Screen.height - HCI_Hub.Instance.controllers.pointer_select.y;
            try
            {
                // Regions are hit at the REGION level, nodes below it.
                rayLayerMask = 1 << LayerMask.NameToLayer(InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.REGION ? "Level_1_Region" : "Level_3_Node");
                Ray ray = Camera.main.ScreenPointToRay(new Vector3(pointer_r.x, Screen.height - pointer_r.y, 0));
                Debug.DrawRay(ray.origin, ray.direction * 1000, Color.yellow);
                // If nothing is hit, hit's collider is null, which clears the node selection in
                // OnGUI.
                Physics.Raycast(ray, out hit, Mathf.Infinity, rayLayerMask);                
            }
            catch (Exception e) {
                Debug.Log(e.Message);
            }
        }
        
	}

    void OnMouseDrag()
    {
        Debug.Log("Mouse dragged");       
    }

   
    void OnGUI()
    {
        GUI.depth = 0;
        // Integer division: 1080 / 37 gives 29, so the cursor is 29 × 2 × 0.6 ≈ 35 pixels on XIM.
        float sizeTexture = Screen.height/37;

        if (ce.xim == CompositionEngine.DISPLAY_TYPE.DESKTOP)
        {
            scaleFactor = 0.5f;
        }

        if (ce.xim == CompositionEngine.DISPLAY_TYPE.XIM)
        {
            scaleFactor = 0.6f;
        }

        Texture2D tS = pointerText_select;
        Texture2D tT = pointerText_touch;
   
		// The hand textures appear while pointing at a region or subregion; other states use the
		// orbit or arrow texture.
		switch(Selection.currentStatus){
   			case Selection.States.POINTING_REGION:
			case Selection.States.POINTING_SUBREGION:
   			{
	   			if(CompositionEngine.handStateSelection == CompositionEngine.HAND_STATES_SELECTION.GRAB){	   				
					tS = pointerText_HandClose;
				}
				else{
					tS = pointerText_HandOpen;
				}
			
				break;
   			}	
    		case Selection.States.GRAB_REGION:
				tS = pointerText_HandClose;
				break;
    		case Selection.States.ROTATE:
				tS = pointerText_Orbit;
				break;				
    		case Selection.States.OVER_ICON:
    		case Selection.States.OVER_GUI:
				tS = pointerText_Arrow; break;
    		default:
				tS = pointerText_Arrow; 
 				break;	
   		}	
        // Recomputed on each GUI event. Any exception, such as a missing ReferenceRegion or a
        // non-numeric parent name, leaves -1.
        SelectedNode = -1;
        if (hit.collider != null)
        {
            

            try
            {
                switch (InteractionGUI.navigation_level)
                {
                    case InteractionGUI.NAVIGATION_LEVEL.REGION:
                        {                            
                            rayLayerMask = 1 << LayerMask.NameToLayer("Level_1_Region");
                            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Level_1_Region"))
                            {
                                ReferenceRegion rr = hit.collider.gameObject.GetComponent<ReferenceRegion>();
                                if (rr == null)
                                {
                                    Debug.Log("ReferenceRegion required for the object " + hit.collider.gameObject.name);
                                    throw new System.Exception();
                                }
                                SelectedNode = rr.GetNodeToRegion();
                                selectedRegion = SelectedNode;

                                // Records the region while the selection grab is held; releasing
                                // it does not clear grabbingID.
                                if(CompositionEngine.handStateSelection == CompositionEngine.HAND_STATES_SELECTION.GRAB){
									grabbingID = SelectedNode;
								}
                            }
                            break;

                        }
                    default:
                        {
                            rayLayerMask = 1 << LayerMask.NameToLayer("Level_3_Node");
                            // Nodes are identified by the parent object's name, so a parent named
                            // "42" gives index 42.
                            SelectedNode = Convert.ToInt16(hit.collider.transform.parent.name);
                            selectedRegion = SelectedNode;
                            break;
                        }
                }
            }
            catch {
                SelectedNode = -1;
            }           
        }

        float sT = sizeTexture * 2 * scaleFactor;

        Vector2 pR = pointer_r;
        // The cursor is pulled from the object's screen position back toward the pointer by the
        // square root of 100 × gap ÷ hit distance. A 40-pixel gap at distance 10 gives 20,
        // halfway; at distance 100 it gives about 6.3, so the cursor sits nearer the object.
        if (Snap && (hit.collider != null)) {
            pR = Camera.main.WorldToScreenPoint(hit.collider.transform.position);
            pR.y = Screen.height - pR.y;
            float radius = Vector3.Magnitude(hit.collider.bounds.size);
                
            float distToS = Vector2.Distance(pR, pointer_r);
            float distHit = hit.distance;
            
            Vector2 offset = 100f * (pR-pointer_r) / distHit;
            pR.x = pR.x - Mathf.Sqrt(Mathf.Abs(offset.x)) *  Mathf.Sign(offset.x);
            pR.y = pR.y - Mathf.Sqrt(Mathf.Abs(offset.y)) *  Mathf.Sign(offset.y);
        }
        
		// The larger touch ring is centred on the cursor and is hidden while navigation is
		// grabbing.
		if(ce.touch && CompositionEngine.handStateNav == CompositionEngine.HAND_STATES_NAV.DEFAULT)
            GUI.DrawTexture(new Rect(pR.x - sT, pR.y - sT, sT * 2, sT * 2), tT);
		// The cursor's top-left corner sits at the pointer.
		GUI.DrawTexture(new Rect(pR.x , pR.y , sT , sT ), tS);
		
		if (gv != null)
        {
            // Called even when nothing is hit, passing -1 so the view can clear its highlight.
            gv.SetSelectedNode(SelectedNode);
        }
    }


    /// <summary>
    /// Makes OnGUI draw the cursor snapped toward the object under the ray.
    /// </summary>
    public void SetSnap(Vector2 coords)
    {
        Snap = true;
        SnapCoords = coords;
    }


    /// <summary>
    /// Returns to drawing the cursor at the raw pointer position.
    /// </summary>
    public void ResetSnap()
    {
        Snap = false;
    }




}
