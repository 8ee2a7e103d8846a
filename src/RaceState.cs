/*
 * Holds the running figures of one race (score, coins, time gates, distance, lap timing) plus a
 * key/value store kept separately for each value type. Constructing an instance makes it the
 * static current one, so the most recently created race state is the one reached through current.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class RaceState {
    /// <summary>
    /// Overwritten by every constructor call; nothing here clears it.
    /// </summary>
    public static RaceState current;

    public int score = 0;
    public int coins = 0;
    public int totalTimeGates = 0;
    public int timeGatesHit = 0;
    public float distance = 0;
    public float timeLeft;
    public float currentLapTime = 0;
    public float lapStartTime = 0;
    public float bestLapTime = -1;
    public float raceStartTime = 0;
    public int lapTick = 0;
    public Dictionary<Type, Hashtable> data;

    public RaceState() {
        current = this;

        score = 0;
        coins = 0;
        totalTimeGates = 0;
        timeGatesHit = 0;
        distance = 0;
        currentLapTime = 0f;
        lapStartTime = 0f;
        raceStartTime = 0f;
        bestLapTime = -1;
        lapTick = 0;
        data = new Dictionary<Type, Hashtable>();
    }

    public void Set<T>(string key, T value) {
        Hashtable ht;

        if (!data.ContainsKey(typeof(T))) {
            ht = new Hashtable();
            data.Add(typeof(T), ht);
        } else {
            ht = data[typeof(T)];
        }

        ht[key] = value;
    }

    /// <summary>
    /// Reading a type that was never set adds an empty table for it, and a missing key yields
    /// default(T), e.g. 0 for int or null for a reference type. Keys are separate per type, so
    /// Get&lt;float&gt;("x") does not see a value stored with Set&lt;int&gt;("x").
    /// </summary>
    public T Get<T>(string key) {
        Hashtable ht;

        if (!data.ContainsKey(typeof(T))) {
            ht = new Hashtable();
            data.Add(typeof(T), ht);
        } else {
            ht = data[typeof(T)];
        }

        if (ht.ContainsKey(key)) {
            return (T)ht[key];
        }

        return default(T);
    }
}
