using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The simple realtime simulation: activity is injected at a source node and spreads along the
/// edges of the connectome shown on ConnectomeRoot. Every step each node keeps part of its
/// activity and takes in part of the mean activity of its neighbours, weighted by the edges
/// between them (edges are taken both ways); the source stays at full activity. As decay plus
/// spread is below 1, activity fades with the distance from the source. The activity of
/// each node (0..1) is written to its currentActivity, which the geometry provider paints with
/// the heat map while GraphModel.SimulationRunning is set.
/// </summary>
public class SimulationController : MonoBehaviour
{
	/// <summary>
	/// Seconds between two steps.
	/// </summary>
	public float stepTime = 0.1f;
	/// <summary>
	/// Share of its activity a node keeps from one step to the next.
	/// </summary>
	public float decay = 0.3f;
	/// <summary>
	/// Share of the weighted mean activity of its neighbours a node takes in each step.
	/// </summary>
	public float spread = 0.68f;

	public bool SimulationRunning { get; private set; }

	GraphModel gm;
	int sourceNode = -1;
	float timer;

	/// <summary>
	/// Starts from no activity with the source at 1. A node that is not in the model is ignored.
	/// </summary>
	public void StartRealTimeSimulation (int sourceNode)
	{
		gm = GameObject.Find ("ConnectomeRoot").GetComponent<Connectome> ().cc.currentCm;
		if (gm == null || !gm.Nodes.ContainsKey (sourceNode)) {
			Debug.Log ("Realtime simulation: no node " + sourceNode);
			return;
		}

		gm.ResetSimulation ();
		this.sourceNode = sourceNode;
		gm.Nodes [sourceNode].isSource = true;
		gm.Nodes [sourceNode].currentActivity = 1f;
		timer = 0f;
		SimulationRunning = true;
		GraphModel.SimulationRunning = true;
	}

	/// <summary>
	/// Stops the steps and clears the activity and the source from the nodes.
	/// </summary>
	public void StopRealTimeSimulation ()
	{
		if (gm != null)
			gm.ResetSimulation ();
		sourceNode = -1;
		SimulationRunning = false;
		GraphModel.SimulationRunning = false;
	}

	void Update ()
	{
		if (!SimulationRunning)
			return;

		timer += Time.deltaTime;
		if (timer < stepTime)
			return;
		timer = 0f;
		Step ();
	}

	void Step ()
	{
		Dictionary<int, float> strength = new Dictionary<int, float> ();
		Dictionary<int, float> next = new Dictionary<int, float> ();
		foreach (KeyValuePair<int, GraphModel.Node> entry in gm.Nodes) {
			strength [entry.Key] = 0f;
			next [entry.Key] = decay * entry.Value.currentActivity;
		}
		foreach (GraphModel.Edge e in gm.Edges) {
			if (!strength.ContainsKey (e.NodeFrom) || !strength.ContainsKey (e.NodeTo) || e.Weight <= 0f)
				continue;
			strength [e.NodeFrom] += e.Weight;
			strength [e.NodeTo] += e.Weight;
		}

		foreach (GraphModel.Edge e in gm.Edges) {
			if (!strength.ContainsKey (e.NodeFrom) || !strength.ContainsKey (e.NodeTo) || e.Weight <= 0f)
				continue;
			next [e.NodeTo] += spread * gm.Nodes [e.NodeFrom].currentActivity * e.Weight / strength [e.NodeTo];
			next [e.NodeFrom] += spread * gm.Nodes [e.NodeTo].currentActivity * e.Weight / strength [e.NodeFrom];
		}

		foreach (KeyValuePair<int, float> entry in next)
			gm.Nodes [entry.Key].currentActivity = Mathf.Clamp01 (entry.Value);
		gm.Nodes [sourceNode].currentActivity = 1f;
	}
}
