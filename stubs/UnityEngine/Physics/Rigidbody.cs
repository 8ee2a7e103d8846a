// Stand-in for UnityEngine.Rigidbody (Unity 4 engine): a body whose forces, gravity and drag Physics.Step integrates each fixed step.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		public bool isKinematic;
		public bool useGravity = true;
		/// <summary>
		/// Stored only: the transform is never interpolated between steps, as Unity does when this
		/// is set.
		/// </summary>
		public RigidbodyInterpolation interpolation;
		/// <summary>
		/// Defaults to the transform's origin here, while Unity computes it from the attached
		/// colliders until code sets it.
		/// </summary>
		public Vector3 centerOfMass;

		Vector3 linearAccel, linearChange, angularAccel, angularChange;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: linearAccel += force / mass; break;
				case ForceMode.Acceleration: linearAccel += force; break;
				case ForceMode.Impulse: linearChange += force / mass; break;
				default: linearChange += force; break;
			}
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

		// The inertia tensor is taken as mass times identity.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: angularAccel += torque / mass; break;
				case ForceMode.Acceleration: angularAccel += torque; break;
				case ForceMode.Impulse: angularChange += torque / mass; break;
				default: angularChange += torque; break;
			}
		}
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(new Vector3(x, y, z), mode); }

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}

		/// <summary>
		/// Bodies never sleep here, while Unity stops simulating resting bodies until they are
		/// disturbed.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				velocity += linearAccel * dt + linearChange;
				if (useGravity) velocity += Physics.gravity * dt;
				velocity *= Mathf.Clamp01(1f - drag * dt);
				angularVelocity += angularAccel * dt + angularChange;
				angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
				if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;

				Transform t = transform;
				if (velocity != Vector3.zero) t.position += velocity * dt;
				float speed = angularVelocity.magnitude;
				if (speed > 0f) t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * t.rotation;
			}
			linearAccel = linearChange = angularAccel = angularChange = Vector3.zero;
		}
	}
}
