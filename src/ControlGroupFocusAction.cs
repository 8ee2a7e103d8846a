/*
 * PlayMaker action that, on state entry, focuses a control group, can first discard whichever
 * other group held focus and reset the group's default control, then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Tail Drift")]
public class ControlGroupFocusAction : FsmStateAction
{
    public ControlGroup group;
    public bool discardPreviousFocus = false;
    public bool setDefaultControl = false;

    public override void OnEnter()
    {
        // The target group is compared so that refocusing the group that already has focus does
        // not discard it.
        if (discardPreviousFocus && ControlGroup.focused != null && ControlGroup.focused != group)
        {
            ControlGroup.focused.Discard();
        }

        group.Focus();

        if (setDefaultControl)
        {
            group.SetDefaultControl();
        }

        Finish();
    }
}
