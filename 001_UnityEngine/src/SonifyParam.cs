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
	/// Picks a clip by activity in 0..1; aClips must be non-empty and asource present.
	/// </summary>
	public void Play(float act)
	{
		act = Mathf.Clamp01(act);
		// The cast binds after subtracting 1, so act 1 with 4 clips gives index 3 and act 0 gives
		// -1, raised to 0.
		int index = Mathf.Max(0, (int) (act * aClips.Length-1));
		asource.clip = aClips[index];
		asource.Play();
	}
}
