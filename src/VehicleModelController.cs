using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Root of a vehicle's model prefab. It wears a skin (its material on the body renderers, its
/// contrail effects on the contrail hardpoints) and offers the model's hardpoints and camera
/// targets. In a race it sits under the racer's art transform; in the menus it is a preview.
/// </summary>
public class VehicleModelController : MonoBehaviour
{
	public Vehicle vehicle;
	public Collider vehicleCollider;
	public float raceScale = 1f;
	public float bankingSpeed = 1f;

	public Renderer[] bodyRenderers = new Renderer[0];
	public Renderer[] specialRenderers = new Renderer[0];

	private List<GameObject> contrailInstances = new List<GameObject>();

	public IEnumerable<VehicleContrailController> contrailControllers
	{
		get { return GetComponentsInChildren<VehicleContrailController>(true); }
	}

	/// <summary>
	/// Puts the model under the racer's art and dresses it in the config's skin; the config comes
	/// back holding the index of the skin worn.
	/// </summary>
	public RacerConfig SetRaceContext(Transform artTransform, RacerConfig config)
	{
		transform.parent = artTransform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;

		Vehicle.Skin skin = config.vehicle.GetSkin(config.skinIndex);
		if (skin != null)
		{
			config.skinIndex = config.vehicle.skins.IndexOf(skin);
		}
		ApplySkin(skin);
		return config;
	}

	/// <summary>
	/// A menu preview: the given skin or else the profile's current one, no collisions, and the
	/// contrails at the hangar opacity.
	/// </summary>
	public void SetLeagueMapContext(Vehicle.Skin skin = null)
	{
		if (vehicleCollider != null)
		{
			vehicleCollider.enabled = false;
		}
		ApplySkin(skin ?? ProfileManager.GetCurrentSkin(vehicle));
		foreach (VehicleContrailController contrail in contrailControllers)
		{
			contrail.SetTrailAlpha(ServiceManager.Settings.contrailHangarOpacity);
		}
	}

	public T GetHardpoint<T>(FXHardpoint.ID id) where T : Component
	{
		return GetHardpoints<T>(id).FirstOrDefault();
	}

	public IEnumerable<T> GetHardpoints<T>(FXHardpoint.ID id) where T : Component
	{
		return GetComponentsInChildren<FXHardpoint>(true)
			.Where(hardpoint => hardpoint.id == id)
			.Select(hardpoint => hardpoint.GetComponent<T>())
			.Where(component => component != null)
			.ToList();
	}

	/// <summary>
	/// The model's camera target for a view; a model without that view offers its first one.
	/// </summary>
	public CameraTarget GetCameraTarget(CameraTarget.Mode mode)
	{
		CameraTarget[] targets = GetComponentsInChildren<CameraTarget>(true);
		foreach (CameraTarget target in targets)
		{
			if (target.mode == mode)
			{
				return target;
			}
		}
		return targets.FirstOrDefault();
	}

	private void ApplySkin(Vehicle.Skin skin)
	{
		foreach (GameObject instance in contrailInstances)
		{
			Destroy(instance);
		}
		contrailInstances.Clear();

		if (skin == null)
		{
			return;
		}

		foreach (Renderer body in bodyRenderers)
		{
			body.sharedMaterial = skin.materialStandard;
		}
		foreach (Renderer special in specialRenderers)
		{
			special.sharedMaterial = skin.materialSpecial;
		}

		if (skin.contrail == null)
		{
			return;
		}
		foreach (FXPrefab fx in skin.contrail.prefabs)
		{
			foreach (Transform hardpoint in GetHardpoints<Transform>(fx.id))
			{
				GameObject instance = Instantiate(fx.prefab) as GameObject;
				instance.transform.parent = hardpoint;
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localRotation = Quaternion.identity;
				contrailInstances.Add(instance);
			}
		}
	}
}
