/*
 * Runs a timed camera tour over pairs of landmarks for a sonification experiment. Pressing Space
 * starts a round: it shuffles the order if random is set, switches navigation to region level and
 * turns on coordinate sending. A repeating timer runs from Start whether or not a round is on.
 * Every waitTime seconds it selects the next landmark's region node and moves the camera there,
 * and the round ends after the last entry.
 */
using UnityEngine;

public class SonificationExp : MonoBehaviour
{
    bool experimentStart;
    public bool random;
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
        Vector3 offset = new Vector3(0,-4, 240);
        public Vector3 target;
        public Vector3 CorrectPosition(){
            return (position + offset);
        }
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
        // sort covers only the first half of Landmarks, and each step adds 15 at random. With 30
        // landmarks, each step shows entry k or entry k+15.
        sort = new int[Landmarks.Length/2];
        for (int i=0; i < sort.Length; i++){
            sort[i] = i;
        }
        InvokeRepeating("ChangeCameraLocation", 0.0f, waitTime);
        sonification = GameObject.Find("Sonification").GetComponent("Sonification") as Sonification;
    }

    // Update is called once per frame
    void Update()
    {
        if(!experimentStart && Input.GetKeyDown(KeyCode.Space)){
            if (random){
                r.Shuffle(sort);
            }
            experimentStart = true;
            sel.ChangeNavLevel(InteractionGUI.NAVIGATION_LEVEL.REGION);
            sonification.sendCoordinates = true;
        }

    }

    void ChangeCameraLocation(){
        int addToIndex = 0;
        if(Random.value > 0.5f){
            addToIndex = 15;
        }
        // Passing the last entry resets the index before the start check, so the next Space begins
        // a new round from the first entry.
        if(currrentLandmarkIndex >= sort.Length){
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
        GameObject currentRegionGO = Landmarks[sort[currrentLandmarkIndex] + addToIndex].referenceRegion;
        try {
            referenceRegionName = currentRegionGO.name.Split(delimiterChars);
            currentNodeID = currentRegionGO.GetComponent<ReferenceRegion>().GetNodeToRegion();
            gv.ForceSelectedNode(currentNodeID);
            //  set the camera target and orientation:
            cm.SetTarget(Landmarks[sort[currrentLandmarkIndex] + addToIndex].target, Landmarks[sort[currrentLandmarkIndex] + addToIndex].CorrectPosition());
        }
        catch (System.Exception ex) {
            Debug.Log("Sonification error" + ex.Message);
        }
        currrentLandmarkIndex++;
    }
}

static class RandomExtensions
{
    /// <summary>
    /// Shuffles the array in place, Fisher–Yates style: each pass swaps the last unshuffled slot
    /// with a random slot at or before it.
    /// </summary>
    public static void Shuffle<T>(this System.Random rng, T[] array)
    {
        int n = array.Length;
        while (n > 1)
        {
            int k = rng.Next(n--);
            T temp = array[n];
            array[n] = array[k];
            array[k] = temp;
        }
    }
}
