// The game's prefabs, built in code from the game's components on first use, with blank placeholder art.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using static SceneParts;

public static class Prefabs
{
	static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
	// Vehicle models built while the data file loads, waiting for their vehicle asset.
	static readonly Dictionary<VehicleModelController, string> unlinked = new Dictionary<VehicleModelController, string>();

	public static GameObject Get(string name)
	{
		GameObject prefab;
		if (built.TryGetValue(name, out prefab) && prefab != null) return prefab;
		Runtime.BeginBuild();
		try { prefab = Build(name); }
		finally { Runtime.EndBuild(); }
		built[name] = prefab;
		return prefab;
	}

	public static T Get<T>(string name) where T : Component { return Get(name).GetComponent<T>(); }

	public static void Reset()
	{
		built.Clear();
		unlinked.Clear();
	}

	/// Gives each vehicle model its vehicle asset, as the inspector holds it. The models are built while the data
	/// file loads (the vehicles name them), so this runs once the assets are loaded.
	public static void LinkVehicles()
	{
		foreach (var pair in unlinked)
			if (pair.Key != null) pair.Key.vehicle = GameAssets.Get<Vehicle>(pair.Value);
		unlinked.Clear();
	}

	static GameObject Build(string name)
	{
		GameObject prefab = Runtime.Prefab(name);
		switch (name)
		{
			case "SwiftModel": VehicleModel(prefab, "Swift", 1f); break;
			case "FalconModel": VehicleModel(prefab, "Falcon", 1.1f); break;
			case "CometModel": VehicleModel(prefab, "Comet", 1.2f); break;
			case "ContrailFX": Contrail(prefab); break;
			case "TurboFX":
			case "MagnetFX":
			case "EnergyFX":
			case "ShockedFX":
			case "StunnedFX": Effect(prefab); break;
			case "TimeGate": TimeGate(prefab); break;
			case "StunProjectile": StunProjectile(prefab); break;
			case "ShockMine": ShockMine(prefab); break;
			case "Racer": Racer(prefab, false); break;
			case "RacerGhost": Racer(prefab, true); break;
			case "Coin": Pickup<Coin>(prefab, 1f); break;
			case "AbilityPickup": Pickup<AbilityPickup>(prefab, 1.5f); break;
			case "PlacementMarker": PlacementMarker(prefab); break;
			case "ProgressIcon":
			case "PlayerProgressIcon": prefab.AddComponent<UISprite>().spriteName = name; prefab.AddComponent<RacerProgressIcon>(); break;
			default:
				Debug.LogWarning("No builder for prefab " + name + ": a blank one is used");
				break;
		}
		return prefab;
	}

	// Small shapes.

	static MeshRenderer Art(GameObject parent, string name)
	{
		return Child(parent.transform, name).AddComponent<MeshRenderer>();
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static Material Material(string shader, Color color)
	{
		return new Material(Shader.Find(shader)) { color = color };
	}

	static Gradient Gradient(Color color)
	{
		var gradient = new Gradient();
		gradient.SetKeys(new[] { new GradientColorKey(color, 0f), new GradientColorKey(color, 1f) },
			new[] { new GradientAlphaKey(0.6f, 0f), new GradientAlphaKey(0f, 1f) });
		return gradient;
	}

	// A vehicle model: its body (collider and renderer), the effect hardpoints and the camera targets of each view.
	static void VehicleModel(GameObject prefab, string vehicleId, float scale)
	{
		VehicleModelController model = prefab.AddComponent<VehicleModelController>();
		unlinked[model] = vehicleId;
		model.raceScale = scale;
		model.bankingSpeed = 1f;
		GameObject body = Child(prefab.transform, "Body");
		model.vehicleCollider = Box(body, new Vector3(2f, 0.6f, 3f), false);
		model.bodyRenderers = new Renderer[] { body.AddComponent<MeshRenderer>() };
		model.specialRenderers = new Renderer[] { Art(body, "Stripe") };

		Hardpoint(prefab, FXHardpoint.ID.Contrail, new Vector3(-1f, 0f, -1.2f));
		Hardpoint(prefab, FXHardpoint.ID.Contrail, new Vector3(1f, 0f, -1.2f));
		Hardpoint(prefab, FXHardpoint.ID.AbilityTurbo, new Vector3(0f, 0f, -1.5f));
		Hardpoint(prefab, FXHardpoint.ID.EffectDebuff, Vector3.zero);
		Hardpoint(prefab, FXHardpoint.ID.AbilityMagnet, Vector3.zero);
		Hardpoint(prefab, FXHardpoint.ID.AbilitySpecial, Vector3.zero);
		Hardpoint(prefab, FXHardpoint.ID.AbilityShock, new Vector3(0f, 0f, -1.5f));
		Hardpoint(prefab, FXHardpoint.ID.AbilityStun, new Vector3(0f, 0f, 1.5f));

		CameraView(prefab, CameraTarget.Mode.ChaseClose, new Vector3(0f, 1.5f, -5f));
		CameraView(prefab, CameraTarget.Mode.ChaseFar, new Vector3(0f, 3f, -9f));
		CameraView(prefab, CameraTarget.Mode.Cockpit, new Vector3(0f, 0.6f, 0.4f));
	}

	static void Hardpoint(GameObject model, FXHardpoint.ID id, Vector3 position)
	{
		Child(model.transform, id.ToString(), position).AddComponent<FXHardpoint>().id = id;
	}

	static void CameraView(GameObject model, CameraTarget.Mode mode, Vector3 position)
	{
		CameraTarget target = Child(model.transform, "Camera" + mode, position).AddComponent<CameraTarget>();
		target.mode = mode;
		target.orientation = CameraTarget.Orientation.ObjectUp;
	}

	static void Contrail(GameObject prefab)
	{
		TrailRenderer trail = prefab.AddComponent<TrailRenderer>();
		trail.time = 0.5f;
		trail.sharedMaterial = Material("Particles/Additive", Color.white);
		prefab.AddComponent<VehicleContrailController>().trails = new[] { trail };
	}

	// An ability effect: shown and hidden whole, its glow scaled by the effect's time.
	static void Effect(GameObject prefab)
	{
		prefab.AddComponent<FXController>();
		MeshRenderer glow = Art(prefab, "Glow");
		TransformScaleTransition scale = prefab.AddComponent<TransformScaleTransition>();
		scale.zero = Vector3.one * 0.2f;
		scale.one = Vector3.one;
		scale.transforms = new[] { glow.transform };
	}

	// A time gate: placed on the track's centre line facing along it, its opening a slab through the centre as high
	// as the tracks' tubes (a racer on the top of a tube or the floor of a tunnel crosses it), barriers beside it.
	static void TimeGate(GameObject prefab)
	{
		TimeGate gate = prefab.AddComponent<TimeGate>();
		prefab.AddComponent<AudioSource>().playOnAwake = false;
		gate.overlayGradientHit = Gradient(Color.green);
		gate.overlayGradientMiss = Gradient(Color.red);
		gate.successFx = AudioClip.Create("gate_hit", 4410, 1, 44100, false, false);
		gate.missFx = AudioClip.Create("gate_miss", 4410, 1, 44100, false, false);
		GateTrigger(prefab, "Opening", Vector3.zero, new Vector3(10f, 100f, 3f), false);
		GateTrigger(prefab, "BarrierLeft", new Vector3(-25.2f, 0f, 0f), new Vector3(40f, 100f, 3f), true);
		GateTrigger(prefab, "BarrierRight", new Vector3(25.2f, 0f, 0f), new Vector3(40f, 100f, 3f), true);
		Art(prefab, "Frame");
	}

	static void GateTrigger(GameObject gate, string name, Vector3 position, Vector3 size, bool barrier)
	{
		GameObject go = Child(gate.transform, name, position);
		Box(go, size, true);
		go.AddComponent<TimeGateTrigger>().barrier = barrier;
	}

	static void StunProjectile(GameObject prefab)
	{
		prefab.AddComponent<ProjectileStun>();
		Art(prefab, "Bolt");
	}

	static void ShockMine(GameObject prefab)
	{
		SphereCollider trigger = prefab.AddComponent<SphereCollider>();
		trigger.radius = 1.5f;
		trigger.isTrigger = true;
		ShockMine mine = prefab.AddComponent<ShockMine>();
		mine.hitMask = ~0;
		mine.explosionParticles = Child(prefab.transform, "Explosion").AddComponent<ParticleSystem>();
		mine.explosionParticles.duration = 1f;
		mine.explosionParticles.playOnAwake = false;
		mine.explosionSound = prefab.AddComponent<AudioSource>();
		mine.explosionSound.playOnAwake = false;
		mine.mineObjects = new[] { Art(prefab, "Mine").gameObject };
	}

	// The racer (or its ghost): rigidbody, collection trigger, engine curves, effects and sound, the art and shadow
	// transforms the model and shadow go under, and the trackside camera target.
	static void Racer(GameObject prefab, bool ghost)
	{
		Rigidbody body = prefab.AddComponent<Rigidbody>();
		body.mass = 1f;
		body.useGravity = false;
		SphereCollider coins = prefab.AddComponent<SphereCollider>();
		coins.isTrigger = true;
		Racer racer = ghost ? prefab.AddComponent<RacerGhost>() : prefab.AddComponent<Racer>();
		racer.coinCollider = coins;
		racer.coinCollectionRadius = 3f;
		racer.hoverHeight = 1f;
		racer.alignmentSmoothing = 3f;
		racer.hoverPowerCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		racer.thrustAltitudeCurve = AnimationCurve.Linear(0f, 1f, 20f, 0.2f);
		racer.steerAltitudeCurve = AnimationCurve.Linear(0f, 1f, 20f, 0.2f);
		racer.artTransform = Child(prefab.transform, "Art").transform;
		racer.shadowTransform = Art(prefab, "Shadow").transform;
		Child(prefab.transform, "FixedCamera").AddComponent<FixedCameraTarget>();

		if (!ghost)
		{
			RacerAudioController audio = prefab.AddComponent<RacerAudioController>();
			audio.enginePitchCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		}

		RacerFXController fx = prefab.AddComponent<RacerFXController>();
		fx.boostConfig = GameAssets.Get<AbilityConfig>("TurboAbility");
		fx.coinParticles = Child(prefab.transform, "CoinParticles").AddComponent<ParticleSystem>();
		fx.shockedFX = InspectorAbility(Get("ShockedFX"));
		fx.stunnedFX = InspectorAbility(Get("StunnedFX"));
		fx.stunAnimation = new AnimationClip { name = "Stunned", length = 1f };
		prefab.AddComponent<Animation>().AddClip(fx.stunAnimation, fx.stunAnimation.name);
	}

	// An effect slot as the inspector holds it: only its prefab set (Unity builds it without its constructor).
	static Ability InspectorAbility(GameObject prefab)
	{
		var ability = (Ability)RuntimeHelpers.GetUninitializedObject(typeof(Ability));
		ability.prefab = prefab;
		return ability;
	}

	static void Pickup<T>(GameObject prefab, float radius) where T : Collectable
	{
		SphereCollider trigger = prefab.AddComponent<SphereCollider>();
		trigger.radius = radius;
		trigger.isTrigger = true;
		prefab.AddComponent<T>();
		Art(prefab, "Art");
	}

	static void PlacementMarker(GameObject prefab)
	{
		PlacementMarkerHUD marker = prefab.AddComponent<PlacementMarkerHUD>();
		marker.text = Child(prefab.transform, "Text", new Vector3(0f, 2.5f, 0f)).AddComponent<TextMesh>();
		marker.background = Art(prefab, "Background").gameObject;
	}
}
