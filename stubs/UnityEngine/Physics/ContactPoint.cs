// Stand-in for UnityEngine.ContactPoint (Unity 4 engine): one contact of a Collision (never produced by the stand-in).
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}
}
