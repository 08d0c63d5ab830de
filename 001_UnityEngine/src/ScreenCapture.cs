/*
 * Saves a numbered PNG sequence while capturing is toggled on with the right Control key. The
 * first press creates a folder named by month, day, hour and minute, and that folder is kept for
 * the rest of the session. Each frame while capturing is on writes the next index into it.
 */
using UnityEngine;
using System.IO;
using System;

public class ScreenCapture : MonoBehaviour {

    private string folderPath;
    private int screenCaptureNumber;
    private bool screenCapture;

    private bool initialized;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.RightControl))
        {
            screenCapture = !screenCapture; 
            if(screenCapture)
                Debug.Log("Capturing screen");
            // The folder is set up only once, so turning capture off and on again keeps writing
            // into the same folder.
            if (!initialized)
            {
                var date2 = System.DateTime.Now;
                string date = date2.ToString("MM_dd_HH_mm");
                folderPath = "screenshots/" + date + "/";
                if (!System.IO.Directory.Exists(folderPath))
                {
                    DirectoryInfo folderInfo = System.IO.Directory.CreateDirectory(folderPath);
                }
                initialized = true;
            }
        }
        if (screenCapture)
        {
            try
            {
                // The counter is never reset, so file names go 0.png, 1.png, 2.png and keep
                // counting across toggles.
                UnityEngine.ScreenCapture.CaptureScreenshot(folderPath + screenCaptureNumber + ".png");
                screenCaptureNumber++;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message.ToString());
            }
        }
    }
}
