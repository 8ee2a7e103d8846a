/*
 * Turns an editable list of control points into a sampled curve: UpdatePoints builds cubic Bézier
 * segments from the points, tension and parent transform, samples each one adaptively, appends the
 * last control point mapped through parent.TransformPoint and hands the whole list to the
 * inherited SetPoints, which rebuilds the distance table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using QuateTix;

[Serializable]
public class PolyCurve : PolyLine {
    [SerializeField] public float tension = 0.5f;
    
	[SerializeField] public float subdivisionAngle = 5;
 
   [SerializeField] public List<Vector3> controlPoints = new List<Vector3>();
 
	public PolyCurve()
	{
		Init();
	}
	
	public int PointCount
	{
		get { return points.Count; }
	}
 
	public void Init()
	{
		controlPoints = new List<Vector3>();
		controlPoints.Add(Vector3.zero);
		controlPoints.Add(Vector3.forward * 2);
	}
    
    public void UpdatePoints( Transform parent )
    {
    	if (controlPoints.Count < 1){
			Init();
		}
    	
    	List<Vector3> curvePoints = new List<Vector3>();
    	List<CubicBezier> curves = MathUtility.MakePolylineCurves( this.controlPoints, this.tension, parent );
    	
    	foreach (CubicBezier curve in curves){
			// Samples come back as Vector4 and are narrowed to Vector3 by Unity's implicit
			// conversion, which drops w.
			List<Vector4> points = curve.GetAdaptivePointList( 0.01f, 100, subdivisionAngle );
			foreach (var p in points){
				curvePoints.Add( p );    					
			}
    	}
    	// add the last point
    	curvePoints.Add( parent.TransformPoint( controlPoints.GetLast() ) );
    	SetPoints( curvePoints );
    }
    
 
 }
