/*
 * Plays back a recorded run as a non-colliding ghost racer. FixedUpdate advances one history tick
 * per physics step and destroys the ghost once the recording runs out. Update interpolates
 * position and rotation between the current and next tick by how far time has moved past the last
 * physics step. Start builds the vehicle model with the skin whose id is "ghost", makes the body
 * kinematic, hides the shadow and shows boost effects for the whole run. HistoryLive appends
 * samples to three parallel lists, and GetStaticCopy turns them into the arrays a HistoryStatic
 * replay is read from.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RacerGhost : Racer, IComparer<Racer> {
    // recorded data from a replay
    public HistoryStatic replayHistory;

    // interpolation data
    public int previousHistory;
    public int nextHistory;
    public float previousHistoryTime;
    public float nextHistoryTime;

    /// <summary>
    /// isGhost is already true when base.Awake runs; the coin collider is then turned off and no
    /// control inputs are attached.
    /// </summary>
    override protected void Awake() {
        isGhost = true;
        base.Awake();

        coinCollider.enabled = false;
        controlInputs = new List<BaseControls>();
    }

    override protected void Start() {
        waypoint = WaypointController.Instance.waypoints[0];
        
        VehicleModelController vehiclePrefab = config.vehicle.prefab;
        modelController = Instantiate(vehiclePrefab) as VehicleModelController;

        int i = 0;

        // If several skins have the id "ghost", the last one wins; if none does, skinIndex stays
        // as it was.
        foreach (Vehicle.Skin s in config.vehicle.skins) {
            if (s.id == "ghost") {
                config.skinIndex = i;
            }
            
            i++;
        }

        config = modelController.SetRaceContext(artTransform, config);
        engine.ReloadConfig();
        artTransform.localScale = Vector3.one * modelController.raceScale;

        if (audioController != null) {
            audioController.ReloadConfig();
        }

        fxController.Init();

        modelController.vehicleCollider.enabled = false;


        cachedRigidbody.isKinematic = true;
        shadowTransform.gameObject.SetActive(false);

        // Init must run before these calls, because it creates the boost instances they act on.
        fxController.ShowBoost();
        fxController.SetBoostColor(engine.GetBoost(2).fxColor);
        fxController.SetBoostTime(0.5f);
    }

    override protected void Update() {
        // With a fixed step of 0.02 s and 0.01 s since the last step, factor is 0.5 and the ghost
        // sits halfway between the two ticks; at the final tick both ends are the same sample.
        float factor = (Time.time - previousHistoryTime) / Time.fixedDeltaTime;

        int nextTick = FixedTick < replayHistory.ticks - 1 ? FixedTick + 1 : FixedTick;

        cachedTransform.position = Vector3.Lerp(replayHistory.position[FixedTick], replayHistory.position[nextTick], factor);
        cachedTransform.rotation = Quaternion.Slerp(replayHistory.rotation[FixedTick], replayHistory.rotation[nextTick], factor);
    }

    override protected void FixedUpdate() {
        FixedTick++;

        // Past the last sample, the tick is held at the final index before the ghost is destroyed,
        // so no read goes out of range.
        if (FixedTick >= replayHistory.ticks) {
            FixedTick = replayHistory.ticks - 1;
            Destroy(gameObject);
            return;
        }

        previousHistoryTime = Time.time;
        nextHistoryTime = previousHistoryTime + Time.fixedDeltaTime;
    }
    
    /// <summary>
    /// Ghosts ignore checkpoints and player input, so these overrides do nothing.
    /// </summary>
    override public void PassCheckPoint(CheckPoint checkPoint) {
    }

    override public void DeregisterInput(PlayerControls playerControls) {
        
    }

    override public void RegisterInput(PlayerControls playerControls) {
        
    }

    public class HistoryLive {
        private List<Vector3> positionList = new List<Vector3>();
        private List<Quaternion> rotationList = new List<Quaternion>();
        private List<float> bankingList = new List<float>();

        public void Add(Vector3 position, Quaternion rotation, float banking) {
            positionList.Add(position);
            rotationList.Add(rotation);
            bankingList.Add(banking);
        }

        /// <summary>
        /// ToArray copies the lists, so samples added afterwards do not change the returned
        /// history.
        /// </summary>
        public HistoryStatic GetStaticCopy() {
            return new HistoryStatic() {
                ticks = positionList.Count,
                position = positionList.ToArray(),
                rotation = rotationList.ToArray(),
                banking = bankingList.ToArray()
            };
        }
    }

    public class HistoryStatic {
        public int ticks;
        public Vector3[] position;
        public Quaternion[] rotation;
        public float[] banking;
    }
}
