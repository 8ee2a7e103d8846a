using UnityEngine;

// A trigger across the track. id 0 is the start and finish line; the ids rise in driving order.
// Each racer that enters it is handed to Racer.PassCheckPoint, which keeps only passes in order.
public class CheckPoint : MonoBehaviour
{
	public int id;

	void OnTriggerEnter(Collider other)
	{
		Racer racer = other.FindComponentInParents<Racer>();
		if (racer != null)
			racer.PassCheckPoint(this);
	}
}
