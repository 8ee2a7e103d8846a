/*
 * Pooled gate that reports its outcome once. The first OnGateHit or OnBarrierHit flashes the
 * overlay, raises OnGatePassed with true for a hit or false for a miss, plays a sound and recycles
 * the gate after a short delay. Later calls do nothing until OnSpawn clears the flag. A race end
 * marks any live gate passed and recycles it.
 */
using UnityEngine;

public class TimeGate : MonoBehaviour
{
	public delegate void OnGatePassedHandler(bool gatePassed);

	public Gradient overlayGradientHit;
	public Gradient overlayGradientMiss;
	public float overlayDuration = 0.5f;
	public AudioClip successFx;
	public AudioClip missFx;

	bool passed;

	public static event OnGatePassedHandler OnGatePassed;

	void OnSpawn()
	{
		passed = false;
	}

	public void OnGateHit(Collider collider)
	{
		if (!passed)
		{
			passed = true;
			OverlayController.Instance.Flash(overlayGradientHit, overlayDuration);
			if (OnGatePassed != null)
			{
				OnGatePassed(true);
			}
			RaceController.Instance.instanceGroup.Recycle(gameObject, 3f);
			GetComponent<AudioSource>().PlayOneShot(successFx);
		}
	}

	public void OnBarrierHit(Collider collider)
	{
		if (!passed)
		{
			OverlayController.Instance.Flash(overlayGradientMiss, overlayDuration);
			passed = true;
			if (OnGatePassed != null)
			{
				OnGatePassed(false);
			}
			RaceController.Instance.instanceGroup.Recycle(gameObject, 1.5f);
			GetComponent<AudioSource>().PlayOneShot(missFx);
		}
	}

	void OnEnable()
	{
		// Removing first keeps a re-enabled pooled gate from subscribing twice.
		RaceController.OnRaceEnd -= RaceControllerOnRaceEnd;
		RaceController.OnRaceEnd += RaceControllerOnRaceEnd;
	}

	void OnDisable()
	{
		RaceController.OnRaceEnd -= RaceControllerOnRaceEnd;
	}

	void RaceControllerOnRaceEnd(RaceController raceController)
	{
		passed = true;
		raceController.instanceGroup.Recycle(gameObject, 1.5f);
	}
}
