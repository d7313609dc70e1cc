using UnityEngine;

/// <summary>
/// The player's saved progress, kept in PlayerPrefs.
/// </summary>
public static class PrefsManager {
	public const string CurrentLevelKey = "CurrentLevel";
	public const string SelectedDogKey = "SelectedDog";

	/// <summary>
	/// The saved level, counting from 1. It is 1 when none is saved.
	/// </summary>
	public static int GetCurrentLevel () {
		return PlayerPrefs.GetInt (CurrentLevelKey, 1);
	}

	/// <summary>
	/// The saved weapon index. It is 0 when none is saved.
	/// </summary>
	public static int GetSelectedDogValue () {
		return PlayerPrefs.GetInt (SelectedDogKey, 0);
	}
}
