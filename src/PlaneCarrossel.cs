using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of vehicle previews, one per vehicle, that slides to put the focused vehicle in the
/// middle.
/// </summary>
public class PlaneCarrossel : MonoBehaviour {

	public VehiclePreview previewTemplate;
	public Transform content;
	public float spacing = 10f;
	public float transitionTime = 0.4f;

	List<VehiclePreview> previews = new List<VehiclePreview>();
	Vector3 fromPosition;
	float transitionClock;

	public int index { get; private set; }

	public bool isTransitioning { get; private set; }

	public int count {
		get { return previews.Count; }
	}

	/// <summary>
	/// Rebuilds the row for these vehicles and snaps to the one at focusIndex.
	/// </summary>
	public void SetVehicles(List<Vehicle> vehicles, int focusIndex) {
		foreach (var preview in previews) {
			Destroy(preview.gameObject);
		}
		previews.Clear();

		for (int i = 0; i < vehicles.Count; i++) {
			var preview = Instantiate(previewTemplate) as VehiclePreview;
			preview.gameObject.SetActive(true);
			preview.transform.parent = content;
			preview.transform.localPosition = Vector3.right * spacing * i;
			preview.transform.localRotation = Quaternion.identity;
			preview.transform.localScale = Vector3.one;
			preview.SetData(vehicles[i]);
			previews.Add(preview);
		}

		index = focusIndex;
		isTransitioning = false;
		content.localPosition = TargetPosition();
	}

	/// <summary>
	/// Dresses the focused vehicle's model in this skin, or in its own current one for null.
	/// </summary>
	public void ShowSkin(Vehicle.Skin skin) {
		previews[index].GetComponentInChildren<VehicleModelController>().SetLeagueMapContext(skin);
	}

	public bool MoveTo(int focusIndex) {
		if (focusIndex < 0 || focusIndex >= previews.Count || focusIndex == index) {
			return false;
		}
		ShowSkin(null);
		index = focusIndex;
		fromPosition = content.localPosition;
		transitionClock = 0;
		isTransitioning = true;
		return true;
	}

	public bool Next() {
		return MoveTo(index + 1);
	}

	public bool Previous() {
		return MoveTo(index - 1);
	}

	Vector3 TargetPosition() {
		return Vector3.left * spacing * index;
	}

	void Update() {
		if (!isTransitioning) {
			return;
		}
		transitionClock += Time.deltaTime;
		float t = Mathf.Clamp01(transitionClock / transitionTime);
		content.localPosition = Vector3.Lerp(fromPosition, TargetPosition(), Mathf.SmoothStep(0, 1, t));
		if (t >= 1) {
			isTransitioning = false;
		}
	}
}
