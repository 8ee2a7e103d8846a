using UnityEngine;

/// <summary>
/// Fallback player input straight from the keys, for when no input device is set up: the arrow
/// keys steer, the down arrow brakes and space fires the held power-up.
/// </summary>
public class DefaultControls : PlayerControls
{
	protected override void UpdateInput()
	{
		inputSteer = (Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f);

		if (Input.GetKey(KeyCode.DownArrow))
		{
			inputThrust = -1f;
		}

		if (Input.GetKeyDown(KeyCode.Space))
		{
			player.ActivateAbility();
		}
	}
}
