using UnityEngine;

/// <summary>
/// The ability button: shows the icon of the ability the player holds, and uses it when tapped.
/// (The keyboard, controller and soft action buttons reach the ability through DeviceControls.)
/// </summary>
public class AbilityHUD : BaseHUD
{
	public UISprite icon;

	void Update()
	{
		Racer player = RaceController.Instance.Player;
		Ability ability = player != null ? player.config.GetPowerupAbility() : null;

		icon.gameObject.SetActive(ability != null);
		if(ability != null)
		{
			icon.spriteName = ability.config.spriteName;
		}
	}

	public void UseAbility()
	{
		Racer player = RaceController.Instance.Player;
		if(player != null && RaceController.Instance.state == RaceControllerState.Racing)
		{
			player.ActivateAbility();
		}
	}

	void OnClick()
	{
		UseAbility();
	}
}
