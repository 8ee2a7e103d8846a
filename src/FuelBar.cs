/*
 * Shows the active vehicle's fuel as a text count and three sliders, and counts down to the next
 * recharged point. Refresh recomputes fuel through FuelManager and reloads the countdown. Update
 * runs that countdown each frame, calls Refresh again when it expires and then raises
 * onFuelRefresh.
 */
using System;
using UnityEngine;

public class FuelBar : MonoBehaviour
{
    public UISlider highlightBar;
	public UISlider fuelBar;
	public UISlider rechargeBar;
	public UILabel value;

    public Color highlightOk;
    public Color highlightInvalid;

    /// <summary>
    /// Raised only when the recharge countdown expires, after the bar has been refreshed.
    /// </summary>
    public event Action onFuelRefresh;
	
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Runs on both pause and resume, so the display is recomputed when the app comes back.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        this.Refresh();
    }

	/// <summary>
	/// With no active vehicle this returns before touching any UI. Otherwise fuel is recalculated
	/// before it is read, so the values shown are up to date.
	/// </summary>
	public void Refresh()
	{
        if (PlayState.current.activeVehicle == null)
        {
            return;
        }

        Vehicle vehicle = PlayState.current.activeVehicle;
        FuelManager.RecalculateFuel(vehicle);

        float max = FuelManager.GetMaxFuel(vehicle);
        float current = FuelManager.GetVehicleFuel(vehicle);
        bool hasEnough = FuelManager.hasEnoughFuel(vehicle);

        // Text reads as current over max, for example 3/5.
        value.text = string.Format("{0}/{1}", current, max);

        this.fuelBar.value = current / max;
    
        // With enough fuel the highlight matches the fill. Without it, the highlight shows the
        // cost of one use in the invalid colour, for example cost 2 of max 5 gives 0.4.
        if (hasEnough)
        {
            this.highlightBar.value = current / max;
            this.highlightBar.foregroundWidget.color = highlightOk;
        }
        else
        {
            this.highlightBar.value = FuelManager.GetFuelCost() / max;
            this.highlightBar.foregroundWidget.color = highlightInvalid;
        }

		// A tank below max starts or restarts the countdown. A full tank clears it, so Update
		// stops counting and the recharge bar reads full.
		if (current < max)
		{			
			this.rechargeCooldown = FuelManager.GetPointRechargeRemaining(vehicle);
			this.rechargeTime = FuelManager.GetRechargeTime();
            this.UpdateRefreshBar();
		}
		else
		{
			this.rechargeTime = null;
			this.rechargeCooldown = null;
			this.UpdateRefreshBar();
		}
	}

	/// <summary>
	/// Seconds left until the next point and the full recharge period. Both are null together when
	/// the tank is full.
	/// </summary>
	float? rechargeCooldown;
	float? rechargeTime;

	void Update()
	{
		if (this.rechargeCooldown != null)
		{
			// Decrementing a nullable float keeps the value non-null here, because the surrounding
			// check has already passed.
			this.rechargeCooldown -= Time.deltaTime;

			if (this.rechargeCooldown <= 0)
			{
				// Refresh sets a fresh countdown, or clears it if the tank is now full, so the
				// expiry handling runs once per point.
				this.Refresh();

                if (this.onFuelRefresh != null)
                {
                    this.onFuelRefresh();
                }
			}
			else
			{
				this.UpdateRefreshBar();
			}
		}
	}

	void UpdateRefreshBar()
	{		
		if (this.rechargeCooldown != null)
		{
			// The bar fills as time passes. With a period of 60 and 15 seconds left it shows 1 -
			// 15/60 = 0.75.
			this.rechargeBar.value = 1 - (this.rechargeCooldown.Value / this.rechargeTime.Value);
		}
		else
		{
			this.rechargeBar.value = 1;
		}
	}
}
