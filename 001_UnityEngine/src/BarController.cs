using UnityEngine;

/// <summary>
/// Eases a bar toward a target scale each frame and keeps its base on y = 0.
/// </summary>
public class BarController : MonoBehaviour
{
    public Vector3 newScale;    //received ssi value multiplied by amplifier
    public Vector3 firstScale;  //vector before the interpolation
    public float scaleSpeed = 1f;

    void Start()
    {
        firstScale = this.transform.localScale;
        newScale = firstScale;
    }

    // Update is called once per frame
    void Update()
    {
        Resize(newScale);
    }

    public void Resize(Vector3 _newScale){ //change the size of the bar
        // Lerp by deltaTime times speed closes a fraction of the gap each frame, so the bar
        // approaches the target but reaches it only asymptotically.
        this.transform.localScale = Vector3.Lerp(this.transform.localScale, _newScale, Time.deltaTime * scaleSpeed);
        
        //fix bar position
        float pos = this.transform.localScale.y/2; 
        this.transform.position = new Vector3(this.transform.position.x, pos, this.transform.position.z);
    }
}
