// Stand-in for the encrypted-prefs asset: its calls keep the values through PlayerPrefs under the
// same key, in plain form.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsUtility
{
    public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
    public static string GetEncryptedString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
    public static void SetEncryptedString(string key, string value) { PlayerPrefs.SetString(key, value); }
    public static int GetEncryptedInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
    public static void SetEncryptedInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

    public static DateTime GetDateTime(string key, DateTime defaultValue)
    {
        return System.DateTime.TryParse(PlayerPrefs.GetString(key, string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out System.DateTime value)
            ? value
            : defaultValue;
    }

    public static void SetDateTime(string key, DateTime value) { PlayerPrefs.SetString(key, value.ToString("o", CultureInfo.InvariantCulture)); }
}
