/*
 * Plays background music and game sounds through four AudioSources, and keeps one SoundManager
 * alive across scene loads. Start loads UserPrefs, applies the saved mute flags and volume, then
 * starts the music. Clips are found by name in the clip arrays. Each mute setting is saved to
 * UserPrefs before it is applied.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource BackgroundSoundSource;
    public AudioSource EffectSoundSource;
    public AudioSource AnimalSoundSource;
    public AudioSource LoopSoundSource;

    public AudioClip[] EffectSounds;
    public AudioClip[] AnimalSounds;
    public AudioClip[] LoopSounds;

    static SoundManager kept;

    void Awake()
    {
        // A second copy, such as one in a reloaded scene, destroys itself so that the first copy
        // keeps playing.
        if (kept != null && kept != this)
        {
            Destroy(gameObject);
            return;
        }
        kept = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        // Clears the static field only when the kept copy goes, so a later copy can take its
        // place.
        if (kept == this)
        {
            kept = null;
        }
    }

    void Start()
    {
        UserPrefs.Load();
        ApplySound();
        ApplyMusic();
        // The saved volume is on a 0 to 19 scale: 19 gives 1.0 and 10 gives about 0.53.
        setAllVolume(UserPrefs.GameVolume / 19f);
        BackgroundSoundSource.Play();
    }

    public void playGameEffectSound(string soundName)
    {
        AudioClip clip = FindClip(EffectSounds, soundName);
        if (clip == null)
        {
            return;
        }
        EffectSoundSource.clip = clip;
        EffectSoundSource.Play();
    }

    public void playAnimalSound(string soundName)
    {
        // The name Stop stops only the loop source.
        if (soundName == "Stop")
        {
            LoopSoundSource.Stop();
            return;
        }
        // Loop clips are looked up first. A loop that is already playing the same clip keeps
        // running instead of restarting.
        AudioClip loop = FindClip(LoopSounds, soundName);
        if (loop != null)
        {
            if (LoopSoundSource.isPlaying && LoopSoundSource.clip == loop)
            {
                return;
            }
            LoopSoundSource.clip = loop;
            LoopSoundSource.Play();
            return;
        }
        AudioClip clip = FindClip(AnimalSounds, soundName);
        if (clip == null)
        {
            return;
        }
        AnimalSoundSource.clip = clip;
        AnimalSoundSource.Play();
    }

    /// <summary>
    /// Returns the first clip whose name matches exactly, or null when there is none.
    /// </summary>
    AudioClip FindClip(AudioClip[] clips, string soundName)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == soundName)
            {
                return clip;
            }
        }
        return null;
    }

    public void MuteSound()
    {
        UserPrefs.isSound = false;
        UserPrefs.Save();
        ApplySound();
    }

    public void UnMuteSound()
    {
        UserPrefs.isSound = true;
        UserPrefs.Save();
        ApplySound();
    }

    public void MuteMusic()
    {
        UserPrefs.isMusic = false;
        UserPrefs.Save();
        ApplyMusic();
    }

    public void UnMuteMusic()
    {
        UserPrefs.isMusic = true;
        UserPrefs.Save();
        ApplyMusic();
    }

    void ApplySound()
    {
        // The sound setting mutes the three effect-type sources; the music setting covers the
        // background source alone.
        EffectSoundSource.mute = !UserPrefs.isSound;
        AnimalSoundSource.mute = !UserPrefs.isSound;
        LoopSoundSource.mute = !UserPrefs.isSound;
    }

    void ApplyMusic()
    {
        BackgroundSoundSource.mute = !UserPrefs.isMusic;
    }

    public void setAllVolume(float volume)
    {
        BackgroundSoundSource.volume = volume;
        EffectSoundSource.volume = volume;
        AnimalSoundSource.volume = volume;
        LoopSoundSource.volume = volume;
    }
}
