using UnityEngine;

/// <summary>
/// The version of this build, stored in the profile on the first and on every load.
/// </summary>
public static class BuildInfo {
	public const string value = "1.0.0";
}
