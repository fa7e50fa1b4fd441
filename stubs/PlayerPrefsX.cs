/*
 * Stand-in for the preferences helper: bools and int, bool and string arrays kept in PlayerPrefs
 * under the given key. Strings are stored with their lengths, so any content survives; a null
 * array is kept as an empty one.
 */
using System.Linq;
using System.Text;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }
	public static bool GetBool(string name) { return PlayerPrefs.GetInt(name) == 1; }

	public static void SetIntArray(string key, int[] intArray) { PlayerPrefs.SetString(key, string.Join(",", intArray ?? new int[0])); }
	public static int[] GetIntArray(string key)
	{
		string s = PlayerPrefs.GetString(key);
		return s.Length == 0 ? new int[0] : s.Split(',').Select(int.Parse).ToArray();
	}

	public static void SetBoolArray(string key, bool[] boolArray) { SetIntArray(key, boolArray.Select(b => b ? 1 : 0).ToArray()); }
	public static bool[] GetBoolArray(string key) { return GetIntArray(key).Select(i => i == 1).ToArray(); }

	public static void SetStringArray(string key, string[] stringArray)
	{
		var sb = new StringBuilder();
		foreach (string s in stringArray ?? new string[0]) sb.Append((s ?? string.Empty).Length).Append(':').Append(s);
		PlayerPrefs.SetString(key, sb.ToString());
	}
	public static string[] GetStringArray(string key)
	{
		string s = PlayerPrefs.GetString(key);
		var list = new System.Collections.Generic.List<string>();
		for (int i = 0; i < s.Length;)
		{
			int colon = s.IndexOf(':', i);
			int length = int.Parse(s.Substring(i, colon - i));
			list.Add(s.Substring(colon + 1, length));
			i = colon + 1 + length;
		}
		return list.ToArray();
	}
}
