/*
 * Draws a row of particles through the attached ParticleSystem every frame, once an object named
 * CE with a CompositionEngine has been found at start. Points run evenly from x 0 to 1, growing
 * redder with x, and are rebuilt whenever resolution changes. Pressing 9 removes the particle
 * system and stops drawing for good.
 */
using UnityEngine;

public class Grapher2 : MonoBehaviour
{
    private CompositionEngine ce;
    private int resolution = 2;

    //state props
    int currentResolution = 2;
    bool disablegraph;
    private ParticleSystem.Particle[] points;

    private void Start()
    {
        CreatePoints();
        GameObject oce = GameObject.Find("CE");
        if (oce != null) ce = oce.GetComponent<CompositionEngine>();

    }

    private void CreatePoints()
    {
        currentResolution = resolution;
        points = new ParticleSystem.Particle[resolution];
        // Resolution 2 gives increment 1, so the points sit at x 0 and x 1.
        float increment = 1f / (resolution - 1);
        for (int i = 0; i < resolution; i++)
        {
            float x = i * increment;
            points[i].position = new Vector3(x, 0f, 0f);
            points[i].color = new Color(x, 0f, 0f);
            points[i].size = 0.1f;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown("9"))
        {
            // This flag is never cleared, so every later frame skips the drawing block.
            disablegraph = true;
            if (GetComponent<ParticleSystem>() != null) Destroy(GetComponent<ParticleSystem>());
        }

        if (!disablegraph)
        {
            if (ce == null) return;
            if (resolution < 2)
            {
                resolution = 2; // emergency override to avoid crash //
            }
            if (currentResolution != resolution)
            {
                CreatePoints();
            }
            GetComponent<ParticleSystem>().SetParticles(points, points.Length);
        }
    }

}
