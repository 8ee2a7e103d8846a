/*
 * Records one finished event run and maps its normal score onto the event's victory tiers.
 */
using UnityEngine;

[System.Serializable]
public class EventResult
{
	public AbstractEvent leagueEvent;
	public League league;
	public bool wasQuit;
	public int score;
	public string resultString;
	public float normal;
	public float leaderboardValue;

	public VictoryCondition.ResultTier tier
	{
		get
		{
			return leagueEvent.victory.GetTier (normal);
		}
	}

	public EventResultType result
	{
		get
		{
			// Quitting always counts as Runnerup, whatever the score.
			return wasQuit ? EventResultType.Runnerup : leagueEvent.victory.GetTier (normal).result;
		}
	}
}
