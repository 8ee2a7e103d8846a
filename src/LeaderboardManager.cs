/*
 * Plain data types for a downloaded leaderboard and its entries, each with a copy constructor that
 * makes an independent duplicate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Leaderboard
{
	public League league;
	public AbstractEvent leagueEvent;

	/// <summary>
	/// Null until a load fills it. The Google Play backend stores Time.time here, the seconds since
	/// the game started.
	/// </summary>
	public float? lastSync;

	// playerId lookup table
	public Dictionary<string, LeaderboardEntry> entries;

	public Leaderboard() 
	{ 

	}

	/// <summary>
	/// Deep copy: each entry is duplicated. The source must have non-null entries, or the loop
	/// throws.
	/// </summary>
	public Leaderboard(Leaderboard other)
	{
		this.league = other.league;
		this.leagueEvent = other.leagueEvent;
		this.lastSync = other.lastSync;

		entries = new Dictionary<string, LeaderboardEntry>();
		foreach(var kvp in other.entries)
		{
			this.entries.Add(kvp.Key, new LeaderboardEntry(kvp.Value));
		}
	}
}

[Serializable]
public class LeaderboardEntry
{
	public string playerId;
	public bool isFriend;
	public int rank;
	public float value;

	public LeaderboardEntry() { }

	public LeaderboardEntry(LeaderboardEntry other)
	{
		this.playerId = other.playerId;
		this.isFriend = other.isFriend;
		this.rank = other.rank;
		this.value = other.value;
	}
}
