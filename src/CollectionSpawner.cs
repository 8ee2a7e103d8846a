using UnityEngine;

/// <summary>
/// Lays a row of pick-ups (or any prefab) along the track when the race scene starts: count copies
/// from startDistance, spacing apart, at a turn of rotation (0..1) around the track and height
/// above its surface.
/// </summary>
public class CollectionSpawner : MonoBehaviour
{
	public GameObject prefab;
	public float startDistance;
	public float spacing = 10f;
	public int count = 5;
	public float rotation;
	public float height = 1f;

	void Start()
	{
		Track track = Track.Instance;
		for (int i = 0; i < count; i++)
		{
			VectorTransform pose = track.GetTransformAtDistance(startDistance + i * spacing, rotation, true);
			GameObject instance = Instantiate(prefab) as GameObject;
			instance.transform.parent = transform;
			instance.transform.position = pose.position + pose.up * height;
			instance.transform.rotation = Quaternion.LookRotation(pose.forward, pose.up);
		}
	}
}
