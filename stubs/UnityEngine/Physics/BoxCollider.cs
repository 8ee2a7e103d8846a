// Stand-in for UnityEngine.BoxCollider (Unity 4 engine): a box (center, size) oriented and scaled with its transform.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
		internal float[] halfExtents
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new[] { Mathf.Abs(size.x * s.x) * 0.5f, Mathf.Abs(size.y * s.y) * 0.5f, Mathf.Abs(size.z * s.z) * 0.5f };
			}
		}
		internal Vector3[] axes
		{
			get { Quaternion q = transform.rotation; return new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward }; }
		}

		public override Bounds bounds
		{
			get
			{
				Vector3[] a = axes;
				float[] h = halfExtents;
				Vector3 e = Vector3.zero;
				for (int i = 0; i < 3; i++) e += new Vector3(Mathf.Abs(a[i].x), Mathf.Abs(a[i].y), Mathf.Abs(a[i].z)) * h[i];
				return new Bounds(worldCenter, e * 2f);
			}
		}

		internal override Vector3 ClosestPoint(Vector3 point)
		{
			Vector3[] a = axes;
			float[] h = halfExtents;
			Vector3 c = worldCenter, d = point - c, q = c;
			for (int i = 0; i < 3; i++) q += a[i] * Mathf.Clamp(Vector3.Dot(d, a[i]), -h[i], h[i]);
			return q;
		}

		// Slab test in the box's frame; a ray starting inside the box does not hit it, as in Unity.
		internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3[] a = axes;
			float[] h = halfExtents;
			Vector3 m = origin - worldCenter;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = Vector3.Dot(m, a[i]), d = Vector3.Dot(direction, a[i]);
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (Mathf.Abs(o) > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - o) / d, t2 = (h[i] - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = d > 0f ? -1f : 1f; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0f) return false;
			distance = tmin;
			normal = a[axis] * sign;
			return true;
		}
	}
}
