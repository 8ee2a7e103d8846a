/*
 * PlayMaker action that resets a control group's default control on state entry and finishes
 * immediately.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Tail Drift")]
public class ControlGroupResetDefaultAction : FsmStateAction
{
    public ControlGroup group;
 
    public override void OnEnter()
    {
        group.SetDefaultControl();
        Finish();
    }
}
