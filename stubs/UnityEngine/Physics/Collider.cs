// Stand-in for UnityEngine.Collider (Unity 4 engine): base of the shapes that Physics tests for triggers, raycasts and overlaps.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// Shape queries in world space; the base shape is empty.
		internal virtual Vector3 ClosestPoint(Vector3 point) { return new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity); }
		internal virtual bool Raycast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			return false;
		}
	}
}
