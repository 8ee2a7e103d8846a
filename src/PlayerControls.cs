using UnityEngine;

/// <summary>
/// Player input: while its object is active it binds to the race's player racer and registers with
/// it. It drives only while the race is on: full thrust by default, the steering (and any braking)
/// from UpdateInput.
/// </summary>
public class PlayerControls : BaseControls
{
	protected Racer player;

	protected virtual void OnDisable()
	{
		if (player)
		{
			player.DeregisterInput(this);
		}
		player = null;
	}

	protected virtual void Update()
	{
		RaceController race = RaceController.Instance;
		if (!player && race != null && race.Player != null)
		{
			player = race.Player;
			player.RegisterInput(this);
		}

		if (!player || race.state != RaceControllerState.Racing)
		{
			inputSteer = 0f;
			inputThrust = 0f;
			return;
		}

		inputThrust = 1f;
		UpdateInput();
	}

	protected virtual void UpdateInput()
	{
	}
}
