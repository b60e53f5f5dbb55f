/*
 * Settings kept between scenes and runs: read from PlayerPrefs on first use, written by SAVE_STATE.
 * Volumes step from 0 to 10, spin speed from 1 to 5.
 */
using UnityEngine;

public static class GlobalVariables
{
    public static int spinSpeed = PlayerPrefs.GetInt("SpinSpeed", 3);
    public static int musicVolume = PlayerPrefs.GetInt("MusicVolume", 10);
    public static int soundVolume = PlayerPrefs.GetInt("SoundVolume", 10);

    // Kick per colour channel when the core is hit.
    private static readonly float[] initialAberration = { 0.02f, 0.03f, 0.04f };

    /// <summary>
    /// Times fixedDeltaTime (0.02) this gives 0.94 a frame, so a kick dies away in about a second.
    /// </summary>
    public static float getAberrationFadeAmount()
    {
        return 47.0f;
    }

    public static float getInitialAberration(int channel)
    {
        return initialAberration[channel];
    }

    public static void SAVE_STATE()
    {
        PlayerPrefs.SetInt("SpinSpeed", spinSpeed);
        PlayerPrefs.SetInt("MusicVolume", musicVolume);
        PlayerPrefs.SetInt("SoundVolume", soundVolume);
        PlayerPrefs.Save();
    }
}
