/*
 * Turns the eye-gaze position from the CompositionEngine into a screen pointer and raycasts from
 * it on every physics step against one layer. It exposes the hit and the name of the hit collider,
 * and the P key toggles drawing the pointer texture.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Pointer : MonoBehaviour
{
    public Texture2D pointerText;
    public Vector2 pointer = new Vector2(0, 0);
    private CompositionEngine ce;
    private int textureSize = 20;
    private bool pointerVisible = false;
    private bool hitCollider = false;
    public RaycastHit hit;
    private int rayLayerMask;
    public string colliderName = string.Empty;

    // Use this for initialization
    void Start()
    {
        ce = GameObject.Find("CE").GetComponent("CompositionEngine") as CompositionEngine;
        rayLayerMask = 1 << LayerMask.NameToLayer("Level_1_Region");
    }

    void OnApplicationQuit()
    {

    }

    void FixedUpdate()
    {
        // Screen.width / 4 is integer division; x selects a quarter-width strip by screenNumber
        // and places the gaze inside it. For example, width 1920, screenNumber 3 and gaze.x 0.5
        // give 480 + 240 = 720. y is flipped to GUI coordinates, whose origin is at the top.
        pointer.x = Screen.width / 4 * (ce.screenNumber - 2) + (Screen.width / 4) * ce.eyeGaze.x;
        pointer.y = Screen.height - Screen.height * ce.eyeGaze.y;
        // Flipping y back gives Screen.height * eyeGaze.y in bottom-origin screen space for the
        // ray.
        var ray = Camera.main.ScreenPointToRay(new Vector3(pointer.x, Screen.height - pointer.y, 0));
        Debug.DrawRay(ray.origin, ray.direction * 1000, Color.yellow);
        Physics.Raycast(ray, out hit, Mathf.Infinity, rayLayerMask);
        // colliderName becomes empty whenever nothing on the layer is hit.
        if (hit.collider != null)
            hitCollider = true;
        else
            hitCollider = false;
        if (hitCollider)
            colliderName = hit.collider.name;
        else
            colliderName = string.Empty;
    }




    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            pointerVisible = !pointerVisible;
        }
    }

    void OnGUI()
    {
        GUI.depth = -1;
        if (pointerVisible)
        {
            // The texture is centred on the pointer in GUI coordinates.
            GUI.DrawTexture(new Rect(pointer.x - textureSize / 2, pointer.y - textureSize / 2, textureSize, textureSize), pointerText);
        }
    }
}
