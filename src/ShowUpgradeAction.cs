/*
 * State-machine action that finishes as soon as its state is entered.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Tail Drift")]
public class ShowUpgradeAction : FsmStateAction {

    public bool enableUpgradeMode;

    public override void OnEnter() {
        Finish();
    }
}
