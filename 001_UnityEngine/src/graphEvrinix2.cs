using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a blip right each frame at a height of arousalValue, jittered by ±0.2 for "arousal" and
/// ±0.5 for "cl".
/// </summary>
public class graphEvrinix2 : MonoBehaviour
{
    [Range(10, 100)]
    public int resolution;

    [Range(0, 1)]
    public float arousalValue;

    private int currentResolution;
    private ParticleSystem.Particle[] points;

    public GameObject Blip;
    private GameObject NewSignalClone;
    private Vector3 SignalOffset = Vector3.zero;
    private float TrailTime;
    public string inputSignal;

    public float trailStartSize = 0.2f;
    public float trailEndSize = 0.1f;
    public float signalSize = 0.1f;
    public float signalMonitorWidth = 6.0f;
    public float DisplayXEnd = 6.0f;

    // Use this for initialization
    void Start()
    {
        // The blip starts 3 units left of this object and 4 units in front of it.
        SignalOffset = new Vector3(transform.position.x - 3.0f, transform.position.y, transform.position.z + 4.0f);
        CreateClone();

        TrailTime = NewSignalClone.GetComponentInChildren<TrailRenderer>().time;
    }

    // Update is called once per frame
    void Update()
    {
        // Movement is per rendered frame, so the scroll speed depends on the frame rate.
        Vector3 SignalPosition = NewSignalClone.transform.position;

        SignalPosition.y = arousalValue;
        SignalPosition.x = SignalPosition.x + 0.05f;

        if (inputSignal == "arousal")
        {
            NewSignalClone.transform.position = new Vector3(SignalPosition.x, SignalPosition.y + UnityEngine.Random.Range(-0.2f, 0.2f), SignalPosition.z);
        }

        if (inputSignal == "cl")
        {
            NewSignalClone.transform.position = new Vector3(SignalPosition.x, SignalPosition.y + UnityEngine.Random.Range(-0.5f, 0.5f), SignalPosition.z);
        }

        // When the blip passes DisplayXEnd a new one is spawned. The old blip is destroyed once its
        // trail has faded.
        if (NewSignalClone.transform.position.x > DisplayXEnd)
        {
            if (NewSignalClone != null)
            {
                GameObject OldClone = NewSignalClone;
                StartCoroutine(WaitThenDestroy(OldClone));
            }
            CreateClone();
        }

    }

    /*
	 * Coroutine wrapper function to wait for the trail to die then destroy
	 */
    IEnumerator WaitThenDestroy(GameObject OldClone)
    {
        //Turn off mesh rendering
        OldClone.GetComponent<MeshRenderer>().enabled = false;

        //Wait for duration of trail then destroy

        yield return new WaitForSeconds(TrailTime);
        GameObject.DestroyObject(OldClone);

    }

    void CreateClone()
    {
        NewSignalClone = (GameObject)Instantiate(Blip, new Vector3(SignalOffset.x, SignalOffset.y, SignalOffset.z), Quaternion.identity);
        NewSignalClone.transform.parent = this.gameObject.transform;
        NewSignalClone.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

    }
}
