/*
 * Turns a quick swipe on this object into Next or Previous on the parent LeagueUIController. Drag
 * deltas are summed from the first OnDrag. OnDragEnd acts only if the gesture lasted at most 0.2 s
 * and moved more than 2 units, and then clears the state.
 */
using UnityEngine;

public class LeagueDragDetector : MonoBehaviour {
    private Vector2? dragDelta;
    private float? dragStartTime;

    private LeagueUIController controller;

    private static readonly float dragTimeout = 0.2f;
    private static readonly float minDragDistance = 2f;


    private void Awake() {
        controller = NGUITools.FindInParents<LeagueUIController>(gameObject);
    }

    // Use this for initialization
    void Start() {
    }

    private void OnEnable() {
        // Clearing on enable drops any gesture left open when the object was last disabled.
        ClearDrag();
    }

    public void OnDrag(Vector2 drag) {
        if (dragDelta == null) {
            dragStartTime = Time.time;
            dragDelta = drag;
        }
        else {
            dragDelta += drag;
        }
    }

    public void OnDragEnd() {
        if (dragDelta != null) {
            float? dragDuration = Time.time - dragStartTime;

            if (dragDuration != null && dragDuration <= dragTimeout) {
                if (this.dragDelta.Value.magnitude > minDragDistance) {
                    if (this.dragDelta.Value.x < 0) {
                        controller.Next();
                    }
                    else {
                        controller.Previous();
                    }
                }
            }
        }

        ClearDrag();
    }

    private void ClearDrag() {
        dragDelta = null;
        dragStartTime = null;
    }
}
