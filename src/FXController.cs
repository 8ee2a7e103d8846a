using UnityEngine;

/// <summary>
/// Root of an ability effect prefab: showing and hiding switch its object on and off, and the time
/// and colour go to every transition below it (trail length, material and particle colours, scale).
/// </summary>
public class FXController : MonoBehaviour
{
	private BaseTransition[] transitions;

	private BaseTransition[] Transitions
	{
		get
		{
			if (transitions == null)
			{
				transitions = GetComponentsInChildren<BaseTransition>(true);
			}
			return transitions;
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetTime(float time)
	{
		foreach (BaseTransition transition in Transitions)
		{
			transition.SetTime(time);
		}
	}

	public void SetColor(Color color)
	{
		foreach (BaseTransition transition in Transitions)
		{
			transition.SetColor(color);
		}
	}
}
