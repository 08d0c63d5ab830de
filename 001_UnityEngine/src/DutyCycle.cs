/*
 * Alternates between a high and a low phase and tells other components on the same GameObject
 * through SendMessage("DutyCycleHigh") and SendMessage("DutyCycleLow"). The phase lengths are
 * static, so every instance shares them.
 */
using UnityEngine;

public class DutyCycle : MonoBehaviour {

	[HideInInspector]
	public static float dutyCycleHigh;
	[HideInInspector]
	public static float dutyCycleLow;

	bool dutyCycleStatus;
	float dutycycleCounter;

	// Use this for initialization
	void Start () {
		dutyCycleHigh = .5f; //defaults
		dutyCycleLow = .7f;
	}
	
	// Update is called once per frame
	void Update () {

		// When both lengths are negative, the cycle pauses.
		if (dutyCycleHigh < 0 && dutyCycleLow < 0)
			return;

		// Starts in the low phase with the counter at 0. With the defaults, the first
		// DutyCycleHigh comes after 0.7 s and DutyCycleLow 0.5 s after that, each rounded up to
		// the next frame.
		if (dutyCycleStatus)
		{
			if (Time.time - dutycycleCounter > dutyCycleHigh)
			{
				dutycycleCounter = Time.time;
				dutyCycleStatus = false;
				gameObject.SendMessage("DutyCycleLow");
			}
		}
		else
		{
			if (Time.time - dutycycleCounter > dutyCycleLow)
			{
				dutycycleCounter = Time.time;
				dutyCycleStatus = true;
				gameObject.SendMessage("DutyCycleHigh");
			}
		}
	}
}
