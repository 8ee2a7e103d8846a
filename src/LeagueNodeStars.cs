/*
 * Shows an event's star result as a row of sprites, lit up to the achieved count in activeColour,
 * with the rest in inactiveColour. Showing and hiding the row go through the required TweenToggle
 * on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(TweenToggle))]
public class LeagueNodeStars : MonoBehaviour
{
	public UISprite oneStar;
	public UISprite twoStar;
	public UISprite threeStar;
	
	public Color inactiveColour;
	public Color activeColour;

	public UISprite[] stars;

    public void Show(bool value, bool immediate = false)
    {
        if (value)
        {
            GetComponent<TweenToggle>().Show(immediate);
        }
        else
        {
            GetComponent<TweenToggle>().Hide(immediate);
        }
    }

	// Use this for initialization
	void Start()
	{

	}

	void SetVisible(bool value)
	{
		foreach (UISprite star in stars)
		{
			star.gameObject.SetActive(value);
		}
	}

	public void SetStarValue(EventResultType? result)
	{
		// A null result is treated as None. The enum's integer value is the number of lit stars:
		// with a value of 2, stars[0] and stars[1] are active and stars[2] is inactive.
		int starCount = (int)(result ?? EventResultType.None);

		for (int i = 0; i < stars.Length; i++)
		{
			UISprite sprite = stars[i];
			// Every sprite in stars is re-enabled here, whatever SetVisible did to it earlier.
			sprite.gameObject.SetActive(true);
			
			if (i < starCount)
			{
                sprite.color = activeColour;
			}
			else
			{
                sprite.color = inactiveColour;
			}
		}
	}

    public void Animate()
    {
        // An instant hide, then a tweened show, plays the row in from its start state.
        var tween = GetComponent<TweenToggle>();
        tween.Hide(true);
        tween.Show();
    }
}
