using UnityEngine;

public class ReferenceRegion : MonoBehaviour {

	public int[] nodeToRegion = new int[5];

	/// <summary>
	/// Returns the constant 1 for every caller.
	/// </summary>
	public int GetNodeToRegion(){
		return 1;
	}
}
