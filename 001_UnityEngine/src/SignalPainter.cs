using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a trail-drawing object right by a fixed step per sample and wraps back once the trail time
/// is used up.
/// </summary>
public class SignalPainter : MonoBehaviour

{
    public Vector3 startPosition;
    public Vector3 endPosition;
    float resetPoint = 8.0f;
    float speed = 1.0f;
    float xIncrement = 0.75f;
    PeakDisplay pd;
    public List<Vector3> positions = new List<Vector3>();
    int trailTime = 120;

    // Start is called before the first frame update
    void Start()
    {
        startPosition = this.transform.position;
        endPosition = startPosition;
        pd = GameObject.Find("SSIEngine").GetComponent("PeakDisplay") as PeakDisplay;

    }

    // Update is called once per frame
    void Update()
    {
        moveSignal();

    }

    void moveSignal(){
        this.transform.position = Vector3.Lerp(transform.position, endPosition, Time.deltaTime * speed);
    }

    public void newPoint(float _ySsi){
        // With trailTime 120 and repeatRate 5, 24 samples are drawn before the trace wraps.
        if (trailTime/pd.repeatRate >= pd.SSIcallsCounter + 1){
            gameObject.GetComponent<TrailRenderer>().time = trailTime;
            endPosition.x = this.transform.position.x + xIncrement;
        }
        else{
            // A negative time clears the trail so the jump back to the start leaves no line.
            gameObject.GetComponent<TrailRenderer>().time = -1;
            endPosition.x = startPosition.x;
            // The last painter of a poll resets the shared counter, so both painters wrap.
            if (this == pd.cognitiveSignalPainter) pd.SSIcallsCounter = 0;
        }
        
        // Height is relative to the start position, so zero input draws on the baseline.
        endPosition.y = startPosition.y + _ySsi;
        endPosition.z = 0;
    }
}
