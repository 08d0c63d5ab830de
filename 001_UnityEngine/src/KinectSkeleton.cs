/*
 * Holds a body pose as public Vector3 fields, one per named joint, which callers set and read
 * directly; nothing here fills, checks or converts them.
 */
using UnityEngine;

public class KinectSkeleton {
    public Vector3 HIP_CENTER;
    public Vector3 SPINE;
    public Vector3 SHOULDER_CENTER;
    public Vector3 HEAD;
    public Vector3 SHOULDER_LEFT;
    public Vector3 ELBOW_LEFT;
    public Vector3 WRIST_LEFT;
    public Vector3 HAND_LEFT;
    public Vector3 SHOULDER_RIGHT;
    public Vector3 ELBOW_RIGHT;
    public Vector3 WRIST_RIGHT;
    public Vector3 HAND_RIGHT;
    public Vector3 HIP_LEFT;
    public Vector3 KNEE_LEFT;
    public Vector3 ANKLE_LEFT;
    public Vector3 FOOT_LEFT;
    public Vector3 HIP_RIGHT;
    public Vector3 KNEE_RIGHT;
    public Vector3 ANKLE_RIGHT;
    public Vector3 FOOT_RIGHT;

    public Vector3 COUNT;
    
    /// <summary>
    /// Every field starts as the zero vector, so an unset joint looks the same as one placed at the
    /// origin.
    /// </summary>
    public KinectSkeleton() { }
}
