/*
 * Pools placement markers. The markers are created inactive in Awake. AttachMarker activates the
 * first inactive one, creating a new one if none is free, and binds it to a racer. A coroutine
 * refreshes the active markers every refreshPeriod seconds. At race end all markers are
 * deactivated, which frees them for reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class PlacementMarkerManager : MonoBehaviour
{
    /// <summary>
    /// This is read only in Awake, so changing it later has no effect.
    /// </summary>
    public int poolSize = 10;
    private List<PlacementMarkerHUD> pool;

    public PlacementMarkerHUD placementMarkerPrefab;

    /// <summary>
    /// This is read on each pass of the loop, so a change takes effect at the next wait.
    /// </summary>
    public float refreshPeriod = 0.2f;

    private void Awake()
    {
        pool = new List<PlacementMarkerHUD>();

        for(int i = 0; i < poolSize; i++)
        {
            pool.Add(InstantiateMarker());
        }

        RaceController.OnRaceEnd += RaceController_OnRaceEnd;
    }

    private void Start()
    {
        StartCoroutine(RefreshPositions());
    }

    private IEnumerator RefreshPositions()
    {
        // The loop lasts as long as the component. Unity stops it when the object is disabled or
        // destroyed.
        while(true)
        {
            yield return new WaitForSeconds(refreshPeriod);

            for(int i = 0; i < pool.Count; i++)
            {
                if(pool[i].gameObject.activeSelf)
                {
                    pool[i].RefreshPosition();
                }
            }
        }
    }

    private void OnDestroy()
    {
        RaceController.OnRaceEnd -= RaceController_OnRaceEnd;
    }

    private void RaceController_OnRaceEnd(RaceController raceController)
    {
        // Deactivating a marker frees it for GetMarker and runs its OnDisable, which removes its
        // racer subscriptions. The marker stays parented to its racer.
        foreach(PlacementMarkerHUD marker in pool)
        {
            marker.gameObject.SetActive(false);
        }
    }

    private PlacementMarkerHUD InstantiateMarker()
    {
        PlacementMarkerHUD marker = GameObject.Instantiate(placementMarkerPrefab) as PlacementMarkerHUD;
        pool.Add(marker);
        marker.gameObject.SetActive(false);
        return marker;
    }

    private PlacementMarkerHUD GetMarker()
    {
        // A marker counts as free only by being inactive; no other record is kept.
        PlacementMarkerHUD marker = pool.FirstOrDefault(m => !m.gameObject.activeSelf);

        if(marker == null)
        {
            Debug.LogWarning("Marker pool too small");
            marker = InstantiateMarker();
            pool.Add(marker);
        }

        marker.gameObject.SetActive(true);

        return marker;
    }

    public void AttachMarker(Racer racer)
    {
        PlacementMarkerHUD marker = GetMarker();
        marker.Attach(racer);
    }
}
