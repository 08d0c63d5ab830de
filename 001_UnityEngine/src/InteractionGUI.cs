using UnityEngine;

/// <summary>
/// Holds the current interaction mode and navigation level as statics read by other scripts.
/// </summary>
public class InteractionGUI : MonoBehaviour
{

    // Define the possible modes of navigation
    public enum INTERACTION_MODES
    {
        NONE = 0,
        RESET,
        NAVIGATE,
        SELECT,
        SIMULATE
    }

    public enum NAVIGATION_LEVEL
    {
        REGION = 0,
        SUBREGION,
        NODE,
        SUBAREA
    }

    public static INTERACTION_MODES interaction_mode;
    public static NAVIGATION_LEVEL navigation_level;

    public InteractionGUI() {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
