/*
 * Holds a graph model and hands its drawing to a geometry provider component, which can be swapped
 * at run time by type name. Selection and gaze live in static fields, so every view shares one
 * selected node, region and gaze node. ReloadModel adds an empty child named after each node id,
 * and getNodeByIndex looks these up again. The edge, path and Instantiate calls that skip the null
 * check need a provider in place. Hiding, cleaning, removing and showing edges do nothing without
 * one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GraphMLView : MonoBehaviour
{
	public enum EVENTS
	{
		HOVER,
		EXIT_HOVER,
		SELECT,
		INJECT,
        RELEASE
	}

	private enum STATES
	{
		INIT,
		PRE_RENDER,
		RENDERING,
		POST_RENDER,
		TRANSITION
	}


	public IGeometryProvider gp;
	private STATES status;


	/// <summary>
	/// -1 means no node is selected.
	/// </summary>
	public static int CurrentNodeSelected = -1;
	public static string CurrentMacroRegionSelected = string.Empty;
	public static int CurrentNodeGaze = -1;


	public GraphModel gm {get; private set;}

	public bool RenderEdges = false;
    public bool forceSelection = false;
    public bool selectionlock = false;
	public string gpName = string.Empty;

	/// <summary>
	/// With no selection it returns false and a zero vector. Otherwise the centroid is a random
	/// point inside the unit sphere.
	/// </summary>
	public static bool GetSelectionCentroid (out Vector3 centroid)
	{
		centroid = Vector3.zero;

        if (CurrentNodeSelected == -1)
        {
            return false;
        }

        centroid = UnityEngine.Random.insideUnitSphere;

		return true;
	}


	public void SuscribeModelComponent (GraphModel _gm)
	{
		gm = _gm;
	}

	void Start ()
	{        

	}

	public void ReloadModel (GraphModel _gm, bool cleanGp = true)
	{
        
		if (cleanGp && gp != null) {
			gp.Cleanup ();
		}

		gm = _gm;
		foreach (int nodeID in gm.Nodes.Keys) {                              
			GameObject go = new GameObject (nodeID.ToString ());
			go.transform.parent = gameObject.transform;
			go.transform.localPosition = Vector3.zero;
		}
	}

	public void Instantiate ()
	{
		gp.instantiate ();
	}

	/// <summary>
	/// A negative index only lifts the lock and keeps the current selection. Any other index sets
	/// the node and its region, and SetSelectedNode then ignores calls until the lock is lifted.
	/// </summary>
	public void ForceSelectedNode (int index)
	{
        if (index < 0)
        { 
            forceSelection = false;
                
        } else
        {
            forceSelection = true;
            CurrentNodeSelected = index;
            CurrentMacroRegionSelected = gm.GetSelectedRegion(index);
        }

    }

	/// <summary>
	/// While the hand grabs, the selection is frozen and selectionlock is set; after release the
	/// lock clears and the index is taken. The region follows the node only at REGION navigation
	/// level.
	/// </summary>
	public void SetSelectedNode (int index)
	{
        if (forceSelection)
        {
            return;
        }

        if (CompositionEngine.handStateSelection != CompositionEngine.HAND_STATES_SELECTION.GRAB) {
            if (selectionlock)
            {
                selectionlock = false;
            }
            
            if (CurrentNodeSelected != index) {
                CurrentNodeSelected = index;
                if (InteractionGUI.navigation_level == InteractionGUI.NAVIGATION_LEVEL.REGION) {
                    CurrentMacroRegionSelected = gm.GetSelectedRegion (index);
                }
            }
        } else if (!selectionlock) {
            selectionlock = true;
        }
	}

	public void SetGazeNode (int index)
	{
		CurrentNodeGaze = index;
	}

	public void SetGeometryProvider (string gpName)
	{
		StartCoroutine (ApplyGeometryProvider (gpName));
	}

	/// <summary>
	/// The yields spread the swap over frames: edges are hidden, the old provider destroyed, the
	/// new one added, and then it is instantiated a frame later. If Type.GetType can't resolve
	/// gpName, or the type isn't an IGeometryProvider, gp ends up null and only a log line is
	/// written.
	/// </summary>
	public IEnumerator ApplyGeometryProvider (string gpName)
	{
		this.gpName = gpName;
		HideEdges ();
		yield return null; //BS, because Cleanup() is not yet reliable

		if (gp != null) {
			Destroy ((UnityEngine.Object)gp);
		}
		yield return null; //BS, because Destroy() updates reference doing Unity magic in background

		Type gpType = Type.GetType (gpName);
		gp = gpType == null ? null : gameObject.AddComponent (gpType) as IGeometryProvider;

		if (gp != null) {
			yield return null;

			gp.instantiate ();
		} else {
			Debug.Log ("Cannot load geometry provider " + gpName);
		}
		yield return null;
	}

	/// <summary>
	/// index is the node id as text, as named in ReloadModel. A missing child makes Find return
	/// null, and the gameObject access then throws.
	/// </summary>
	public GameObject getNodeByIndex (string index)
	{
		return transform.Find (index).gameObject;
	}


	public void DisplayEdges (atlasType at, bool destroyEdges, int modulo = 1)
	{
		gp.ShowEdges (at, destroyEdges, modulo);
	}

	public void DisplayEdges (atlasType at, string regionID, bool destroyEdges)
	{
		gp.ShowEdges (at, regionID, destroyEdges);
	}

	public void DisplayEdges (atlasType at, float minStrength, float maxStrength, float thickness, bool destroyEdges)
	{
		gp.ShowEdges (at, minStrength, maxStrength, thickness, destroyEdges);
	}

	public void SetEdgesParameters (float minStrength, float maxStrength, float thickness)
	{
		gp.SetEdgesParameters (minStrength, maxStrength, thickness);
	}


	public void RecalculateEdges (atlasType at, int modulo, int nodeIndex = -1)
	{
		gp.RecalculateEdges (at, modulo, nodeIndex);
	}

	public void DisplayEdgesToNeighbors (atlasType at, int nodeIndex, bool destroyEdges, int modulo = 1)
	{
		gp.ShowEdgesToNeighbors (at, nodeIndex, modulo, destroyEdges);
	}

	public void DisplayPath ()
	{
		gp.ShowPath ();
	}

	public void HideEdges ()
	{
		if (gp != null)
			gp.HideEdges ();
	}

	public void cleanEdges ()
	{
		if (gp != null) {
			gp.cleanEdges ();
		}
	}

	public void RemoveTmpEdges ()
	{
		if (gp != null) {
			gp.DestroyTempEdges ();
		}


	}

	public void RemovePathEdges ()
	{
		if (gp != null) {
			gp.DestroyPathEdges ();
		}
	}

	public void ShowEdges ()
	{
		if (gp != null) {
			gp.ShowEdges ();
		}
	}

	public void OnModelChanged (object sender, GraphModel.ModelChangedEventArgs e)
	{
	}
}
