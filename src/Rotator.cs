using UnityEngine;

/// <summary>
/// Spins its object every frame about each enabled local axis at speed degrees per second; the x
/// option turns about Vector3.left, so a positive speed turns opposite to the +x axis.
/// </summary>
public class Rotator : MonoBehaviour {
	public float speed = 10f;
	public bool x;
	public bool y;
	public bool z;
	public Transform cachedTransform;

	private void Awake() {
		cachedTransform = transform;
	}

	// Update is called once per frame
	void Update () {
		float dt = Time.deltaTime;

		if (z) {
			cachedTransform.Rotate(Vector3.forward, speed * dt);
		}

		if (y) {
			cachedTransform.Rotate(Vector3.up, speed * dt);
		}

		if (x) {
			cachedTransform.Rotate(Vector3.left, speed * dt);
		}
	}
}
