using UnityEngine;

/// <summary>
/// Link between two neighbouring map nodes. It becomes traversable once either end is complete;
/// completing one end tells the other end. It also carries the map's moves from one end to the
/// other.
/// </summary>
public abstract class NodeConnector : MonoBehaviour {

	public NodeController nodeA;
	public NodeController nodeB;

	bool completeA;
	bool completeB;

	protected NodeController traversialSource { get; private set; }
	protected NodeController traversialTarget { get; private set; }

	public bool isTraversable {
		get { return completeA || completeB; }
	}

	public NodeController Target(NodeController from) {
		return from == nodeA ? nodeB : nodeA;
	}

	public void Refresh() {
		UpdateAvailability();
	}

	/// <summary>
	/// Marks the given end complete; the other end is told once, the first time.
	/// </summary>
	public void Complete(NodeController end) {
		if (end == nodeA) {
			if (completeA) return;
			completeA = true;
		} else {
			if (completeB) return;
			completeB = true;
		}
		UpdateAvailability();
		Target(end).SiblingComplete();
	}

	/// <summary>
	/// Starts a move across this connector from the given end.
	/// </summary>
	public void BeginTraversal(NodeController from) {
		traversialSource = from;
		traversialTarget = Target(from);
	}

	/// <summary>
	/// World position along the current traversal; normal runs 0..1.
	/// </summary>
	public Vector3 GetTraversalPosition(float normal) {
		return EvaluatePosition(Mathf.Clamp01(normal));
	}

	public abstract void Place(NodeController a, NodeController.NodeDirection aDirection, NodeController b);

	protected abstract void UpdateAvailability();

	protected abstract Vector3 EvaluatePosition(float normal);
}
