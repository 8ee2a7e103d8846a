using UnityEngine;

/// <summary>
/// Keeps this object (the league map's camera) over the map's focus: the selected node, or the
/// point along the connector during a move. Its height above the map is kept.
/// </summary>
public class LeagueCameraFollower : MonoBehaviour {
	public static LeagueCameraFollower Instance { get; private set; }

	public LeagueMapController map;
	public float followSpeed = 8f;

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		if (Instance == this) {
			Instance = null;
		}
	}

	void LateUpdate() {
		if (map == null || !map.gameObject.activeInHierarchy || map.currentNode == null) {
			return;
		}
		Vector3 focus = map.focusPosition;
		Vector3 target = new Vector3(focus.x, focus.y, transform.position.z);
		transform.position = Vector3.Lerp(transform.position, target, 1f - Mathf.Exp(-followSpeed * Time.deltaTime));
	}
}
