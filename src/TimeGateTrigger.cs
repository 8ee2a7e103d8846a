using UnityEngine;

/// <summary>
/// A trigger on a time gate: the opening, or with barrier set the gate's frame. The player's racer
/// entering it is reported to the gate above it as a pass or a miss.
/// </summary>
public class TimeGateTrigger : MonoBehaviour
{
	public bool barrier;

	void OnTriggerEnter(Collider other)
	{
		Racer racer = other.FindComponentInParents<Racer>();
		if (racer == null || !racer.isPlayer)
		{
			return;
		}

		TimeGate gate = this.FindComponentInParents<TimeGate>();
		if (barrier)
		{
			gate.OnBarrierHit(other);
		}
		else
		{
			gate.OnGateHit(other);
		}
	}
}
