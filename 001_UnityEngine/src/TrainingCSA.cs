using UnityEngine;

/// <summary>
/// Training mode only gathers the CE and connectome references; nothing else runs yet.
/// </summary>
public class TrainingCSA : MonoBehaviour {

    bool init = false;
    Connectome cnn;
    CompositionEngine ce;
    /// <summary>
    /// Static, so all instances and other scripts share one training flag.
    /// </summary>
    public static bool isTraining;

    // Use this for initialization
    void Start () 
    {
        //Get pointer to the CE object.
        ce          = GameObject.Find("CE").GetComponent("CompositionEngine") as CompositionEngine;
        //Get pointer to the connectome object...
        cnn         = GameObject.Find("ConnectomeRoot").GetComponent("Connectome") as Connectome;

    }
	
	void Update () 
    {
    }


}
