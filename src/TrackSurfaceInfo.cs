/*
 * Plain data holder pairing a position with a rotation for a point on the track surface.
 */
using UnityEngine;

public class TrackSurfaceInfo
{
	
	public Vector3 position;
	public Quaternion rotation;
	
	public TrackSurfaceInfo (Vector3 position, Quaternion rotation)
	{
		this.position = position;
		this.rotation = rotation;
	}
}
