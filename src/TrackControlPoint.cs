using System;
using System.Collections.Generic;

// One stretch of the track: its surface and the track points sampled along it by Track.
[Serializable]
public class TrackControlPoint
{
	public TrackSurface surface;

	[NonSerialized]
	internal List<TrackPointInfo> points = new List<TrackPointInfo>();

	public TrackControlPoint()
	{
	}

	public TrackControlPoint(TrackSurface surface)
	{
		this.surface = surface;
	}

	public TrackSurface Surface
	{
		get { return surface; }
	}

	public TrackPointInfo FirstPoint
	{
		get { return points[0]; }
	}

	public TrackPointInfo LastPoint
	{
		get { return points[points.Count - 1]; }
	}
}
