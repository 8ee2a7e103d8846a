/*
 * Schedules local retention reminders whenever the app starts or goes into the background, using a
 * notification service owned by a single live controller. Each scheduling pass first clears
 * everything. Then, only if reminders are enabled in the options, it queues three fixed-offset
 * messages plus one for the latest refuel completion among unlocked vehicles. The service shown
 * here only writes to the Unity log.
 */
using UnityEngine;


public class LocalNotificationController : MonoBehaviour {

	public static LocalNotificationController Instance
	{
		get;
		private set;
	}

	private ILocalNotificationService notificationService;

	void Awake () {
		// A second controller destroys its own GameObject so Instance keeps pointing at the first,
		// and the service is created only for the instance that survives.
		if (Instance != null) {
			Destroy (gameObject);
			return;
		} else {
			notificationService = new EditorLocalNotificationService();
			Instance = this;
		}
	}
	void OnDestroy() {
		// The static reference is cleared only when it is this object, so a destroyed duplicate
		// does not null out the live controller.
		if (Instance == this) {
			Instance = null;
		}
	}

	void OnApplicationPause(bool isPaused) {
		// Runs on pause, not on resume, so reminder times are measured from when the player leaves
		// the app.
		if (isPaused) {
			SetRetentionReminders ();
		}
	}

	private void SetRetentionReminders() {
		// Clearing first keeps repeated passes (Start plus every pause) from stacking duplicate
		// reminders.
		notificationService.ClearAll ();
		if (OptionsManager.GetReminders ()) {
			var immediate = System.DateTime.Now.AddDays (2);
			var shortTerm = System.DateTime.Now.AddDays (7);
			var longTerm = System.DateTime.Now.AddDays (28);
			var action = ServiceManager.Localise (LanguageKeys.TakeOff, null);
			notificationService.Schedule (immediate, ServiceManager.Localise (LanguageKeys.RetentionImmediateMessage, null), action);
			notificationService.Schedule (shortTerm, ServiceManager.Localise (LanguageKeys.RetentionShortTermMessage, null), action);
			notificationService.Schedule (longTerm, ServiceManager.Localise (LanguageKeys.RetentionLongTermMessage, null), action);


			// Tracks the latest time across all unlocked vehicles. For example, refuels ending in
			// 1h and 3h give one reminder at 3h. Vehicles with no value are skipped, and if none
			// has one, no refuel reminder is scheduled.
			System.DateTime? refuelComplete = null;

			foreach (var vehicleClass in ServiceManager.Settings.vehicleClasses) {

				foreach (var vehicle in vehicleClass.vehicles) {
					if (ProfileManager.isVehicleUnlocked (vehicle)) {
						var r = FuelManager.GetRefuelCompleteTime (vehicle);
						if (r.HasValue) {
							if (!refuelComplete.HasValue) {
								refuelComplete = r;
							} else if (r.Value > refuelComplete.Value) {
								refuelComplete = r;
							}
						}
					}
				}
			}
			if (refuelComplete.HasValue) {
				notificationService.Schedule (refuelComplete.Value, ServiceManager.Localise (LanguageKeys.RetentionRefuelMessage, null), action);
			}
		}
	}

	void Start () {
		SetRetentionReminders ();
	}
}

public class EditorLocalNotificationService : ILocalNotificationService
{
	#region ILocalNotificationService implementation

	public EditorLocalNotificationService ()
	{
	}

	public void Schedule (System.DateTime time, string message, string action)
	{
		Debug.Log (string.Format("Local Notification {0} - {1}",time.ToString(),message));
	}

	public void ClearAll ()
	{
		Debug.Log ("Clearing all local notifications");
	}

	#endregion
}
