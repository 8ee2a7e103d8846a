// Stand-in for UnityEngine.Physics (Unity 4 engine): fixed-step integration of rigidbodies, trigger messages, raycasts and overlap queries.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

		/// <summary>
		/// Always false here, whatever the layers; Unity returns the pair's setting from the layer
		/// collision matrix or IgnoreLayerCollision.
		/// </summary>
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return false; }

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			if (direction == Vector3.zero) return false;
			direction = direction.normalized;
			bool found = false;
			foreach (Collider c in LiveColliders(layerMask))
			{
				float d;
				Vector3 normal;
				if (!c.Raycast(origin, direction, out d, out normal) || d > distance || (found && d >= hitInfo.distance)) continue;
				found = true;
				hitInfo = new RaycastHit { point = origin + direction * d, normal = normal, distance = d, collider = c };
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			var found = new List<Collider>();
			foreach (Collider c in LiveColliders(layerMask))
				if ((c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) found.Add(c);
			return found.ToArray();
		}

		static List<Collider> LiveColliders(int layerMask)
		{
			var list = new List<Collider>();
			foreach (GameObject go in GameObject.All)
			{
				if (!go.isLive || ((1 << go.layer) & layerMask) == 0) continue;
				foreach (Collider c in go.GetComponents<Collider>())
					if (c.enabled) list.Add(c);
			}
			return list;
		}

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			touching.Clear();
		}

		/// <summary>
		/// This step only moves bodies and raises trigger messages. Unlike Unity, solid colliders
		/// never push bodies apart and no OnCollision messages are sent, so bodies pass through
		/// each other.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Collider> colliders = LiveColliders(AllLayers);
			foreach (GameObject go in GameObject.All)
			{
				if (!go.isLive) continue;
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null) body.Integrate(dt);
			}
			UpdateTriggers(colliders);
		}

		// Unity raises trigger messages for a pair when at least one is a trigger and at least one has a rigidbody.
		static void UpdateTriggers(List<Collider> colliders)
		{
			int n = colliders.Count;
			var bodies = new Rigidbody[n];
			var withBody = new List<int>();
			for (int i = 0; i < n; i++)
			{
				Rigidbody body = colliders[i].attachedRigidbody;
				if (body != null) { bodies[i] = body; withBody.Add(i); }
			}

			var now = new Dictionary<long, Collider[]>();
			foreach (int i in withBody)
			{
				for (int j = 0; j < n; j++)
				{
					if (j == i || (bodies[j] != null && j < i) || ReferenceEquals(bodies[i], bodies[j])) continue;
					Collider a = colliders[i], b = colliders[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (!Overlap(a, b)) continue;
					if (a.GetInstanceID() > b.GetInstanceID()) { Collider t = a; a = b; b = t; }
					now[((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID()] = new[] { a, b };
				}
			}

			var events = new List<KeyValuePair<string, Collider[]>>();
			foreach (var pair in touching)
			{
				Collider[] p = pair.Value;
				if (!now.ContainsKey(pair.Key) && p[0] && p[1] && p[0].gameObject && p[1].gameObject)
					events.Add(new KeyValuePair<string, Collider[]>("OnTriggerExit", p));
			}
			foreach (var pair in now)
				events.Add(new KeyValuePair<string, Collider[]>(touching.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter", pair.Value));
			touching = now;

			foreach (var e in events)
			{
				Send(e.Value[0], e.Value[1], e.Key);
				Send(e.Value[1], e.Value[0], e.Key);
			}
		}

		static void Send(Collider self, Collider other, string message)
		{
			if (!self) return;
			GameObject go = self.gameObject;
			if (go && go.isLive) go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body && body.gameObject != go && body.gameObject.isLive) body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a is SphereCollider sa) return (b.ClosestPoint(sa.worldCenter) - sa.worldCenter).sqrMagnitude <= sa.worldRadius * sa.worldRadius;
			if (b is SphereCollider sb) return (a.ClosestPoint(sb.worldCenter) - sb.worldCenter).sqrMagnitude <= sb.worldRadius * sb.worldRadius;
			if (a is BoxCollider ba && b is BoxCollider bb) return BoxesOverlap(ba, bb);
			return a.bounds.Intersects(b.bounds);
		}

		// Separating axis test between two oriented boxes.
		static bool BoxesOverlap(BoxCollider a, BoxCollider b)
		{
			Vector3[] A = a.axes, B = b.axes;
			float[] ha = a.halfExtents, hb = b.halfExtents;
			Vector3 t = b.worldCenter - a.worldCenter;
			var tests = new List<Vector3>(A);
			tests.AddRange(B);
			foreach (Vector3 u in A)
				foreach (Vector3 v in B)
					tests.Add(Vector3.Cross(u, v));
			foreach (Vector3 l in tests)
			{
				if (l.sqrMagnitude < 1e-10f) continue;
				float ra = 0f, rb = 0f;
				for (int i = 0; i < 3; i++)
				{
					ra += Mathf.Abs(Vector3.Dot(A[i], l)) * ha[i];
					rb += Mathf.Abs(Vector3.Dot(B[i], l)) * hb[i];
				}
				if (Mathf.Abs(Vector3.Dot(t, l)) > ra + rb) return false;
			}
			return true;
		}
	}
}
