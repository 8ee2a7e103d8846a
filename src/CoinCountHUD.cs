using UnityEngine;

/// <summary>
/// Shows the coins collected in this race.
/// </summary>
public class CoinCountHUD : BaseHUD
{
	public ControlNumberLabel coinLabel;

	private int shownCoins = -1;

	void Update()
	{
		int coins = RaceState.current.coins;
		if(coins != shownCoins)
		{
			shownCoins = coins;
			coinLabel.value = coins;
		}
	}
}
