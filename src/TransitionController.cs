/*
 * Passes one time value on to every BaseTransition on the same object; the transitions are
 * collected once in Awake.
 */
using UnityEngine;

public class TransitionController : MonoBehaviour {

	private BaseTransition[] transitions;
	
	void Awake()
	{
		transitions = GetComponents<BaseTransition>();
	}
	
	public void SetTime(float t)
	{		
		if(transitions == null) return;
		foreach(BaseTransition t2 in transitions)
		{
			t2.SetTime(t);
		}
	}
	
}
