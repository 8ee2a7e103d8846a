using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class WaypointController : MonoBehaviour {
	
	public Color gizmoColor = new Color(1,0,0,1);
	public bool alwaysShowGizmos = false;

	[SerializeField]
	public List<Waypoint> waypoints;
	/// <summary>
	/// Whichever instance wakes last becomes Instance.
	/// </summary>
	public static WaypointController Instance {get; private set;}
	void Awake()
	{
		Instance = this;	
		// Keeps the list non-null for the lookups below.
		if(waypoints == null)
		{
			waypoints = new List<Waypoint>();
		}
	}
	
	/// <summary>
	/// Returns the waypoint that is nearest to the specified point on the track
	/// </summary>
	public Waypoint FindNearest(Vector3 point)
	{
		Track track = Track.Instance;
		if(track==null) track = FindObjectOfType<Track>();
		if(track==null) return null;
		TrackPointInfo tp = track.FindNearestTrackPoint(point);
		// Picks the first waypoint at or past the nearest track point's distance, not the closest
		// one in space.
		return GetNext(tp.distance);
	}
	

	
	/// <summary>
	/// Returns the next waypoint in the list - infinitely looping.
	/// </summary>
	public Waypoint GetNext(float distance)
	{

		foreach(Waypoint w in waypoints)
		{
			// Relies on waypoints being sorted by rising distance. At 40, with waypoints at 10 and
			// 50, this returns 50.
			if(System.Object.Equals(w.point.distance,distance) || w.point.distance > distance) return w;
		}
		// A distance past the last waypoint wraps to the first.
		return waypoints.GetFirst();
	}

	
	/// <summary>
	/// Gets the previous and next waypoints at a specific distance.
	/// </summary>
	/// <param name="distance"></param>
	/// <param name="prev"></param>
	/// <param name="next"></param>
	public void GetPrevNext(float distance, out Waypoint prev, out Waypoint next)
	{
		// An empty list throws here. At or before the first waypoint, prev and next are both the
		// first. Past the last, prev is the last and next wraps to the first.
		next = prev = waypoints[0];
		foreach(Waypoint w in waypoints)
		{
			if(System.Object.Equals(w.point.distance, distance) || w.point.distance > distance)
			{
				next = w;
				break;
			}
			prev = w;
		}
	}
	
	/// <summary>
	/// Returns the next waypoint in the list - infinitely looping.
	/// </summary>
	/// <param name="current">Current.</param>
	public Waypoint GetNext(Waypoint current)
	{
		return GetNext(current.point.distance);
	}
	
	/// <summary>
	/// Returns the previous waypoint in the circular sequence.
	/// </summary>
	public Waypoint GetPrevious(float distance)
	{

		for(int i=waypoints.Count-1; i >= 0;i--)
		{
			Waypoint w = waypoints[i];
			// Strictly below, so a waypoint exactly at distance is skipped. At or before the first
			// waypoint this wraps to the last.
			if(w.point.distance< distance) return w;
		}
		return waypoints.GetLast();
	}

	/// <summary>
	/// Returns the previous waypoint in the circular sequence.
	/// </summary>
	public Waypoint GetPrevious(Waypoint current)
	{
		return GetPrevious(current.point.distance);
	}
	
}
