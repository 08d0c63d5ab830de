using UnityEngine;

/// <summary>
/// Looks up the CompositionEngine on the scene object named "CE"; throws if that object is absent.
/// </summary>
public class LeapExperiment : MonoBehaviour {

    private CompositionEngine ce;

    // Use this for initialization
    void Start () {
        ce = GameObject.Find("CE").GetComponent<CompositionEngine>();
    }

    // Update is called once per frame
    void Update () {
		
	}
}
