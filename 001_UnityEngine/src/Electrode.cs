/*
 * Holds an array of EEG strings for one object and draws a pulsing white outline on frames when
 * Highlight was called. Update clears the outline, redraws it only if the flag is set, then clears
 * the flag, so a caller must call Highlight on each frame the outline should show.
 */
using UnityEngine;

public class Electrode : MonoBehaviour {

    private bool highLight = false;
    public string[] eegData;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        gameObject.GetComponent<Renderer>().material.SetColor("_OutlineColor", Color.clear);
        gameObject.GetComponent<Renderer>().material.SetFloat("_Outline", 0.0f);

        if (highLight) {
            // The outline width swings between 0.0015 and 0.0025 at 20 radians per second of game
            // time.
            float floatingValue = 0.002f + 0.0005f * Mathf.Sin(Time.time * 20);
            gameObject.GetComponent<Renderer>().material.SetColor("_OutlineColor", Color.white); 
            gameObject.GetComponent<Renderer>().material.SetFloat("_Outline", floatingValue);
        }

        highLight = false;

	}

    public void SetEegData(string[] data)
    {
        eegData = data;
    }

    /// <summary>
    /// Any index outside the array, or a missing array, gives "0" rather than throwing.
    /// </summary>
    public string GetEegDataAt(int index) {
        if (eegData != null && index >= 0 && eegData.Length > index)
        {
            return eegData[index];
        }
        return "0";
    }

    public void Highlight() {
        highLight = true;
    }
}
