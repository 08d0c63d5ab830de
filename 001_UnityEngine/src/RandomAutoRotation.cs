/*
 * Tumbles the object every frame by two small random Euler rotations fixed in Start, so its speed
 * follows the frame rate.
 */
using UnityEngine;

public class RandomAutoRotation : MonoBehaviour {
    private Vector3 seed1;
    private Vector3 seed2;


    void Start () {
        seed1 = Random.insideUnitSphere * 0.013f;
        seed2 = Random.insideUnitSphere * 0.021f;
    
	}

	void Update () {

        transform.Rotate(seed1);
        transform.Rotate(seed2);
	}


}
