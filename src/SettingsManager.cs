/*
 * Thin layer over Unity's PlayerPrefs with the key names for audio, mode and popup settings; a
 * missing key reads as 0, 0f or false unless another default is given, and booleans are stored as
 * ints.
 */
using UnityEngine;

/// <summary>
/// Settings kept in PlayerPrefs; booleans are stored as 0 or 1.
/// </summary>
public static class SettingsManager
{
    /// <summary>
    /// These strings are the stored keys, so renaming one loses values saved under the old string.
    /// </summary>
    public const string CurrentSong = "current_song";
    public const string isMusicMuted = "is_music_muted";
    public const string isMusicLoop = "is_music_loop";
    public const string isSoundMuted = "is_sound_muted";
    public const string volumeMusic = "volume_music";
    public const string volumeSound = "volume_sound";
    public const string lastUsedMode = "last_used_mode";
    public const string WasShowedCanBuyNoAdsPopUp = "was_showed_can_buy_no_ads_pop_up";

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        // Nothing is flushed here; PlayerPrefs writes to disk on PlayerPrefs.Save or on quit.
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key, 0f);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static bool GetBoolean(string key)
    {
        return GetBoolean(key, false);
    }

    public static bool GetBoolean(string key, bool defaultValue)
    {
        // Any nonzero int counts as true, so 2 written with SetInt reads back as true.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static void SetBoolean(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
