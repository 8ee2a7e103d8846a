using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rubber-band skill for the AI racers. Each group aims at a spot relative to the player (Front
/// well ahead, Middle a little ahead, Back behind, Close beside). An AI behind its spot gets a
/// positive skill, up to 1 at catchUpDistance or more behind it; one ahead of its spot gets a
/// negative one, down to -1. AIControls turns the skill into engine speed.
/// </summary>
public class AIRaceScript
{
	public float frontOffset = 40f;
	public float middleOffset = 10f;
	public float backOffset = -30f;
	public float closeOffset = 0f;
	public float catchUpDistance = 50f;

	private Racer player;
	private List<Racer> racers = new List<Racer>();
	private readonly Dictionary<Racer, float> targetNormals = new Dictionary<Racer, float>();

	public void Init(Racer player, List<Racer> racers)
	{
		this.player = player;
		this.racers = racers;
		targetNormals.Clear();
	}

	public void Update(Racer player, AbstractEvent ev)
	{
		this.player = player;
		foreach (Racer racer in racers)
		{
			if (racer != player)
			{
				targetNormals[racer] = ComputeTargetNormal(racer);
			}
		}
	}

	public float GetTargetNormal(Racer racer)
	{
		float normal;
		if (targetNormals.TryGetValue(racer, out normal))
		{
			return normal;
		}
		return ComputeTargetNormal(racer);
	}

	private float ComputeTargetNormal(Racer racer)
	{
		if (player == null || racer == player)
		{
			return 0f;
		}
		float target = player.RaceDistance + GetOffset(racer.config.group);
		return Mathf.Clamp((target - racer.RaceDistance) / catchUpDistance, -1f, 1f);
	}

	private float GetOffset(AIGroup group)
	{
		switch (group)
		{
			case AIGroup.Front:
				return frontOffset;
			case AIGroup.Middle:
				return middleOffset;
			case AIGroup.Back:
				return backOffset;
			default:
				return closeOffset;
		}
	}
}
