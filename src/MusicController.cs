/*
 * Plays the tutorial's music and its sounds: music through musicSource at the music volume, sounds
 * as one-shots through soundSource at the sound volume (both from GlobalVariables).
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioSource soundSource;
    public AudioClip tutorialMusic;
    public AudioClip hurtSound;
    public AudioClip lightHurtSound;
    public AudioClip shotSound;
    /// <summary>
    /// One spawn sound per enemy layer: triangle, square, pentagon.
    /// </summary>
    public AudioClip[] enemySpawnSounds;

    public void stopMusic()
    {
        musicSource.Stop();
    }

    public void startTutorialMusic()
    {
        musicSource.clip = tutorialMusic;
        musicSource.loop = true;
        updateVolume();
        musicSource.Play();
    }

    // Called when the pause menu changes the music volume, so it is heard at once.
    public void updateVolume()
    {
        musicSource.volume = GlobalVariables.musicVolume / 10.0f;
    }

    // Heavy for a core hit by an enemy, light for an enemy bullet.
    public void playHurtSound(bool heavy)
    {
        playSound(heavy ? hurtSound : lightHurtSound);
    }

    public void playEnemySpawnSounds(int layer)
    {
        playSound(enemySpawnSounds[layer]);
    }

    public void playShotSound()
    {
        playSound(shotSound);
    }

    private void playSound(AudioClip clip)
    {
        soundSource.PlayOneShot(clip, GlobalVariables.soundVolume / 10.0f);
    }
}
