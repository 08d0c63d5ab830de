/*
 * Plays one of several clips, chosen by a 0..1 activity value, on the AudioSource cached at Start.
 */
using UnityEngine;

public class SonifyParam : MonoBehaviour 
{
	public AudioClip[] aClips;
	AudioSource asource;
    float voume;
	
	void Start ()
	{
		asource = GetComponent("AudioSource") as AudioSource;
	}


	void Update ()
	{
	}

	/// <summary>
	/// Needs at least one clip; values outside 0..1 are clamped first.
	/// </summary>
	public void Play(float act)
	{
		act = Mathf.Clamp01(act);
		// Even bins: with 4 clips, 0..0.25 gives 0 and 0.75..1 gives 3.
		int index = Mathf.Min(aClips.Length - 1, (int) (act * aClips.Length));
		asource.clip = aClips[index];
		asource.Play();
	}
}
