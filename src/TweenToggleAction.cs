/*
 * State-machine action that shows or hides a toggle on entry. It finishes once the toggle stops
 * tweening, or at once when no toggle is set.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Tail Drift")]
public class TweenToggleAction : FsmStateAction {

    public enum State { Hide = 1, Show = 2 }

    public TweenToggle toggle;
    public State state = State.Hide;

    public override void OnEnter() {
        if(toggle == null) {
            Finish();
            return;
        }
        if(state == State.Hide) {
            toggle.Hide();
        } else {
            toggle.Show();
        }
    }

    public override void OnUpdate() {

        if(toggle != null && toggle.isTweening) return;

        Finish();
    }
}
