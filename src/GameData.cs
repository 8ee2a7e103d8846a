/*
 * GameData compares by reference only: two instances are equal only if they are the same object,
 * matching the reference-based hash.
 */
using UnityEngine;
using System;


[System.Serializable]
public class GameData : IEquatable<GameData>
{

	

	
	
	public override bool Equals(object other)
	{
		return this == other as GameData;
	}

	
	public bool Equals(GameData other)
	{
		return this == other;
	}
	

	
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
	
	public static bool operator == (GameData a, GameData b)
	{
		if(System.Object.ReferenceEquals(a, b))
			return true;

		return false;
	}
	
	public static bool operator != (GameData a, GameData b)
	{
		return !(a == b);
	}
	
	/// <summary>
	/// Truthy for any non-null instance.
	/// </summary>
	public static implicit operator bool (GameData exists)
	{
		return exists != null;
	}

}
