using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The vehicle select menu. The carousel shows the active vehicle class; the focused vehicle
/// becomes the active one, and is saved for the league once it is owned. Locked vehicles are
/// bought, skins chosen or bought, and upgrades focused and bought in the upgrade list; Race
/// starts the active event, refuelling first when the tank is short.
/// </summary>
[RequireComponent(typeof(UIMenuController))]
public class PlaneSelectController : MonoBehaviour {

	public PlaneCarrossel carrossel;
	public VehicleNameplatePanel nameplate;
	public PlaneUpgradeMenu upgradeMenu;
	public GameObject buyButton;
	public ControlNumberLabel price;
	public GameObject raceButton;
	public GameObject upgradesButton;
	public ControlLabel skinName;
	public GameObject skinBuyButton;
	public ControlNumberLabel skinPrice;
	public FuelBar fuelBar;

	List<Vehicle> vehicles;
	int skinIndex;
	bool upgradeMode;
	bool isOpen;

	public StatType? focusedUpgrade { get; private set; }

	/// <summary>
	/// No input while the carousel slides, a dialog is up or the menu is closed.
	/// </summary>
	public bool allowInput {
		get { return isOpen && !carrossel.isTransitioning && !DialogManager.isOpen; }
	}

	Vehicle vehicle {
		get { return PlayState.current.activeVehicle; }
	}

	List<Vehicle.Skin> skins {
		get { return vehicle.skins.FindAll(s => !s.hidden); }
	}

	void OnMenuOpen() {
		isOpen = true;
		var vehicleClass = PlayState.current.activeVehicleClass;
		vehicles = vehicleClass.vehicles;
		int index = Mathf.Max(0, vehicles.IndexOf(vehicle));
		carrossel.SetVehicles(vehicles, index);
		focusedUpgrade = null;
		// After a failed race on an under-ranked vehicle the upgrades are shown straight away.
		SetUpgradeMode(PlayState.current.forceUpgradeHints);
		ShowVehicle(index);
	}

	void OnMenuClose() {
		isOpen = false;
		SetUpgradeMode(false);
	}

	void Update() {
		// The focused vehicle changes when the carousel starts moving, and is shown once it stops.
		if (isOpen && !carrossel.isTransitioning && vehicles[carrossel.index] != vehicle) {
			ShowVehicle(carrossel.index);
		}
	}

	void ShowVehicle(int index) {
		PlayState.current.SetActiveVehicle(vehicles[index]);
		var current = ProfileManager.GetCurrentSkin(vehicle);
		skinIndex = Mathf.Max(0, skins.FindIndex(s => current != null && s.id == current.id));
		Refresh();
	}

	public void Refresh() {
		bool owned = ProfileManager.isVehicleUnlocked(vehicle);
		if (owned) {
			ProfileManager.SetCurrentVehicle(PlayState.current.activeLeague, vehicle);
		}

		nameplate.Refresh();
		fuelBar.Refresh();
		buyButton.SetActive(!owned);
		price.value = vehicle.price.value;
		raceButton.SetActive(owned);
		upgradesButton.SetActive(owned && !upgradeMode);

		var skin = skins.Count > 0 ? skins[skinIndex] : null;
		skinName.gameObject.SetActive(skin != null);
		if (skin != null) {
			bool skinOwned = ProfileManager.isSkinUnlocked(vehicle, skin);
			skinName.text = skin.name;
			carrossel.ShowSkin(skin);
			skinBuyButton.SetActive(owned && !skinOwned);
			skinPrice.value = skin.price.value;
		} else {
			skinBuyButton.SetActive(false);
		}

		upgradeMenu.gameObject.SetActive(upgradeMode && owned);
		if (upgradeMode && owned) {
			upgradeMenu.Refresh();
		}
	}

	void SetUpgradeMode(bool on) {
		if (upgradeMode == on) {
			return;
		}
		upgradeMode = on;
		var group = upgradeMenu.GetComponent<ControlGroup>();
		if (group != null) {
			if (on) group.Focus(); else group.Discard();
		}
	}

	public void OnClick_Next() {
		if (allowInput && !upgradeMode) {
			carrossel.Next();
		}
	}

	public void OnClick_Previous() {
		if (allowInput && !upgradeMode) {
			carrossel.Previous();
		}
	}

	void OnPressRight() {
		OnClick_Next();
	}

	void OnPressLeft() {
		OnClick_Previous();
	}

	void OnPressAction() {
		OnClick_Race();
	}

	void OnPressStart() {
		OnClick_Race();
	}

	void OnPressAction2() {
		if (allowInput) {
			Back();
		}
	}

	void OnPressBack() {
		OnPressAction2();
	}

	public void OnClick_Buy() {
		if (!allowInput || ProfileManager.isVehicleUnlocked(vehicle)) {
			return;
		}
		ShopService.PurchaseVehicle(vehicle, bought => Refresh());
	}

	/// <summary>
	/// Shows the next skin; an owned one is worn at once, another waits for OnClick_BuySkin.
	/// </summary>
	public void OnClick_NextSkin() {
		if (!allowInput || skins.Count == 0) {
			return;
		}
		skinIndex = (skinIndex + 1) % skins.Count;
		var skin = skins[skinIndex];
		if (ProfileManager.isSkinUnlocked(vehicle, skin) && ProfileManager.isVehicleUnlocked(vehicle)) {
			ProfileManager.SetCurrentSkin(vehicle, skin);
		}
		Refresh();
	}

	public void OnClick_BuySkin() {
		if (!allowInput || skins.Count == 0) {
			return;
		}
		var v = vehicle;
		var skin = skins[skinIndex];
		ShopService.PurchaseSkin(v, skin, bought => {
			if (bought) {
				ProfileManager.SetCurrentSkin(v, skin);
			}
			Refresh();
		});
	}

	public void OnClick_Upgrades() {
		if (allowInput && ProfileManager.isVehicleUnlocked(vehicle)) {
			SetUpgradeMode(true);
			Refresh();
		}
	}

	public void FocusUpgrade(StatType stat) {
		focusedUpgrade = stat;
		upgradeMenu.Refresh();
	}

	public void ClearPreviews() {
		focusedUpgrade = null;
		if (upgradeMenu.gameObject.activeInHierarchy) {
			upgradeMenu.Refresh();
		}
	}

	/// <summary>
	/// Buys the focused upgrade of the active vehicle, if it is not owned yet.
	/// </summary>
	public void OnClick_BuyUpgrade() {
		if (!allowInput || focusedUpgrade == null || ProfileManager.isUpgradeUnlocked(vehicle, focusedUpgrade.Value)) {
			return;
		}
		ShopService.PurchaseUpgrade(vehicle, focusedUpgrade.Value, bought => Refresh());
	}

	/// <summary>
	/// Races the active event with the active vehicle: a locked vehicle is offered for sale and a
	/// short tank is refuelled first.
	/// </summary>
	public void OnClick_Race() {
		if (!allowInput) {
			return;
		}
		if (!ProfileManager.isVehicleUnlocked(vehicle)) {
			OnClick_Buy();
			return;
		}
		if (!FuelManager.hasEnoughFuel(vehicle)) {
			FuelManager.Refuel(vehicle, refuelled => {
				if (refuelled) {
					StartEvent();
				}
			});
			return;
		}
		StartEvent();
	}

	void StartEvent() {
		PlayState.current.forceUpgradeHints = false;
		TitleUI.LoadEvent();
	}

	/// <summary>
	/// Leaves the upgrade list, or else the menu; a vehicle shown but not owned gives way to the
	/// league's saved one.
	/// </summary>
	public void Back() {
		if (upgradeMode) {
			focusedUpgrade = null;
			SetUpgradeMode(false);
			Refresh();
			return;
		}
		if (!ProfileManager.isVehicleUnlocked(vehicle)) {
			PlayState.current.SetActiveVehicle(ProfileManager.GetCurrentVehicle(PlayState.current.activeLeague));
		}
		TitleUI.Back();
	}
}
