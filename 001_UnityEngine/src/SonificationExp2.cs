/*
 * Runs a timed camera tour over every landmark in a shuffled order. Space shuffles the order,
 * starts a round and sets navigation to subregion level. From Start on, a repeating timer acts
 * every waitTime seconds: it forces the next landmark's region node as selected, then places the
 * camera at that landmark's stored position, aimed at its target.
 */
using UnityEngine;

public class SonificationExp2 : MonoBehaviour
{
    bool experimentStart;
    CameraNavigation cm;
    Sonification sonification;
    GraphMLView gv;
    Selection sel;
    System.Random r = new System.Random();
    public int waitTime=5;

    public landmark[] Landmarks;
    public int[] sort;
    int currrentLandmarkIndex;


    [System.Serializable]
    public class landmark{
        public GameObject referenceRegion;
        public string tag;
        public Vector3 position;
        public Vector3 target;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (GameObject.Find("ConnectomeRoot").GetComponent<Connectome>() != null){
            gv = GameObject.Find("ConnectomeRoot").GetComponent<Connectome>().cc.CurrentGV;
        }            
        if (GameObject.Find("Interaction").GetComponent<Selection>() != null){
            sel = GameObject.Find("Interaction").GetComponent<Selection>();
        }

        cm = GameObject.Find("XIM_TrackerCameraCenter").GetComponent<CameraNavigation>();
        // Here sort spans all the landmarks, so each round visits every one exactly once.
        sort = new int[Landmarks.Length];
        for (int i=0; i < Landmarks.Length; i++){
            sort[i] = i;
        }
        InvokeRepeating("ChangeCameraLocation", 0.0f, waitTime);
        sonification = GameObject.Find("Sonification").GetComponent("Sonification") as Sonification;
    }

    // Update is called once per frame
    void Update()
    {
        if(!experimentStart && Input.GetKeyDown(KeyCode.Space)){
            r.Shuffle(sort);
            experimentStart = true;
            sel.ChangeNavLevel(InteractionGUI.NAVIGATION_LEVEL.SUBREGION);
        }

    }

    void ChangeCameraLocation(){
        // After the last landmark, the index returns to 0 and the round stops. The next Space
        // reshuffles and starts again.
        if(currrentLandmarkIndex >= Landmarks.Length){
            Debug.Log("Finished");
            currrentLandmarkIndex = 0;
            experimentStart = false;
        }
        if(!experimentStart){
            return;
        }
        string[] referenceRegionName;
        int currentNodeID = -1;
        char[] delimiterChars = { '_' };
        GameObject currentRegionGO = Landmarks[sort[currrentLandmarkIndex]].referenceRegion;
        try {
            referenceRegionName = currentRegionGO.name.Split(delimiterChars);
            currentNodeID = currentRegionGO.GetComponent<ReferenceRegion>().GetNodeToRegion();
            gv.ForceSelectedNode(currentNodeID);
            Debug.Log("SelectedNode" + currentNodeID);
            //  set the camera target and orientation:
            cm.SetTarget(Landmarks[sort[currrentLandmarkIndex]].target, Landmarks[sort[currrentLandmarkIndex]].position);
        }
        catch (System.Exception ex) {
            Debug.Log("Sonification error" + ex.Message);
        }
        // The index advances even when the try block failed, so a landmark that throws is skipped
        // rather than retried.
        currrentLandmarkIndex++;
    }
}
