using UnityEngine;

/// <summary>
/// A coin: the player's pick-ups count into the race's coins and score.
/// </summary>
public class Coin : Collectable
{
	public int value = 1;
	public int score = 10;

	protected override void Apply(Racer racer)
	{
		if (!racer.isPlayer)
		{
			return;
		}

		RaceState.current.coins += value;
		RaceController.Instance.currentEvent.IncrementCurrentScore(score, RewardDescriptors.CoinCollect);
	}
}
