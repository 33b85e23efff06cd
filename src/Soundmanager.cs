/*
 * Plays looping music and one-shot clips loaded by name from Resources/Sounds, and mutes them;
 * Awake stores itself in instance and survives scene loads, so it must have run before any caller
 * uses instance.
 */
using UnityEngine;

/// <summary>
/// Music, effects and voices; made once and kept across scenes.
/// </summary>
public class Soundmanager : MonoBehaviour
{
    public static Soundmanager instance;

    public AudioSource music;
    public AudioSource sfx;
    public AudioSource sfxLoop;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);

        music.clip = Resources.Load<AudioClip>("Sounds/bgm");
        music.loop = true;
        music.Play();
    }

    public void playSFX(string clip)
    {
        sfx.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + clip));
    }

    public void playDub(string clip)
    {
        // Voices share the effects source, so muting sound silences them too.
        playSFX(clip);
    }

    public void MuteMusic(bool mute)
    {
        music.mute = mute;
    }

    public void MuteSound(bool mute)
    {
        sfx.mute = mute;
        sfxLoop.mute = mute;
    }

    public void stopSfXLoop()
    {
        sfxLoop.Stop();
    }
}
