/*
 * A track point with a target rotation, stored as a fraction of a full turn, and a random error
 * range around it. GetRotation gives each racer a repeatable offset per lap. Lerp blends two
 * waypoints along the track, wrapping past the track length when the second lies behind the first.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Waypoint {
    public TrackPointInfo point;
    public float rotation;
    public float rotationError = 0.1f;

    public Waypoint(TrackPointInfo point) {
        this.point = point;
    }

    public Waypoint Copy() {
        return new Waypoint(point.Copy()) { rotation = rotation, rotationError = rotationError };
    }

    public float GetRotation(Racer racer, float randomFactor = 1f) {
        // Seeding from the racer's name and lap makes the offset repeat for that racer on that
        // lap.
        Random.seed = racer.name.GetHashCode() + racer.CurrentLap.GetHashCode();
        
        float r = rotation + Random.Range(-rotationError, rotationError) * randomFactor;

        // Wraps once into 0..1: 0.95 plus an offset of 0.1 gives 1.05, returned as 0.05.
        if (r < 0) r += 1f;
        else if (r > 1) r -= 1f;

        return r;
    }

    public static Waypoint Lerp(Track track, Waypoint a, Waypoint b, float t) {
        Waypoint w = new Waypoint(null);
        // With trackLength 1000, a at 900, b at 100 and t 0.5, b is treated as 1100 and the result
        // is 1000.
        var newDistance = b.point.distance > a.point.distance ?
            Mathf.Lerp(a.point.distance, b.point.distance, t) :
            Mathf.Lerp(a.point.distance, b.point.distance + track.trackLength, t);

        w.point = track.GetTrackPointAtDistance(newDistance);
        w.point.distance = newDistance;
        // Rotations are blended as angles the shorter way round: 0.9 and 0.1 at t 0.5 give 360°,
        // i.e. 1.0 rather than 0.5.
        w.rotation = Mathf.LerpAngle(a.rotation * 360f, b.rotation * 360f, t) / 360f;
        w.rotationError = Mathf.LerpAngle(a.rotationError * 360f, b.rotationError * 360f, t) / 360f;

        return w;
    }

    public class Comparer : IComparer<Waypoint> {
        public int Compare(Waypoint a, Waypoint b) {
            if (object.Equals(a.point.distance, b.point.distance))
                return 0;

            return a.point > b.point ? 1 : -1;
        }
    }
}
