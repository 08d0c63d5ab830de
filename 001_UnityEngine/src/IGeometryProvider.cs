/// <summary>
/// What GraphMLView, LoadSimulation and CompositionEngine call on the geometry provider of a view:
/// the component that gives each node of the model its object and draws the edges. Every
/// provider is a MonoBehaviour on the view's GameObject, added by name through
/// GraphMLView.SetGeometryProvider.
/// </summary>
public interface IGeometryProvider
{
	/// <summary>
	/// Creates the objects of the nodes under the view's per-node children.
	/// </summary>
	void instantiate ();

	/// <summary>
	/// Removes what the provider created: edges, labels and the node objects.
	/// </summary>
	void Cleanup ();

	void ShowEdges ();
	void ShowEdges (atlasType at, bool destroyEdges, int modulo);
	void ShowEdges (atlasType at, string filter, bool destroyEdges);
	void ShowEdges (atlasType at, float minStrength, float maxStrength, float thickness, bool destroyEdges);
	void ShowEdgesToNeighbors (atlasType at, int nodeIndex, int modulo, bool destroyEdges);
	void ShowPath ();

	void SetEdgesParameters (float minStrength, float maxStrength, float thickness);
	void RecalculateEdges (atlasType at, int modulo, int nodeIndex);

	void HideEdges ();
	void cleanEdges ();
	void DestroyTempEdges ();
	void DestroyPathEdges ();

	/// <summary>
	/// Loads the recorded simulation with this index; StartSimulation plays it.
	/// </summary>
	void LoadSimulation (int file);
	void StartSimulation ();
}
