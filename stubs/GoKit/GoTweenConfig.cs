// Stand-in for GoKit's GoTweenConfig: the named float members a tween drives and their end values.
using System.Collections.Generic;

public class GoTweenConfig
{
	internal readonly List<KeyValuePair<string, float>> floatProps = new List<KeyValuePair<string, float>>();

	public GoTweenConfig floatProp(string propertyName, float endValue)
	{
		floatProps.Add(new KeyValuePair<string, float>(propertyName, endValue));
		return this;
	}
}
