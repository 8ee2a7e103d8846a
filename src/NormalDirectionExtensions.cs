/*
 * Negates a vector when the direction is Flipped, and otherwise returns it unchanged.
 */
using UnityEngine;

public static class NormalDirectionExtensions
{
	public static Vector3 Apply(this NormalDirection direction, Vector3 v)
	{
		return direction == NormalDirection.Flipped ? -v : v;
	}
}
