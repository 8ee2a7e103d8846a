using UnityEngine;

/// <summary>
/// Writes a number into the UILabel beside it, formatted as a whole number, a time or a distance,
/// after an optional NGUI colour prefix such as "[FF0000]". Disabling it hides the label.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class ControlNumberLabel : MonoBehaviour
{
	public enum Format
	{
		Integer,
		Time,
		Distance
	}

	public Format format = Format.Integer;

	private UILabel _label;
	private float _value;
	private string _color = string.Empty;
	private string shown;

	private UILabel label
	{
		get
		{
			if(_label == null) _label = GetComponent<UILabel>();
			return _label;
		}
	}

	public float value
	{
		get { return _value; }
		set
		{
			_value = value;
			shown = FormatValue(value);
			Refresh();
		}
	}

	public string color
	{
		get { return _color; }
		set
		{
			_color = value ?? string.Empty;
			Refresh();
		}
	}

	/// <summary>
	/// Shows the placeholder instead of a number until the next value is set.
	/// </summary>
	public void Clear(string placeholder)
	{
		shown = placeholder;
		Refresh();
	}

	string FormatValue(float v)
	{
		switch(format)
		{
			case Format.Time:
				return Utility.FormatTimeString(v);
			case Format.Distance:
				return Utility.FormatDistanceString(v);
			default:
				return Mathf.RoundToInt(v).ToString("n0");
		}
	}

	void Refresh()
	{
		if(shown != null) label.text = _color + shown;
	}

	void OnEnable()
	{
		label.enabled = true;
	}

	void OnDisable()
	{
		label.enabled = false;
	}
}
