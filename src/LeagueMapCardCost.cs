using UnityEngine;

public class LeagueMapCardCost : MonoBehaviour {
	public ValueTicker ticker;

	void Start () {
	}

	/// <summary>
	/// Ticks from value down to 0 immediately.
	/// </summary>
	public void UpdateValue(int value) {
		ticker.SetData(value, 0, true);
	}
}
