/*
 * Moves an object's local position between random points on a sphere around where it started. Each
 * cooldown cycle picks a new target 100 to 150 units away, then eases from the previous target to
 * the new one along floatCurve.
 */
using UnityEngine;

public class Floater : MonoBehaviour
{
	Vector3 startPosition;
	Vector3 prevPosition;
	Vector3 targetPosition;

	public AnimationCurve floatCurve;

	float currFloatCooldown;

	float minFloatDistance = 100f;
	float maxFloatDistance = 150f;

	float floatSpeed = 0.05f;
	float floatCooldown = 1f;

	void Awake()
	{
		startPosition = transform.localPosition;
		prevPosition = startPosition;
		targetPosition = startPosition;
	}

	void Start()
	{	
	}
	
	// Update is called once per frame
	void Update()
	{
		if ( currFloatCooldown <= 0f )
		{
			currFloatCooldown = floatCooldown;
			float distance = Random.Range(minFloatDistance, maxFloatDistance);
			prevPosition = targetPosition;
			// normalized puts the point on the sphere's surface, so the offset length is exactly
			// the chosen distance.
			targetPosition = startPosition + Random.insideUnitSphere.normalized * distance;
		}

		// t falls from 1 to 0 over a cycle. With floatSpeed 0.05 and cooldown 1, one cycle lasts
		// 20 seconds.
		float t = currFloatCooldown / floatCooldown;
		transform.localPosition = Vector3.Slerp( prevPosition, targetPosition, floatCurve.Evaluate(1 - t) );
		currFloatCooldown -= Time.deltaTime * floatSpeed;
	}
}
