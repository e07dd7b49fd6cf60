/*
 * Keeps settings in PlayerPrefs under fixed keys: a first-play flag, the sound level, which falls
 * back to 1 when unsaved, and the last shown camera ID, which falls back to 0.
 */
using UnityEngine;

/// <summary>
/// Saved settings, kept in PlayerPrefs.
/// </summary>
public static class SaveController
{
    /// <summary>
    /// True on the first read ever, then false.
    /// </summary>
    public static bool IsFirstPlay
    {
        get
        {
            // Reading writes the key, so only the first read after install or DeleteAll returns
            // true.
            bool first = !PlayerPrefs.HasKey("FirstPlay");
            PlayerPrefs.SetInt("FirstPlay", 0);
            return first;
        }
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static float GetDefaultSound
    {
        get { return 1f; }
    }

    public static float SetSound
    {
        set { PlayerPrefs.SetFloat("Sound", value); }
    }

    public static float GetSound
    {
        get { return PlayerPrefs.GetFloat("Sound", GetDefaultSound); }
    }

    public static int IDLastShowedCamera
    {
        get { return PlayerPrefs.GetInt("IDLastShowedCamera", 0); }
        set { PlayerPrefs.SetInt("IDLastShowedCamera", value); }
    }
}
