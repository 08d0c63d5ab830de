using UnityEngine;

/// <summary>
/// The textures the geometry providers draw with, kept on the provider's GameObject
/// (ConnectomeRoot): the path texture, the edge textures and the heat map that maps a node's
/// activity (0..1, left to right) to its colour while a simulation runs, shared by all through
/// sHeatMap: a ramp from blue through green to red.
/// </summary>
public class VisualizationProperties : MonoBehaviour
{
	public Texture pathText;
	public Texture edgeText;
	public Texture edgeTextR;

	public static Texture2D sHeatMap = DefaultHeatMap ();

	/// <summary>
	/// 256 pixels in one row: blue at 0, green in the middle, red at 1.
	/// </summary>
	static Texture2D DefaultHeatMap ()
	{
		Texture2D map = new Texture2D (256, 1);
		for (int x = 0; x < map.width; x++) {
			float t = x / (float)(map.width - 1);
			Color c = t < 0.5f ? Color.Lerp (Color.blue, Color.green, t * 2f) : Color.Lerp (Color.green, Color.red, t * 2f - 1f);
			map.SetPixel (x, 0, c);
		}
		map.Apply ();
		return map;
	}
}
