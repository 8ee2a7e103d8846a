/*
 * State-machine action that finishes on the first update where the carousel is not transitioning.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Tail Drift")]
public class WaitForPlaneTransitionAction : FsmStateAction {

    public PlaneCarrossel carrossel;

    public override void OnUpdate() {
        if(!carrossel.isTransitioning) {
            Finish();
        }
    }
}
