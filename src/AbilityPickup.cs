using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A power-up box: a racer holding no power-up gets one drawn from the abilities the settings give
/// its race position (front, middle or back).
/// </summary>
public class AbilityPickup : Collectable
{
	protected override void Apply(Racer racer)
	{
		if (racer.config.HasPowerup)
		{
			return;
		}

		List<AbilityConfig> abilities = ServiceManager.Settings.GetPositionAbilityList(racer.PositionInRace, RaceController.Instance.currentEvent);
		if (abilities.Count > 0)
		{
			racer.config.SetPowerupAbility(abilities[Random.Range(0, abilities.Count)]);
		}
	}
}
