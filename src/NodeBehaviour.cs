using UnityEngine;

/// <summary>
/// Game rules of one league map node. NodeController on the same object links itself in Awake, so
/// behaviours must not rely on Start (subclasses hide it).
/// </summary>
public abstract class NodeBehaviour : MonoBehaviour {

	public NodeController controller { get; set; }

	/// <summary>
	/// The league whose map is shown.
	/// </summary>
	protected League league {
		get { return PlayState.current.activeLeague; }
	}

	public abstract bool isSelectable { get; }

	public abstract string id { get; }

	public abstract bool isComplete { get; }

	public virtual bool isLoading { get { return false; } }

	public virtual bool useStars { get { return true; } }

	public virtual bool useStarCost { get { return false; } }

	public virtual bool useLeaderboards { get { return true; } }

	/// <summary>
	/// Called once by the map when it links its nodes.
	/// </summary>
	public virtual void Regenerate(NodeController controller) {
	}

	public virtual void Refresh() {
	}

	public virtual void Select() {
	}

	public virtual void Activate() {
	}

	/// <summary>
	/// A neighbour across a connector has been completed.
	/// </summary>
	public virtual void SiblingComplete() {
	}

	public virtual void ShowLeaderboard() {
	}

	public abstract void SetDetails(LeagueNodeDetailsController detailsController);
}
