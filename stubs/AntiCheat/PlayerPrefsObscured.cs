// Stand-in for CodeStage Anti-Cheat Toolkit's PlayerPrefsObscured (encrypted PlayerPrefs).
// Instead of encrypting, it keeps every value plainly in UnityEngine.PlayerPrefs, so it lives in the same prefs
// file as the game's other settings; a missing key gives the default value.
using UnityEngine;

namespace CodeStage.AntiCheat
{
	public static class PlayerPrefsObscured
	{
		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static int GetInt(string key)
		{
			return PlayerPrefs.GetInt(key);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static void SetFloat(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return PlayerPrefs.GetFloat(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static string GetString(string key, string defaultValue)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}

// Imported by the game (no obscured type is used); C# needs a type for the namespace to exist.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	internal static class NamespacePlaceholder
	{
	}
}
