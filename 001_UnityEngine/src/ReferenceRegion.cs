using UnityEngine;

public class ReferenceRegion : MonoBehaviour {

	public int[] nodeToRegion = new int[5];

	/// <summary>
	/// The region's node, the first of nodeToRegion.
	/// </summary>
	public int GetNodeToRegion(){
		return nodeToRegion[0];
	}
}
