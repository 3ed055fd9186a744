// A stand-in of the PlayerPrefsX helper: booleans kept in PlayerPrefs as 1 or 0.
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool GetBool(string key) { return PlayerPrefs.GetInt(key) == 1; }
	public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
}
