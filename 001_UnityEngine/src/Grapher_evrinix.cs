/*
 * Moves the scene object named signal each frame, setting its y to arousalValue plus a random
 * jitter and nudging x forward. At start it clones signal at this object's position and stores the
 * clone's trail duration, which WaitThenDestroy uses to hide an old clone and delete it only after
 * its trail has faded.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Grapher_evrinix : MonoBehaviour
{
    [Range(10, 100)]
    public int resolution;

    [Range(0f, 1f)]
    public float arousalValue;

    int currentResolution;

    ParticleSystem.Particle[] points;

    private Vector3 SignalOffset = Vector3.zero;

    public float trailStartSize = 0.2f;
    public float trailEndSize = 0.1f;
    public float signalSize = 1f;

    public GameObject signal = null;
    private GameObject NewSignalClone;

    private float TrailTime;

    private void Start()
    {
        signal = GameObject.Find("signal");
        SignalOffset = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        CreateClone();
        // Needs a TrailRenderer somewhere under the clone.
        TrailTime = NewSignalClone.GetComponentInChildren<TrailRenderer>().time;
    }

    private void Update()
    {
        Vector3 signalpos = (signal.transform.position);
        signalpos.y = arousalValue;
        signalpos.x = signalpos.x + 0.001f;
        // Because y is reset to arousalValue first, the jitter of up to 0.05 either way never
        // builds up across frames.
        signal.transform.position = new Vector3(signalpos.x, signalpos.y + UnityEngine.Random.Range(-0.05f, 0.05f), signalpos.z);
    }


    // Wait until Trail is gone before destroying the parent.
    // This is to ensure the trail does not vanish early
    IEnumerator WaitThenDestroy(GameObject OldClone)
    {
        // Disable (previous) clone
        OldClone.GetComponent<MeshRenderer>().enabled = false;
        yield return new WaitForSeconds(TrailTime);
        DestroyObject(OldClone);
    }

    // Create and display a new clone
    private void CreateClone()
    {
        NewSignalClone = Instantiate(signal, new Vector3(SignalOffset.x, SignalOffset.y, SignalOffset.z), Quaternion.identity);
    }

}
