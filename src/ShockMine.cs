/*
 * A pooled mine that explodes when a Racer enters its trigger after a short arming delay, when its
 * lifetime runs out, or on Detonate. The explosion hides the mine parts, plays sound and
 * particles, and stuns each Racer found within blastRadius on hitMask. Once the particles'
 * duration has elapsed, the object is recycled into the race's instance group. OnEnable resets its
 * state so a recycled mine can be reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShockMine : MonoBehaviour {
    public LayerMask hitMask;
    public ParticleSystem explosionParticles;
    public AudioSource explosionSound;
    public GameObject[] mineObjects;

    public float blastRadius = 8f;
    public float shockPower = .5f;
    public float activationTime = 0.5f;
    public float lifetime = 10f;

    public float impactForce = 10f;

    private HashSet<Racer> racers;

    void OnEnable() {
        // Turns activationTime into an absolute time 0.5 s after enabling; triggers before then
        // are ignored.
        activationTime = Time.time + 0.5f;
        exploded = false;

        collider.enabled = true;
        foreach (var obj in mineObjects) {
            obj.SetActive(true);
        }

        racers = new HashSet<Racer>();
        StartCoroutine(Explode(lifetime));
    }

    void OnTriggerEnter(Collider c) {
        Racer r = c.transform.FindComponentInParents<Racer>();
        
        if (r == null) return;
        if (Time.time <= activationTime) return;

        StartCoroutine(Explode());
    }

    public void Detonate() {
        StartCoroutine(Explode());
    }

    private bool exploded = false;
    /// <summary>
    /// The exploded flag lets only the first of the trigger, Detonate and lifetime coroutines carry
    /// out the blast; the delayed one checks the flag again after waiting.
    /// </summary>
    IEnumerator Explode(float delay = 0) {
        if (exploded) {
            yield break;
        }

        if (delay > 0) {
            yield return new WaitForSeconds(delay);
            if (exploded) {
                yield break;
            }
        }

        exploded = true;
        collider.enabled = false;

        foreach (var obj in mineObjects) {
            obj.SetActive(false);
        }

        explosionSound.Play();
        explosionParticles.Play(true);

        Collider[] colliders = Physics.OverlapSphere(transform.position, blastRadius, hitMask);

        foreach (var c in colliders) {
            Racer r = c.transform.FindComponentInParents<Racer>();

            if (r == null) continue;

            r.ApplyStun(shockPower);
        }

        yield return new WaitForSeconds(explosionParticles.duration);
        // Stops the still-waiting lifetime coroutine so it cannot run after the mine is recycled.
        StopAllCoroutines();

        RaceController.Instance.instanceGroup.Recycle(gameObject);
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.red.WithAlpha(0.5f);
        Gizmos.DrawWireSphere(transform.position, blastRadius);
    }
}
