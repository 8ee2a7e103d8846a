using UnityEngine;

/// <summary>
/// Counts a number on its label from one value to another over a short time. The format's leading
/// number pattern ("0", "#,0"...) formats the value and the rest is shown as written, so "0/30"
/// shows 12 as "12/30".
/// </summary>
[RequireComponent(typeof(UILabel))]
public class ValueTicker : MonoBehaviour {

	public float duration = 1f;
	public string format = "0";

	UILabel label;
	float fromValue;
	float toValue;
	float shownValue;
	float time;
	bool ticking;

	/// <summary>
	/// The value on show now, so the next tick carries on from it.
	/// </summary>
	public int startValue {
		get { return Mathf.RoundToInt(shownValue); }
	}

	void Awake() {
		label = GetComponent<UILabel>();
	}

	public void SetData(int from, int to, bool immediate) {
		fromValue = from;
		toValue = to;
		time = 0;
		ticking = !immediate && duration > 0 && from != to;
		Show(ticking ? from : to);
	}

	void Update() {
		if (!ticking) {
			return;
		}
		time += Time.deltaTime;
		if (time >= duration) {
			ticking = false;
			Show(toValue);
		} else {
			Show(Mathf.Lerp(fromValue, toValue, time / duration));
		}
	}

	void Show(float value) {
		shownValue = value;
		int n = 0;
		while (n < format.Length && "0#,.".IndexOf(format[n]) >= 0) {
			n++;
		}
		label.text = Mathf.RoundToInt(value).ToString(n > 0 ? format.Substring(0, n) : "0") + format.Substring(n);
	}
}
