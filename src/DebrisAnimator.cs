/*
 * Makes a debris object drift and tumble around its starting position. Awake randomizes the speeds
 * and records the start position. The Start coroutine picks a new random rotation axis every
 * rotationWanderSpeed seconds. Each Update blends from the old axis to the new one, and samples
 * three curves for a looping offset from the start.
 */
using UnityEngine;
using System.Collections;

public class DebrisAnimator : MonoBehaviour
{
	public AnimationCurve curveWorldX;
	public AnimationCurve curveWorldY;
	public AnimationCurve curveWorldZ;

	public float movementSpeed = 10f;
	public float movementScale = 10f;
	
	public float rotationSpeed = 30f;
	public float rotationWanderSpeed = 10f;

	public Transform cachedTransform;
	
	public Vector3 startPosition;

	float wanderStartTime;
	float randomOffset;
	Vector3 fromAxis;
	Vector3 toAxis;

	void Awake()
	{
		cachedTransform = transform;
		randomOffset = Random.value;
		// Multiplying by two random values makes slow speeds more likely than fast ones.
		movementSpeed *= Random.value;
		movementSpeed *= Random.value;
		rotationSpeed *= Random.value;
		startPosition = cachedTransform.position;
	}

	IEnumerator Start()
	{
		while (enabled)
		{
			wanderStartTime = Time.time;
			// On the first pass toAxis still holds its default zero vector, so the first blend
			// starts from a zero axis.
			fromAxis = toAxis;
			float angle;
			Random.rotation.ToAngleAxis(out angle, out toAxis);
			yield return new WaitForSeconds(rotationWanderSpeed);
		}
	}

	void Update()
	{
		float deltaTime = Time.deltaTime;
		float time = Time.time;
		// t loops from 0 to 1. For example, speed 2 at time 1.3 gives 2.6 % 1 = 0.6.
		float t = ((time * movementSpeed) % 1f);
		Vector3 axis = Vector3.Slerp( fromAxis, toAxis, ( time - wanderStartTime ) / rotationWanderSpeed );
		cachedTransform.Rotate( axis, rotationSpeed * deltaTime);
		cachedTransform.position = startPosition + new Vector3
		(
			curveWorldX.Evaluate(t),
			curveWorldY.Evaluate(t),
			curveWorldZ.Evaluate(t)
		) * movementScale;
	}
}
