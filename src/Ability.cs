/*
 * Pairs an AbilityConfig with per-use state: remaining charges, a completion callback and a pooled
 * effect instance. Activate validates the racer and spends a charge. It then runs the config's
 * Execute coroutine on the racer and calls the callback when that ends; ApplyEffect runs Execute
 * the same way without spending a charge. Show and Hide lazily spawn the prefab from
 * RaceController's instance group under a parent transform, and Hide can recycle it.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Ability
{
	public FXController fxController { get; private set; }
	public GameObject instance { get; private set; }

	public AbilityConfig config { get; private set; }
	[HideInInspector]
	public System.Action callback;
	public GameObject prefab;
	public int charges;

	public void SetTime(float time)
	{
		fxController.SetTime(time);
	}

	public void SetColor(Color color)
	{
		fxController.SetColor(color);
	}

	public Ability(AbilityConfig config)
	{
		if (config == null)
		{
			Debug.LogError("Null Config!");
		}
		this.config = config;
		charges = config.charges;

		if (prefab == null)
		{
			prefab = config.prefab;
		}
	}
	
	float time;

	public bool Activate(Racer racer, System.Action onComplete)
	{
		if (!ValidateExecutionState(racer, this))
		{
			Debug.LogError("Execution State is invalid");
			return false;
		}

		// With a single charge, the first use empties the racer's powerup slot.
		charges--;
		if (charges <= 0)
		{
			racer.config.ClearPowerupAbility();
		}

		callback = onComplete; 
		racer.StartCoroutine(ActivateAbility(racer));
		return true;
	}

	public void ApplyEffect(Racer racer)
	{
		racer.StartCoroutine(ActivateAbility(racer));
	}

	IEnumerator ActivateAbility(Racer racer)
	{
		// Waits for the config's Execute to finish before the callback runs.
		yield return racer.StartCoroutine(config.Execute(racer, this));

		if (callback != null)
		{
			callback();
		}
	}

	public bool ValidateExecutionState(Racer racer, Ability ability)
	{
		if (racer == null)
		{
			Debug.LogError("Null Racer!");
			return false;
		}
		if (racer.config == null)
		{
			Debug.LogError("Null Racer Config!");
			return false;
		}
		if (racer.engine == null)
		{
			Debug.LogError("Null Racer Engine!");
			return false;
		}
		if (ability == null)
		{
			Debug.LogError("Null Ability!");
			return false;
		}
		if (ability.config == null)
		{
			Debug.LogError("Null Ability Config!");
			return false;
		}
		

		return true;
	}

	public void Show(Transform parent, bool shareInstances = true)
	{
		if (prefab == null && config == null)
		{
			Debug.LogError("Null Config or Prefab!");
			return;
		}
		// With shareInstances false, every Show spawns a new instance and replaces the stored one.
		if (instance == null || !shareInstances)
		{
			Spawn(parent);
		}
		if (fxController == null)
		{
			Debug.LogError("Null FX Controllers!");
			return;
		}
		fxController.Show();
	}

	public void Hide(Transform parent, bool destroyInstance = false)
	{
		// Spawning first gives Hide an FX controller to act on.
		if (instance == null)
		{
			Spawn(parent);
		}
		if (fxController == null)
		{
			Debug.LogError("Null Toggles!");
			return;
		}
		fxController.Hide();
		if (destroyInstance)
		{
			RaceController race = RaceController.Instance;
			if (race == null)
			{
				Debug.LogError("Null Race Controller!");
				return;
			}
			// Returned to the pool at once; clearing both references makes the next Show spawn
			// afresh.
			race.instanceGroup.Recycle(instance, 0f);
			instance = null;
			fxController = null;
		}
	}

	public Ability Copy()
	{
		// The copy starts with the config's full charge count, not with this one's remaining
		// charges.
		if (config == null)
		{
			Debug.LogError("Null Config!");
			return null;
		}
		return new Ability(config);
	}

	public bool IsVisible
	{
		get
		{
			if (instance == null)
			{
				return false;
			}
			if (fxController == null)
			{
				return false;
			}
			return fxController.gameObject.activeInHierarchy;
		}
	}

	void Spawn(Transform parent)
	{
		RaceController race = RaceController.Instance;
		// Without a RaceController nothing is spawned, so Show and Hide then log a missing FX
		// controller.
		if (race != null)
		{
			if (prefab == null && config != null)
			{
				prefab = config.prefab;
			}
			instance = race.instanceGroup.Spawn(prefab);
			fxController = instance.GetComponent<FXController>();
			instance.transform.parent = parent;
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localRotation = Quaternion.identity;
		}
	}
}
