/*
 * Caches its AudioSource and low-pass filter at Start, and exposes a volume curve, duration and
 * amplitude in the inspector.
 */
using UnityEngine;

public class SoundWave : MonoBehaviour 
{
	AudioLowPassFilter lp;


	public AnimationCurve volumeCurve;
	public float duration;
	public float amp; 
	AudioSource audio;


	void Start ()
	{
		audio = GetComponent("AudioSource") as AudioSource;
		lp = GetComponent("AudioLowPassFilter") as AudioLowPassFilter;
	}

	void Update ()
	{
	}
}
