/*
 * Describes a sampled point on the track: its control point index, segment, curve time, distance
 * along the track, frame vectors and lap. Points are ordered by distance through the < and >
 * operators and through Comparer, while the segment-position properties look up Track.Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class TrackPointInfo
{
	public int index;
	public int segment;
	public float time;
	public float distance;
	public Vector3 position;
	public Vector3 forward;
	public Vector3 up;
	public int lap;
	
	//just used as a cache
	internal int closestSegment = -1;
	internal float closestTime = -1;
	
	public TrackPointInfo (int index,int segment,float time,float distance,Vector3 position,Vector3 forward, Vector3 up)
	{
		this.index = index;
		this.segment = segment;
		this.time = time;
		this.distance = distance;
		this.position = position;
		this.forward = forward;
		this.up = up;
		this.lap = 0;
	}
	
	public float this [int i]
	{
		get { return position[i];}
		set {position[i] = value;}
	}
	
	/// <summary>
	/// The copy resets lap to 0 and leaves the closest-segment cache at -1.
	/// </summary>
	public TrackPointInfo Copy()
	{
		return new TrackPointInfo(index,segment,time,distance,position,forward,up);
	}
	
	
	/// <summary>
	/// Returns the angle of normal around forward, measured from -up and scaled to the range 0 to
	/// 1. For example, a normal equal to -up gives atan2(0,1) = 0, which maps to 0.5.
	/// </summary>
	public float GetRotation(Vector3 normal)
	{
		float sin = Vector3.Dot(normal,Vector3.Cross(-up,forward));
		float cos = Vector3.Dot(normal,-up);
		return Mathf.Atan2(sin,cos)/Mathf.PI*0.5f+0.5f;
	}
	
	public static TrackPointInfo Lerp(TrackPointInfo a, TrackPointInfo b, float t)
	{

		return null;
	}
	
	/// <summary>
	/// Reference equality: this is true only for the exact instance stored on the control point.
	/// </summary>
	public bool IsFirstSegmentPoint {get{return this == Track.Instance.controlPoints[index].FirstPoint;}}
	
	public bool IsLastSegmentPoint {get{return this == Track.Instance.controlPoints[index].LastPoint;}}
	
	public bool IsFirstControlPoint {get{return index == 0;}}
	
	public bool IsLastControlPoint {get{return index == Track.Instance.controlPoints.Length -1;}}
	
	
	
	public override string ToString ()
	{
		return string.Format ("[i:{0}, s:{1}, pos:{2}]", index, segment, position);
	}
	
	
	/// <summary>
	/// A null point sorts before any point.
	/// </summary>
	public static bool operator <(TrackPointInfo a, TrackPointInfo b)
	{
		if(a==null && b ==null) return false;
		if(a == null) return true;
		if(b == null) return false;
		return a.distance < b.distance;
	}
	
	/// <summary>
	/// Defined as not-less, so equal distances also count as greater.
	/// </summary>
	public static bool operator >(TrackPointInfo a, TrackPointInfo b)
	{
		return !(a<b);
	}
	
	
	public class Comparer : IComparer<TrackPointInfo>
	{
		public int Compare(TrackPointInfo a, TrackPointInfo b)
		{
			// Equal distances are caught first, so the a > b check below only separates strictly
			// different distances.
			if(System.Object.Equals(a.distance,b.distance)) return 0;
			if(a > b) return 1;
			return -1;
		}
	}
}
