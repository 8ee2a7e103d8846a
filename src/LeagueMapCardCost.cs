using UnityEngine;

public class LeagueMapCardCost : MonoBehaviour {
	public ValueTicker ticker;

	void Start () {
	}

	/// <summary>
	/// Shows the value at once.
	/// </summary>
	public void UpdateValue(int value) {
		ticker.SetData(0, value, true);
	}
}
