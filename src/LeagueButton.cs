/*
 * Drives one league entry in a league list. It shows the complete medal and the locked or unlocked
 * art from the profile, turns a short swipe into a page change on the parent list, and passes
 * clicks to the list's Select. Drag state builds up over OnDrag calls and is cleared at OnDragEnd
 * and on each enable.
 */
using UnityEngine;

public class LeagueButton : MonoBehaviour {
    private LeagueList list;

    private static readonly float dragTimeout = 0.2f;
    private static readonly float minDragDistance = 2f;

    public GameObject completeMedal;
    public League league;
    public UITexture locked;
    public UITexture unlocked;

    // Use this for initialization
    void Awake() {
        // The list is found once among the parents. Clicks and swipes both use it, so the button
        // must sit under a LeagueList.
        list = NGUITools.FindInParents<LeagueList>(gameObject);
    }

    private void OnEnable() {
        ClearDrag();
        Refresh();
    }

    // Update is called once per frame
    void Update() {
    }

    public void Focus() {
        ProfileManager.SetCurrentLeague(league);
        // SendMessage runs this object's OnClick handlers, so focusing selects the league in the
        // list the same way a tap does.
        gameObject.SendMessage("OnClick");
    }

    public void Refresh() {
        if (completeMedal != null) {
            completeMedal.SetActive(league.isComplete);
        }

        bool available = ProfileManager.isLeagueAvailable(league);

        if (unlocked != null) {
            unlocked.gameObject.SetActive(available);
        }

        if (locked != null) {
            locked.gameObject.SetActive(!available);
        }
    }

    private Vector2? dragDelta;
    private float? dragStartTime;

    public void OnDrag(Vector2 drag) {
        // The first event of a gesture stamps the start time, and later events add to the running
        // total.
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

            // Example: deltas (-3,0) and (-1,1) within 0.1 s sum to (-4,1). Its magnitude is about
            // 4.1, which is over 2, and x is negative, so the list goes to Next.
            if (dragDuration != null && dragDuration <= dragTimeout) {
                if (this.dragDelta.Value.magnitude > minDragDistance) {
                    if (this.dragDelta.Value.x < 0) {
                        list.Next();
                    }
                    else {
                        list.Prev();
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

    public void OnClick() {
        list.Select(this);
    }
}
