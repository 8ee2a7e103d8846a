using UnityEngine;
using System.Collections;

/// <summary>
/// A pick-up on the track. A racer takes it when its collection trigger (the coin collider, which
/// a magnet enlarges) reaches it: the racer is told through Racer.Collect, the pick-up applies its
/// gift and hides, coming back after respawnTime (never when that is negative).
/// </summary>
public abstract class Collectable : MonoBehaviour
{
	public float respawnTime = 10f;

	public bool isAvailable { get; private set; }

	protected virtual void OnEnable()
	{
		SetAvailable(true);
	}

	void OnTriggerEnter(Collider other)
	{
		if (!isAvailable)
		{
			return;
		}

		Racer racer = other.FindComponentInParents<Racer>();
		if (racer == null || racer.isGhost || other != racer.coinCollider)
		{
			return;
		}

		SetAvailable(false);
		racer.Collect(this);
		Apply(racer);

		if (respawnTime >= 0f)
		{
			StartCoroutine(Respawn());
		}
	}

	protected abstract void Apply(Racer racer);

	private IEnumerator Respawn()
	{
		yield return new WaitForSeconds(respawnTime);
		SetAvailable(true);
	}

	private void SetAvailable(bool available)
	{
		isAvailable = available;
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = available;
		}
	}
}
