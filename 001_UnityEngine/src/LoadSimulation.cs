using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI handlers that load, replay and hide recorded simulations and start or stop the realtime one.
/// </summary>
public class LoadSimulation : MonoBehaviour 
{
    /// <summary>
    /// Static so that node selection elsewhere can see that the next selected node becomes the
    /// activity source.
    /// </summary>
    public static bool waitingForNodeSelection = false;

    CompositionEngine ce;
    bool loaded;
    NeuroscienceOldGeometryProvider nogp;
    public Dropdown simList;

	// Use this for initialization
	void Start () 
	{
        GameObject go = GameObject.Find("CE");
        if (go != null)
        {
            ce = go.GetComponent<CompositionEngine>();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Retries each frame until the provider exists, then fills the dropdown from its file list
        // only once.
        if (nogp == null)
        {
            nogp = GameObject.Find("ConnectomeRoot").GetComponent("NeuroscienceOldGeometryProvider") as NeuroscienceOldGeometryProvider;

            if(nogp != null)
            {
                simList.ClearOptions();
                simList.AddOptions(nogp.allFiles);
            }
        }
    }

    /// <summary>
    /// index is a dropdown position, so it follows the order of nogp.allFiles. The realtime run is
    /// stopped and the current state cleared before the new file loads.
    /// </summary>
    public void LoadSimulationByFile(int index)
    {
        // Throws if no SimulationController is in the scene.
        SimulationController sc = FindObjectOfType<SimulationController>();
        if (sc.SimulationRunning)
        {
            sc.StopRealTimeSimulation();
        }

        ce.cc.currentCm.ClearAll();

        //set current file - load current file
        ce.cc.CurrentGV.gp.LoadSimulation(index);

        //hide "old" edges - refresh edges aka refresh activity origin
        ce.cc.CurrentGV.gp.cleanEdges();

        //play the simulation
        ce.cc.CurrentGV.gp.StartSimulation();
    }

    public void StopSimulation()
    {
        nogp.pause_button();
    }

    /// <summary>
    /// Replays the already loaded file without reloading it.
    /// </summary>
    public void PlaySimulation()
    {
        //if there is a realitime simulation, stop it
        SimulationController sc = FindObjectOfType<SimulationController>();
        if (sc.SimulationRunning)
        {
            sc.StopRealTimeSimulation();
        }

        ce.cc.currentCm.ClearAll();

        //hide "old" edges - refresh edges aka refresh activity origin
        ce.cc.CurrentGV.gp.cleanEdges();

        //play the simulation
        ce.cc.CurrentGV.gp.StartSimulation();
    }

    /// <summary>
    /// Init rebuilds the connectome, dropping the shown simulation. The realtime path uses Init2
    /// instead.
    /// </summary>
    public void HideSimulation()
    {
        //reload connectome
        ce.connectomeGO.GetComponent<Connectome>().Init("Broadmann");
    }

    public void ActivateRTSimulation()
    {
       // The rebuild comes first so that HideEdges acts on the new edges.
       ce.connectomeGO.GetComponent<Connectome>().Init2("Broadmann");
        
        //hide edges
        ce.cc.CurrentGV.gp.HideEdges();

        //activate node selection script
        waitingForNodeSelection = true;

        //update user message
        GameObject.Find("RealtimeSimHelpText").GetComponent<Text>().text = "[Select the source node to inject activity]";
    }

    public void StopRTSimulation()
    {
        SimulationController sc = FindObjectOfType<SimulationController>();
        sc.StopRealTimeSimulation();

        //update user message
        GameObject.Find("RealtimeSimHelpText").GetComponent<Text>().text = "[Press Activate to start simple realtime simulation]";
    }
}
