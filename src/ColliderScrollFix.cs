/*
 * Resets the required BoxCollider's center to offset every frame, overriding any other change to
 * it.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]
public class ColliderScrollFix : MonoBehaviour
{
	private BoxCollider boxCollider;
	public Vector3 offset = new Vector3(0,0,0);
	void Awake()
	{
		boxCollider = GetComponent<BoxCollider>();
	}
	
	void Update ()
	{
		boxCollider.center = offset;
	}
}
