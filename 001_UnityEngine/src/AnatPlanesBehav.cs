using UnityEngine; 
 
/// <summary>
/// Hides the plane in select mode through its material alpha.
/// </summary>
public class AnatPlanesBehav : MonoBehaviour { 
 
    // Update is called once per frame 
    void Update() 
    { 
        var c = GetComponent<Renderer>().material.color; 
		// Following the new control layout of Xim (02Sep20), the anatomical planes are shown both in Edit & NavXYZ modes.
		
			if (InteractionGUI.interaction_mode == InteractionGUI.INTERACTION_MODES.SELECT) 
			{ 
				c.a = 0; 
			} 
			else 
			{ 
				// Colour alpha is 0..1: 60 of 255.
				c.a = 60 / 255f; 
			} 

        GetComponent<Renderer>().material.color = c; 
    } 
}
