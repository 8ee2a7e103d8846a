/*
 * Drives a racer's visual effects: contrail opacity each frame, shock and stun debuffs with their
 * timeouts, coin pickup particles for the player, and turbo effects at each turbo hardpoint. Awake
 * caches the Racer. Init must run before the boost methods or ApplyShock/ApplyStun, because it
 * builds the per-hardpoint boost instances and finds the debuff hardpoint. ApplyShock and
 * ApplyStun only push their timeouts forward, and Update clears the shock and hides the debuff
 * effects once those times pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RacerFXController : MonoBehaviour {
    public AnimationCurve trailBankingOpacity = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve trailEngineOpacity = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve trailHeightOpacity = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public ParticleSystem coinParticles;

    public AnimationClip stunAnimation;

    private Racer racer;
    public Ability shockedFX;
    public Ability stunnedFX;
    public Ability boostFX;
    
    public AbilityConfig boostConfig;

    private Dictionary<Transform, Ability> boostFXInstances;
    
    public void Awake() {
        racer = GetComponent<Racer>();
    }

    public void Start() {
        // Coin particles are only wanted for the player, so other racers never subscribe.
        if (!racer.isPlayer) return;
        racer.OnCollect += OnCollect;
    }

    public void Init() {
        boostFX = new Ability(boostConfig);

        debuffHardpoint = racer.modelController.GetHardpoint<Transform>(FXHardpoint.ID.EffectDebuff);
        boostHardpoints = racer.modelController.GetHardpoints<Transform>(FXHardpoint.ID.AbilityTurbo).ToList();
        boostFXInstances = new Dictionary<Transform, Ability>();

        // Each turbo hardpoint gets its own copy of the boost effect, starting hidden, so later
        // calls can show, time and tint them all together.
        foreach (var hp in boostHardpoints) {
            var instance = boostFX.Copy();

            instance.Hide(hp);
            boostFXInstances.Add(hp, instance);
        }
    }

    public void SetTrailOpacity(float opacity) {
        foreach (VehicleContrailController trail in racer.modelController.contrailControllers) {
            trail.SetTrailAlpha(opacity);
        }
    }

    private float shockTimeOut;
    private float stunTimeOut;

    public void ApplyShock(float duration, float power) {
        // Keeps the later of the existing and new end times, so a short shock cannot end a longer
        // ongoing one early.
        shockTimeOut = Mathf.Max(shockTimeOut, Time.time + duration);

        racer.engine.shockPower = power;

        shockedFX.Show(debuffHardpoint);
    }

    public void ApplyStun(float power) {
        float duration = 1f;

        stunTimeOut = Mathf.Max(stunTimeOut, Time.time + duration);

        // power is a fraction: 0.5 halves enginePower and removes a quarter of the current
        // velocity.
        racer.engine.enginePower -= racer.engine.enginePower * power;
        racer.rigidbody.velocity -= racer.rigidbody.velocity * 0.5f * power;

        stunnedFX.Show(debuffHardpoint);
        animation.Play(stunAnimation.name);
    }
    
    public void OnDestroy() {
        racer.OnCollect -= OnCollect;
    }

    private void OnCollect(Collectable collectable) {
        if (!(collectable is Coin)) return;
        
        // Emits one particle of size 3 that lives 0.25 s, thrown along the racer's motion plus the
        // coin's up direction; it is skipped in cockpit view.
        if(racer.cameraTarget.mode != CameraTarget.Mode.Cockpit)
            coinParticles.Emit(collectable.transform.position, racer.rigidbody.velocity * 1.5f + collectable.transform.up * 10, 3, 0.25f, Color.white);

    }

    private float currentTime;
    private Transform debuffHardpoint;
    private List<Transform> boostHardpoints;

    void Update() {
        if (racer == null) {
            return;
        }

        currentTime = Time.time;
        
        // shockPower is reset only after the timeout has passed, and the shocked effect is hidden
        // only if it is still showing.
        if (shockTimeOut < currentTime) {
            racer.engine.shockPower = 0f;
            if (shockedFX.IsVisible) shockedFX.Hide(debuffHardpoint);
        }

        if (stunTimeOut < currentTime) {
            if (stunnedFX.IsVisible) stunnedFX.Hide(debuffHardpoint);
        }
        
        // contrails
        var opacityHeight   = trailHeightOpacity.Evaluate(racer.engine.surfaceInfo.distance);
        var opacityEngine   = trailEngineOpacity.Evaluate(racer.engine.engineNormal);
        // (1 + turnSmooth) * 0.5 maps -1 to 0, 0 to 0.5 and 1 to 1 before the curve is read.
        var opacityBanking  = trailBankingOpacity.Evaluate((1f + racer.turnSmooth) * 0.5f);
        var opacityFinal    = opacityHeight * opacityEngine * opacityBanking;
        // The trails never fade below overpowerNormal: with a curve product of 0.2 and an
        // overpowerNormal of 0.6, the opacity is 0.6.
        SetTrailOpacity((opacityFinal > racer.engine.overpowerNormal) ? opacityFinal : racer.engine.overpowerNormal);

    }

    public void HideBoost() {
        foreach (var boostInstance in boostFXInstances) {
            if (boostInstance.Value.IsVisible)
                boostInstance.Value.Hide(boostInstance.Key);
        }
    }

    public void ShowBoost() {
        foreach (var boostInstance in boostFXInstances) {
            boostInstance.Value.Show(boostInstance.Key);
        }
    }

    public void SetBoostTime(float time) {
        foreach (var boostInstance in boostFXInstances) {
            boostInstance.Value.SetTime(time);
        }
    }

    public void SetBoostColor(Color color) {
        foreach (var boostInstance in boostFXInstances) {
            boostInstance.Value.SetColor(color);
        }
    }
}
