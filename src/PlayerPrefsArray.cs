using UnityEngine;

/// <summary>
/// Keeps a string array in PlayerPrefs: its length under key + "Length", each item under key + index.
/// </summary>
public static class PlayerPrefsArray
{
	public static string[] GetString (string key)
	{
		string[] array = new string[PlayerPrefs.GetInt (key + "Length")];
		for (int i = 0; i < array.Length; i++) {
			array [i] = PlayerPrefs.GetString (key + i);
		}
		return array;
	}

	public static void SetString (string key, string[] array)
	{
		PlayerPrefs.SetInt (key + "Length", array.Length);
		for (int i = 0; i < array.Length; i++) {
			PlayerPrefs.SetString (key + i, array [i]);
		}
	}
}
