using UnityEngine; 
 
/// <summary>
/// Shows the three anatomical plane cameras in a side panel, and hides them in select mode.
/// </summary>
public class AnatCamBehav : MonoBehaviour { 
    Camera sagitalCam; 
    Camera coronalCam; 
    Camera transversalCam; 
    CompositionEngine ce; 
 
    // Start is called before the first frame update 
    void Start() 
    { 
        Camera[] camarras;
        camarras = Camera.allCameras; 
 
        // Cameras are matched by exact name; a missing one stays null and Update would then throw.
        foreach (Camera c in camarras) 
        { 
            if (c.name == "CameraCoronal") 
            { 
                coronalCam = c; 
            } 
 
            if (c.name == "CameraSagital") 
            { 
                sagitalCam = c; 
            } 
 
            if (c.name == "CameraTransversal") 
            { 
                transversalCam = c; 
            } 
        } 
    } 
 
    // Update is called once per frame 
    void Update() 
    { 

			if (InteractionGUI.interaction_mode == InteractionGUI.INTERACTION_MODES.SELECT) 
			{ 
				// A zero rect hides a camera without disabling it.
				sagitalCam.rect = new Rect(0, 0, 0, 0); 
				coronalCam.rect = new Rect(0, 0, 0, 0); 
				transversalCam.rect = new Rect(0, 0, 0, 0);
			} 
			else 
			{ 
				// Viewport rects are normalised 0..1: sagittal below, coronal above, transversal
				// to their right.
				sagitalCam.rect = new Rect(0.76f, 0.10f, 0.1f, 0.4f); 
				coronalCam.rect = new Rect(0.76f, 0.56f, 0.1f, 0.4f); 
				transversalCam.rect = new Rect(0.87f, 0.33f, 0.1f, 0.4f); 
			}			
    } 
	// Following the new control layout of Xim (02Sep20), the anatomical planes are shown both in Edit & NavXYZ modes.

} 
