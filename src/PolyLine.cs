/*
 * Keeps a polyline as a point list with a parallel list of running distances, so points can be
 * found by arc length; SetPoints must fill both lists before any query, and GetPointAtDistance
 * binary-searches the distances through GetIndexBeforeDistance and interpolates inside the segment
 * it finds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using QuateTix;

[Serializable]
public class PolyLine {
	[SerializeField] protected float totalLength;
	[SerializeField] protected List<Vector3> points = new List<Vector3>();
	[SerializeField] protected List<float> lengths = new List<float>();

	public int PointCount
	{
		get { return points.Count; }
	}
	
    public float CurveLength
    {
    	get { return totalLength; }
    }
 
	/// <summary>
	/// Points (0,0,0), (3,0,0), (3,4,0) give lengths 0, 3, 7 and CurveLength 7; a single point
	/// gives lengths {0}, and an empty list throws at points[0].
	/// </summary>
	public void SetPoints(List<Vector3> points)
	{
		this.points = new List<Vector3>(points);
		lengths = new List<float>();
		float curveLength = 0;
		Vector3 thisPoint = points[0];
		Vector3 lastPoint = thisPoint;
		lengths.Add(curveLength);
		for (var i = 1 ; i < points.Count; i++)
		{
			lastPoint = thisPoint;
			thisPoint = points[i];
			curveLength += (thisPoint - lastPoint).magnitude;
			lengths.Add(curveLength);
		}
		totalLength = curveLength;
    }
    
    public List<Vector3> GetPoints( )
    {
    	return new List<Vector3>( points );
    }
    
    public List<float> GetDistances( )
    {
    	return new List<float>( lengths );
    }
    
	public Vector3 GetPointAtDistance(float distance)
	{
        int ix = GetIndexBeforeDistance( distance );
        if (ix == points.Count - 1) {
            return points.GetLast();
        }
        float del = lengths[ix];		
        // Fraction within the segment; for lengths 5 and 7 and distance 6 this gives 0.5. Two
        // coincident points make a segment of length zero, which gives its first point.
        float segment = lengths[ix + 1] - del;
        float fraction = segment == 0 ? 0 : (distance - del) / segment;
        return Vector3.Lerp(points[ix], points[ix + 1], fraction);
	}
	
	public float GetDistanceAtIndex( int index )
	{
		return lengths[index];
	}

	/// <summary>
	/// An exact hit returns its index, a distance between two entries returns the lower one,
	/// anything below lengths[0] gives 0 and anything past the end gives the last index. With
	/// lengths 0, 3, 7 and distance 5, middle 1 (3 &lt; 5) moves the start to 2, then middle 2 (7
	/// &gt; 5) sees lengths[1] &lt; 5 and returns 1. An endIndex below 1 means the last entry.
	/// </summary>
	public int GetIndexBeforeDistance( float distance, int startIndex = -1, int endIndex = -1)
    {
        float find = distance;
        startIndex = (startIndex < 0) ? 0 : startIndex;           
        endIndex = (endIndex < 1)? lengths.Count - 1 : endIndex;
        
        int middleIndex;
        while (startIndex <= endIndex)
        {
            middleIndex = (startIndex + endIndex) / 2;
   
            if (lengths[middleIndex] < find)
            { startIndex = middleIndex + 1;
            } 
            else if ( lengths[middleIndex] > find)
            { 
            	if (middleIndex == 0) { 
            		return 0;
            	}
            	if (lengths[middleIndex-1] < find) {
            		return middleIndex-1;
            	}
            	endIndex = middleIndex - 1;
            }
            else if (object.Equals(lengths[middleIndex], find))
            { 
            	return middleIndex;
            }
        }
        return Mathf.Max(0, (startIndex -1));
    }

	
}
