/*
 * Moves one racer's icon along a line between the midpoints of two opposite edges of a background
 * widget, at the racer's distance as a fraction of the track length. Init fixes the endpoints and
 * the starting fraction, and Update eases the icon forward each frame.
 */
using UnityEngine;

public class RacerProgressIcon : MonoBehaviour {
	
	private Racer racer;
	private UIWidget backgroundWidget;
	
	private Transform cachaedTransform;

	private Track track;
	private float targetDistance;
	private float currentDistance;

	private Vector3 v0;
	private Vector3 v1;
	
	void Awake()
	{
		cachaedTransform = transform;
		// Stays disabled until Init supplies the racer and widget.
		enabled = false;
	}
	
	public void Init(Racer r, UIWidget bgWidget)
	{
		enabled = true;
		racer = r;
		backgroundWidget = bgWidget;
		track = Track.Instance;
		
		if(r.isPlayer)
		{
			GetComponent<UIWidget>().depth = 0;
		}
		
		Vector3[] worldCorners = backgroundWidget.worldCorners;
		v0 = Vector3.Lerp(worldCorners[0], worldCorners[1], 0.5f);
		v1 = Vector3.Lerp(worldCorners[2], worldCorners[3], 0.5f);
		
		targetDistance = racer.trackPointInfo.distance/track.trackLength;
	}
	
	void Update () {
	
		if(racer != null && backgroundWidget != null)
		{
			if(racer.isPlayer)
				Debug.DrawLine(racer.transform.position, racer.trackPointInfo.position, Color.green);
			
			currentDistance = racer.trackPointInfo.distance / track.trackLength;
			
			// Forward progress eases in: SmoothStep at t = 0.1 closes only 2.8% of the gap, so 0.5
			// toward 0.6 gives 0.5028. Any drop in distance snaps at once.
			if(currentDistance > targetDistance)
			{
				targetDistance = Mathf.SmoothStep(targetDistance, currentDistance, 0.1f);
			}
			else
			{
				targetDistance = currentDistance;
			}
			
			cachaedTransform.position = Vector3.Lerp(v0, v1, targetDistance);
		}
	}
}
