/*
 * Controls which scene panels are visible, with each Toggle method switching one or more assigned
 * objects on or off. Start shows the splash screen and records the time. A little later Update
 * turns on structure, MRI, semantomics and vasculature once. The epilepsy and simulation panels
 * exclude each other: turning one on while the other is active clears the other's UI toggle.
 * Turning epilepsy off clears the electrodes, and turning the simulation off stops the realtime
 * simulation and reinitialises the connectome.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuVisibility : MonoBehaviour {

    public GameObject cortical;
    public GameObject subCortical;
    public GameObject epilepsy;
    public GameObject semantomics;
    public GameObject splashScreen;
    public GameObject simulation;
    public GameObject simulationRealTime;
    public GameObject vasculature;
    public GameObject mri;

    float timeStart;
    bool init = false;

    CompositionEngine ce;

    // Use this for initialization
    void Start () {
        GameObject go = GameObject.Find("CE");
        if(go != null)
        {
            ce = go.GetComponent<CompositionEngine>();
        }
        timeStart = Time.time;
        ShowSplashScreen();
	}
	
	// Update is called once per frame
	void Update ()
    {
        //auto init to default state
        if (!init)
        {
            // Runs on the first frame more than 0.5 seconds after Start, and init keeps it from
            // repeating.
            if(Time.time -timeStart > 0.5f)
            {
                ToggleStructure(true);
                ToggleMRI(true);
                ToggleSemantomics(true);
                ToggleVasculature(true);
                init = true;
            }
        }
	}

    public void ShowSplashScreen() { splashScreen.SetActive(true); }
    public void HidesplashScreen() { splashScreen.SetActive(false); }
    
    public void ToggleStructure(bool status) { cortical.SetActive(status); subCortical.SetActive(status); }
    public void ToggleMRI(bool status) { mri.SetActive(status); }
    public void ToggleCortical(bool status) { cortical.SetActive(status); }
    public void ToggleSubcortical(bool status) {subCortical.SetActive(status); }
    public void ToggleSemantomics(bool status) { semantomics.SetActive(status); }
    /// <summary>
    /// Vasculature is reached through the BrainVasculature found in the scene rather than a field,
    /// so that object must exist whenever this is called.
    /// </summary>
    public void ToggleVasculature(bool status) {
        BrainVasculature bravas = FindObjectOfType<BrainVasculature>();
        bravas.Show(status);
        
	}
    public void ToggleEpilepsy(bool status) {

            // The Toggle is looked up by name, so a GameObject called ShowSimulations with a
            // Toggle component must be in the scene.
            if (status && simulation.activeSelf)
            GameObject.Find("ShowSimulations").GetComponent<Toggle>().isOn = false;
  
        //caso stop
        if(status == false)
        {
            Electrodes ecc = FindObjectOfType<Electrodes>();
            ecc.cleanAll();
        }

        epilepsy.SetActive(status); 
    }

    public void ToggleSimulation(bool status)
    {
            // Mirrors the check in ToggleEpilepsy, clearing the recordings Toggle found by name
            // when the epilepsy panel is already active.
            if (status && epilepsy.activeSelf)
            GameObject.Find("ShowRecordings").GetComponent<Toggle>().isOn = false;

        //caso stop
        if (status == false)
        {
            LoadSimulation ls = FindObjectOfType<LoadSimulation>();
            // The realtime simulation is stopped and the connectome reinitialised before the panel
            // is hidden.
            ls.StopRTSimulation();

            //restart connectome
            ce.connectomeGO.GetComponent<Connectome>().Init2("Broadmann");
        }

        simulation.SetActive(status);
    }
}
