using UnityEngine;

public class rotate : MonoBehaviour {

    public GameObject brain;
    private float speed;

    // Use this for initialization
    void Start () {
        // Overrides any inspector value; spins this object at 25 degrees per second about y.
        brain = gameObject;
        speed = 25;


    }
	
	// Update is called once per frame
	void Update () {
        brain.transform.Rotate(0, Time.deltaTime * speed, 0);
    }
}
