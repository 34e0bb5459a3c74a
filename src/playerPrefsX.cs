using System;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Keeps int and string arrays in PlayerPrefs, each under its key; a key never set reads as an
/// empty array.
/// </summary>
[Serializable]
public class playerPrefsX : MonoBehaviour
{
	public static int[] GetIntArray (String key)
	{
		return Get<int> (key);
	}

	public static void SetIntArray (String key, int[] values)
	{
		Set (key, values);
	}

	public static String[] GetStringArray (String key)
	{
		return Get<String> (key);
	}

	public static void SetStringArray (String key, String[] values)
	{
		Set (key, values);
	}

	static T[] Get<T> (String key)
	{
		return PlayerPrefs.HasKey (key) ? JsonSerializer.Deserialize<T[]> (PlayerPrefs.GetString (key)) : new T[0];
	}

	static void Set<T> (String key, T[] values)
	{
		PlayerPrefs.SetString (key, JsonSerializer.Serialize (values));
	}
}
