using System;

/// <summary>
/// Schedules and clears the platform's local notifications.
/// </summary>
public interface ILocalNotificationService
{
	void Schedule(DateTime time, string message, string action);

	void ClearAll();
}
