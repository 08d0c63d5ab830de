/*
 * Plays one of three looping clips picked by an arousal level, and moves its object between three
 * preset local positions. Start takes the AudioSource from the same object and begins the neutral
 * clip, so the other methods rely on it having run.
 */
using UnityEngine;

public class CsaAudioController : MonoBehaviour
{

	public enum ArousalState
	{
		NEUTRAL,
		LOW,
		HIGH
	}

	public enum Location
	{
		LEFT,
		RIGHT,
		MIDDLE
	}

	public AudioClip audioPitchNeutral;
	public AudioClip audioPitchLow;
	public AudioClip audioPitchHigh;

	public AudioSource audio;

	public Vector3 left;
	public Vector3 right;
	public Vector3 middle;


	void Start ()
	{
		audio = GetComponent<AudioSource> ();
		audio.clip = audioPitchNeutral;
		audio.loop = true;
		audio.Play ();
	}

	public void Play ()
	{
		audio.Play ();
	}

	public void Stop ()
	{
		audio.Stop ();
	}


	/// <summary>
	/// Stopping first makes the new clip start from its beginning. A value matching none of the
	/// three cases keeps the current clip but still restarts it.
	/// </summary>
	public void SetArousal (ArousalState state)
	{
		audio.Stop ();

		if (state == ArousalState.NEUTRAL)
			audio.clip = audioPitchNeutral;

		if (state == ArousalState.LOW)
			audio.clip = audioPitchLow;

		if (state == ArousalState.HIGH)
			audio.clip = audioPitchHigh;

		audio.loop = true;
		audio.Play ();

	}

	public void SetLocation (Location location)
	{
		Vector3 newPosition = Vector3.zero;

		if (location == Location.LEFT)
			newPosition = left;

		if (location == Location.MIDDLE)
			newPosition = middle;

		if (location == Location.RIGHT)
			newPosition = right;

		gameObject.transform.localPosition = newPosition;
	}

	// Update is called once per frame
    void Update()
    {
    }
}
