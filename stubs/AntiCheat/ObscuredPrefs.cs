// Stands in for the Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): kept in PlayerPrefs, not obscured.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }
    }
}
