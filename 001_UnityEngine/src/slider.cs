/*
 * Logs the fMRI slider's current value when a setting is submitted.
 */
using UnityEngine;
using UnityEngine.UI;

public class slider : MonoBehaviour {


    public Slider fmriSlider;

    public void SubmitSliderSetting()
    {
        Debug.Log(fmriSlider.value);
    }
}
