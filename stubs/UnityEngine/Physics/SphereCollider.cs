// Stand-in for UnityEngine.SphereCollider (Unity 4 engine): a sphere (center, radius) scaled by the largest axis of the transform's scale.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
		internal float worldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds { get { float r = worldRadius; return new Bounds(worldCenter, new Vector3(r, r, r) * 2f); } }

		internal override Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 c = worldCenter, d = point - c;
			float r = worldRadius;
			return d.sqrMagnitude <= r * r ? point : c + d.normalized * r;
		}

		// A ray starting inside the sphere does not hit it, as in Unity.
		internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 c = worldCenter, m = origin - c;
			float r = worldRadius;
			float b = Vector3.Dot(m, direction), cc = Vector3.Dot(m, m) - r * r;
			if (cc <= 0f || b > 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			distance = -b - Mathf.Sqrt(disc);
			normal = (origin + direction * distance - c).normalized;
			return true;
		}
	}
}
