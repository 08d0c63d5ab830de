using UnityEngine;


public class ParameterClass
{
    public float Scale_width;
    public float Scale_height;
    public float wiggleRoom;
    public float speedDelivery;
    public float speedFlash;
    public float speedZoom;
    public float coverage;
    public int nrScreensX;
    public int nrScreensY;

    public ParameterClass()
    {

        // Scale of gabor
        Scale_width = 0.2f;
        Scale_height = 0.6f;

        // where the flash and the delivery are located
        wiggleRoom = Scale_width;

        // speed of delivery sweeping to the eye
        speedDelivery = 1f;

        // speed of flash disappearing
        speedFlash = 0.05f;

        // Diameter of each flash compared to the whole floor in Unity. 
        // Value should be between 0 and 1
        coverage = 0.3f;

        // how many screens the user has, so the Gabors can warp around the corner
        nrScreensX = 2;
        nrScreensY = 1;
    }

}

// Aspects of the gabor wave
public class Gabor
{
    public float Scale_width;
    public float Scale_height;
    public float wiggleRoom;
    public float speedDelivery;
    public float speedFlash;
    public float speedZoom;
    public float speedSignal;
    public float coverage;
    public int nrScreensX;
    public int nrScreensY;
    public float[] sinValues;

    /// <summary>
    /// Arguments are stored without range checks, so callers must keep coverage between 0 and 1
    /// themselves.
    /// </summary>
    public Gabor(float _Scale_width, float  _Scale_height, float _wiggleRoom, float _speedDelivery, float _speedFlash, 
        float _speedZoom, float _speedSignal, float _coverage, int _nrScreensX, int _nrScreensY)
    {
        // Scale of gabor
        Scale_width = _Scale_width;
        Scale_height = _Scale_height;

        // where the flash and the delivery are located
        wiggleRoom = _wiggleRoom;

        // speed of delivery sweeping to the eye
        speedDelivery = _speedDelivery;

        // speed of flash disappearing
        speedFlash = _speedFlash;

        // speed of zooming effect
        speedZoom = _speedZoom;

        // speed of signal
        speedSignal = _speedSignal;

        // Diameter of each flash compared to the whole floor in Unity. 
        // Value should be between 0 and 1
        coverage = _coverage;

        // how many screens the user has, so the Gabors can warp around the corner
        nrScreensX = _nrScreensX;
        nrScreensY = _nrScreensY;

    }

}
