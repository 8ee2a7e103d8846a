/*
 * Draws a progress track between the start and end transforms. The three star markers and a player
 * marker are placed by distance as a fraction of the three-star distance. Show calls Init, which
 * fetches the current event; Update reads that event, so Show must run before the first Update.
 * Each frame the stars are repositioned, and while the player is racing, each star the marker
 * reaches is completed once.
 */
using UnityEngine;

public class TimeExtensionProgressHUD : BaseHUD {
	public Transform marker;

	public TimeTrialStarMarker star1;
	public TimeTrialStarMarker star2;
	public TimeTrialStarMarker star3;

	public Transform start;
	public Transform end;

	private float star1Normal;
	private float star2Normal;
	private float star3Normal;
	
	private TimeExtensionEvent currentEvent;
	
	private float distanceNormal(float distance)
	{
		// Clamps the distance to the range from 0 to the three-star distance, then divides, giving
		// 0 to 1. With a three-star distance of 400, a distance of 100 gives 0.25 and 500 gives 1.
		return Mathf.Clamp(distance, 0, currentEvent.distanceThreeStar)/currentEvent.distanceThreeStar;
	}
	
	private Vector3 worldPosition(float normal)
	{
		return Vector3.Lerp(start.position, end.position, normal);
	}
	
	void Start () {
	}
	
	public override void Show ()
	{
		base.Show();
		Init ();
	}

	public void Init()
	{
		currentEvent = RaceController.Instance.currentEvent as TimeExtensionEvent;
	}
	
	void Update () {

		// Puts the marker at the finish distance (0 until the player finishes); the player's
		// position below overrides it while the race runs.
		marker.transform.position = worldPosition(distanceNormal(RaceController.Instance.Player.FinishDistance));

		star1Normal = distanceNormal(currentEvent.distanceOneStar);
		star2Normal = distanceNormal(currentEvent.distanceTwoStar);
		star3Normal = distanceNormal(currentEvent.distanceThreeStar);
			
		star1.transform.position = worldPosition(star1Normal);
		star2.transform.position = worldPosition(star2Normal);
		star3.transform.position = worldPosition(star3Normal);
		
		if (!RaceController.Instance.Player.FinishedRace) {
			float normal = distanceNormal(RaceController.Instance.Player.RaceDistance);
			marker.position = worldPosition(normal);
			if (normal >= star1Normal && !star1.isComplete) {
				star1.Complete();
			}
			if (normal >= star2Normal && !star2.isComplete) {
				star2.Complete();
			}
			if (normal >= star3Normal && !star3.isComplete) {
				star3.Complete();
			}
		}
	}
}
