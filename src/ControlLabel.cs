using UnityEngine;

/// <summary>
/// A label whose text is localised as it is set: callers assign raw language keys, and text that is
/// not a key (names, numbers, text already localised) is shown unchanged.
/// </summary>
public class ControlLabel : UILabel
{
	public override string text
	{
		get { return base.text; }
		set { base.text = string.IsNullOrEmpty(value) ? value : ServiceManager.Localise(value); }
	}
}
