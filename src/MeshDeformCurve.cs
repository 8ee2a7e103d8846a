using UnityEngine;

// Bends a straight source mesh along a curve in this object's space: a vertex's z (from the mesh's
// lowest to its highest z) becomes the distance along the curve, its x a sideways offset times
// width and its y a height times scaleY, raised by offsetY. TrackPad holds two of these.
[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
public class MeshDeformCurve : MonoBehaviour
{
	public Mesh sourceMesh;
	public PolyCurve curve = new PolyCurve();
	public float width = 1f;
	public float scaleY = 1f;
	public float offsetY = 0f;

	public void UpdateMesh()
	{
		curve.UpdatePoints(transform);
		Vector3[] source = sourceMesh.vertices;
		float minZ = float.MaxValue, maxZ = float.MinValue;
		foreach (Vector3 v in source)
		{
			minZ = Mathf.Min(minZ, v.z);
			maxZ = Mathf.Max(maxZ, v.z);
		}

		float length = curve.CurveLength;
		float step = length * 0.001f;
		Vector3[] bent = new Vector3[source.Length];
		for (int i = 0; i < source.Length; i++)
		{
			Vector3 v = source[i];
			float distance = maxZ > minZ ? (v.z - minZ) / (maxZ - minZ) * length : 0f;
			Vector3 centre = transform.InverseTransformPoint(curve.GetPointAtDistance(distance));
			Vector3 ahead = transform.InverseTransformPoint(curve.GetPointAtDistance(Mathf.Min(distance + step, length)));
			Vector3 behind = transform.InverseTransformPoint(curve.GetPointAtDistance(Mathf.Max(distance - step, 0f)));
			Vector3 forward = (ahead - behind).normalized;
			Vector3 side = Vector3.Cross(Vector3.up, forward).normalized;
			Vector3 up = Vector3.Cross(forward, side);
			bent[i] = centre + side * (v.x * width) + up * (v.y * scaleY + offsetY);
		}

		Mesh mesh = new Mesh();
		mesh.name = sourceMesh.name + " Deformed";
		mesh.vertices = bent;
		mesh.uv = sourceMesh.uv;
		mesh.triangles = sourceMesh.triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		GetComponent<MeshFilter>().sharedMesh = mesh;
	}
}
