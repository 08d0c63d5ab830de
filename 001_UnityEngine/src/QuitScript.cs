using UnityEngine;

public class QuitScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Quit()
    {
        // Ignored inside the Unity editor; only built players exit.
        Application.Quit();
    }
}
