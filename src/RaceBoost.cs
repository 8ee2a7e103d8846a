/*
 * A pre-race boost that applies an ability to the player once the race reaches executionState.
 * Init subscribes to RaceController state changes.
 */
using UnityEngine;

public class RaceBoost : ScriptableObject
{
	public string title;

    public PricingTier price;
	public bool earnWithVideo;
    public AbilityConfig abilityConfig;

    public RaceControllerState executionState;

	public void Init()
	{
		RaceController.OnRaceStateChanged += OnRaceStateChanged;
	}

	public void DetachEvents()
	{
		RaceController.OnRaceStateChanged -= OnRaceStateChanged;
	}

	private void OnRaceStateChanged( RaceController rc, RaceControllerState state )
	{
        if (state == executionState)
        {
            // Unsubscribing first means each Init leads to at most one application, and later
            // entries into the same state do nothing.
            DetachEvents();
            Debug.Log("EXECUTING RACE BOOST " + title + " ABILITY!");
    
            var a = new Ability(abilityConfig);
            a.ApplyEffect(rc.Player);
        }
	}
}
