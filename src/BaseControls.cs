using UnityEngine;

/// <summary>
/// A source of driving input for a racer, which sums InputData (steer, thrust) over its sources.
/// </summary>
public abstract class BaseControls : MonoBehaviour
{
	protected float inputSteer;
	protected float inputThrust;

	public Vector2 InputData
	{
		get { return new Vector2(inputSteer, inputThrust); }
	}
}
