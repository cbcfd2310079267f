// Stand-in for PlayerPrefsElite, a third-party prefs library: typed values kept through the
// engine's PlayerPrefs under the same key (booleans as int 1/0). No encryption.
using UnityEngine;

public static class PlayerPrefsElite
{
	public static int GetInt(string key) => PlayerPrefs.GetInt(key);

	public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);

	public static bool GetBoolean(string key) => PlayerPrefs.GetInt(key) == 1;

	public static void SetBoolean(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);

	public static string GetString(string key) => PlayerPrefs.GetString(key);

	public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
}
