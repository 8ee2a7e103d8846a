/*
 * Defines a league: its vehicle class, scene, reward, events and achievements. The two properties
 * ask ProfileManager for each event's saved result to decide whether the league is complete or has
 * three stars on every event.
 */
using UnityEngine;
using System.Collections.Generic;

public class League : ScriptableObject
{
	public string id;
	public Color colour;
	public VehicleClass vehicleClass;
	public bool isComingSoon;
	public string title;
	public string scene;
	public bool unlocked;
	public bool isDefault;

	public Reward reward;
	
	public List<AbstractEvent> events = new List<AbstractEvent>();

	public Achievement allStarsAchievement;
	public Achievement completeAchievement;

	public bool isComplete
	{
		get
		{
			// A league with no events is never complete.
			if (events == null || events.Count == 0)
			{
				return false;
			}
			foreach( var leagueEvent in events)
			{
				var result = ProfileManager.GetEventResult(this, leagueEvent);
				// An event that was never played, or was finished only as Runnerup, blocks
				// completion.
				if (!result.HasValue || result.Value == EventResultType.Runnerup)
				{
					return false;
				}
			}
			return true;
		}
	}

	public bool allEventsThreeStars
	{
		get
		{
			if (events == null || events.Count == 0)
			{
				return false;
			}
			foreach(var leagueEvent in events)
			{
				var result = ProfileManager.GetEventResult(this, leagueEvent);
				// Every event needs a saved ThreeStar result; a missing result fails the check.
				if (!result.HasValue || result.Value != EventResultType.ThreeStar)
				{
					return false;
				}
			}
			return true;
		}
	}
}
