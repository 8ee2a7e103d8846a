using UnityEngine;

/// <summary>
/// Changes colour by flipping a TweenToggle: if it is shown, the new colour becomes TweenColor's
/// from and the toggle hides; otherwise the colour becomes to and the toggle shows.
/// </summary>
[RequireComponent(typeof(TweenToggle))]
[RequireComponent(typeof(TweenColor))]
public class ColourShifter : MonoBehaviour {
	
	private TweenColor tweenColour;
	private TweenToggle tweenToggle;
	
	// Use this for initialization
	void Awake () {
		tweenColour = GetComponent<TweenColor>();
		tweenToggle = GetComponent<TweenToggle>();
	}
	
	void Start()
	{
		
	}
	
	public void Shift(Color color, bool immediate=false)
	{
		if(!immediate)
		{
			if(tweenToggle.isShown)
			{
				tweenColour.from = color;
				tweenToggle.Hide(false);
			}
			else
			{
				tweenColour.to = color;
				tweenToggle.Show(false);
			}
		}
	}
}
