/*
 * Stores a DateTime in PlayerPrefs as invariant round-trip "o" text and parses it back with
 * RoundtripKind, so a Utc or Local kind survives. A missing key gives the caller's default.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>Timestamps kept in PlayerPrefs.</summary>
public static class TimeManager
{
    public static DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
            return defaultValue;
        return DateTime.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    }

    public static void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToString("o", CultureInfo.InvariantCulture));
    }
}
