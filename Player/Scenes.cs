// The scenes, built in code as the Unity editor's scene files would hold them: the objects that
// the scripts look up by name, their components, and the inspector values and links.
using System;
using UnityEngine;

public static class Scenes
{
    public static void Build(string name)
    {
        Engine.Reset();
        switch (name)
        {
            case "calibration": Calibration(); break;
            default: throw new ArgumentException("unknown scene: " + name + " (scenes: calibration)");
        }
    }

    /// <summary>The eye-tracker calibration screen: a camera and the targets.</summary>
    static void Calibration()
    {
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        var points = new GameObject("CalibrationPoints").AddComponent<CalibrationPoints>();
        points.pointTex = new Texture2D { name = "point" };
    }
}
