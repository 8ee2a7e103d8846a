/*
 * Base asset for a powerup. It holds shared tuning such as charge count, hardpoint id, prefab and
 * the AI reuse delay range, plus an abstract Execute coroutine that Ability runs on the racer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class AbilityConfig : ScriptableObject
{
	public FXHardpoint.ID				id								= FXHardpoint.ID.AbilityTurbo;
	public GameObject					prefab;
	public int							charges							= 1;
	public float						aiTimeoutMin					= .5f;
	public float						aiTimeoutMax					= 1.5f;
	public Ability						ability;
	public string						spriteName;
	public AudioClip					fxAudio;
	
	public abstract IEnumerator Execute(Racer racer, Ability ability);

	public static float					aiTimeoutDefault				= 5f;
}
