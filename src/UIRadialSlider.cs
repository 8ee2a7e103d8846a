using UnityEngine;

/// <summary>
/// A ring of segments showing a whole-number rating: the first value segments are lit.
/// </summary>
public class UIRadialSlider : MonoBehaviour {
	public UISprite[] segments;
	public Color onColour = Color.white;
	public Color offColour = Color.clear;

	float _value;

	public float value {
		get { return _value; }
		set {
			_value = value;
			for (int i = 0; i < segments.Length; i++) {
				segments[i].color = i < Mathf.RoundToInt(value) ? onColour : offColour;
			}
		}
	}
}
