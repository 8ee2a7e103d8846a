/*
 * Holds a position with forward and up directions. It can copy them onto a Transform in world or
 * local space, convert them into a transform's local space, or rotate the directions.
 */
using UnityEngine;


[System.Serializable]
public class VectorTransform
{
	public VectorTransform()
	{

	}

	public VectorTransform(Vector3 position, Vector3 up, Vector3 forward)
	{
		this.position = position;
		this.up = up;
		this.forward = forward;
	}

	public Vector3 position;
	public Vector3 up;
	public Vector3 forward;

	public void ApplyToTransform(Transform transform)
	{
		transform.position = position;
		transform.rotation = Quaternion.LookRotation(forward, up);
	}

	public void ApplyToLocalTransform(Transform transform)
	{
		transform.localPosition = position;
		transform.localRotation = Quaternion.LookRotation(forward, up);
	}

	public void InverseTransform(Transform transform)
	{
		// Position is converted as a point, while forward and up are converted as directions,
		// unaffected by the transform's position.
		position = transform.InverseTransformPoint(position);
		forward = transform.InverseTransformDirection(forward);
		up = transform.InverseTransformDirection(up);
	}

	public void Rotate(Vector3 eulerAngles)
	{
		Rotate(Quaternion.Euler(eulerAngles));
	}

	public void Rotate(Quaternion rotation)
	{
		// Only the directions turn; the position stays where it is.
		forward = rotation * forward;
		up = rotation * up;
	}
}
