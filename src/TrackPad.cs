/*
 * Component, active in edit mode too, that only stores deform curves, a decal, widths and offsets.
 */
using UnityEngine;


[ExecuteInEditMode]
public class TrackPad : MonoBehaviour
{
	public MeshDeformCurve baseDeform;
	public MeshDeformCurve lightDeform;
	public StaticDecal decal;

	public float baseDeformWidth = 1f;
	public float lightDeformWidth = 1f;

	public float lightScaleY = 1f;

	public float baseOffsetY = 0f;
	public float lightOffsetY = 0f;
}
