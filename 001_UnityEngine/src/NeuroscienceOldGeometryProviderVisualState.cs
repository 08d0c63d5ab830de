using UnityEngine;

/// <summary>
/// How each visual state of a node changes the colour, outline thickness and outline colour that
/// Render then gives its sphere. Render applies the states in priority order, so a later state
/// overwrites what an earlier one set.
/// </summary>
public partial class NeuroscienceOldGeometryProvider
{
    static readonly Color outlineWhite = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// overRide is 1 until an earlier state has been applied to the node, then the node's key;
    /// the states do not depend on it. NORMAL, IGNORE and SOURCE change nothing; OVER_AREA2 keeps
    /// the thickness Render set before the call; the region states give the node the colour of its
    /// lobe, brighter on the right.
    /// </summary>
    void ApplyVisualState(NodeVisualStates state, ref Color _color, ref float _outlineThickness, ref Color _outlineColor, float overRide)
    {
        switch (state)
        {
            case NodeVisualStates.SELECTED_REGION:
                _outlineColor = outlineWhite;
                _outlineThickness = 0.004f;
                break;
            case NodeVisualStates.VISIBLE:
                _outlineThickness = 0.001f;
                break;
            case NodeVisualStates.HIDE:
                _outlineThickness = 0f;
                break;
            case NodeVisualStates.SEARCH:
                _outlineColor = Color.yellow;
                _outlineThickness = 0.005f;
                break;
            case NodeVisualStates.SINK:
                _outlineColor = Color.cyan;
                _outlineThickness = 0.005f;
                break;
            case NodeVisualStates.PATH:
                _outlineColor = new Color(1f, 0.5f, 0f, 1f);
                _outlineThickness = 0.005f;
                break;
            case NodeVisualStates.LOW_SALIENCY:
                _color = new Color(_color.r * 0.3f, _color.g * 0.3f, _color.b * 0.3f, _color.a);
                _outlineThickness = 0f;
                break;
            case NodeVisualStates.HIGH_SALIENCY:
                _outlineColor = outlineWhite;
                _outlineThickness = 0.006f;
                break;
            case NodeVisualStates.CLICKED:
                _outlineColor = Color.red;
                _outlineThickness = 0.006f;
                break;
            case NodeVisualStates.OVER_AREA:
                _outlineColor = outlineWhite;
                _outlineThickness = 0.003f;
                break;
            case NodeVisualStates.OVER_AREA2:
                _outlineColor = outlineWhite;
                break;
            case NodeVisualStates.OVER_NODE:
                _color = outlineWhite;
                _outlineColor = outlineWhite;
                _outlineThickness = 0.006f;
                break;
            case NodeVisualStates.HIGHLIGHT:
                _color = Color.yellow;
                _outlineColor = Color.yellow;
                _outlineThickness = 0.006f;
                break;
            case NodeVisualStates.frontal_left:
            case NodeVisualStates.frontal_right:
                _color = RegionColor(new Color(0.9f, 0.3f, 0.3f), state == NodeVisualStates.frontal_right);
                break;
            case NodeVisualStates.parietal_left:
            case NodeVisualStates.parietal_right:
                _color = RegionColor(new Color(0.3f, 0.8f, 0.3f), state == NodeVisualStates.parietal_right);
                break;
            case NodeVisualStates.occipital_left:
            case NodeVisualStates.occipital_right:
                _color = RegionColor(new Color(0.3f, 0.4f, 0.9f), state == NodeVisualStates.occipital_right);
                break;
            case NodeVisualStates.cingulate_left:
            case NodeVisualStates.cingulate_right:
                _color = RegionColor(new Color(0.8f, 0.3f, 0.8f), state == NodeVisualStates.cingulate_right);
                break;
            case NodeVisualStates.temporal_left:
            case NodeVisualStates.temporal_right:
                _color = RegionColor(new Color(0.9f, 0.7f, 0.2f), state == NodeVisualStates.temporal_right);
                break;
        }
    }

    static Color RegionColor(Color lobe, bool right)
    {
        return right ? Color.Lerp(lobe, Color.white, 0.3f) : lobe;
    }
}
