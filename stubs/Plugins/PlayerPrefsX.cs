// Stand-in for the PlayerPrefsX helper: an int array kept in PlayerPrefs as one comma-joined string.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetIntArray(string key, int[] values)
	{
		string[] parts = new string[values == null ? 0 : values.Length];
		for (int i = 0; i < parts.Length; i++) parts[i] = values[i].ToString(CultureInfo.InvariantCulture);
		PlayerPrefs.SetString(key, string.Join(",", parts));
	}

	/// <summary>The array stored under key, or an empty array when the key is absent.</summary>
	public static int[] GetIntArray(string key)
	{
		if (!PlayerPrefs.HasKey(key)) return new int[0];
		string s = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(s)) return new int[0];
		string[] parts = s.Split(',');
		int[] result = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++) result[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
		return result;
	}
}
