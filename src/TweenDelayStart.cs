/*
 * Keeps every tweener on this object disabled for delay seconds plus a random extra between 0 and
 * randomVariance, then plays them forward once and disables itself. For example, delay 1 and
 * randomVariance 0.5 give a wait of 1 to 1.5 seconds.
 */
using UnityEngine;

public class TweenDelayStart : MonoBehaviour {

    public float delay;
    private float delayRemaining;
    public float randomVariance;

    void Start() {
        delayRemaining = delay;
        delayRemaining += UnityEngine.Random.Range(0.0f, randomVariance);
        var _tweens = base.GetComponents<UITweener>();
        foreach(var t in _tweens) {
            t.enabled = false;
        }
    }

    void Update() {
        this.delayRemaining -= Time.deltaTime;

        if(delayRemaining < 0) {
            this.enabled = false;
            var _tweens = base.GetComponents<UITweener>();
            foreach(var t in _tweens) {
                t.PlayForward();
            }
        }
    }
}
