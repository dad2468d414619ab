/*
 * Plays the music on two sources, kept across scenes, and plays its clip from the start.
 * playClipFade fades the playing source out and the other in with the new clip; switchMusic goes
 * back to the last looping music after a one-shot clip (the win sound). Music and sound are toggled
 * and stored: music off mutes the two music sources, sound off mutes every other AudioSource.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Two sources let one clip fade out while the next fades in.
/// </summary>
public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. getInstance returns null until then.
    /// </summary>
    private static MusicManager instance;
    private const string KEY_MUSIC = "music_on";
    private const string KEY_SOUND = "sound_on";

    public AudioClip clip;
    public AudioSource myAudioSource_0;
    public AudioSource myAudioSource_1;
    /// <summary>
    /// volumeUp is the volume a clip fades up to; timeFade is the crossfade length in seconds.
    /// </summary>
    public float volumeUp = 1f;
    public float timeFade = 1f;

    /// <summary>
    /// current is the source that plays or fades in. music is the last looping clip, which
    /// switchMusic returns to.
    /// </summary>
    protected AudioSource current;
    protected AudioClip music;
    protected bool musicOn;
    protected bool soundOn;

    public static MusicManager getInstance()
    {
        return instance;
    }

    public void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (myAudioSource_0 == null)
        {
            myAudioSource_0 = gameObject.AddComponent<AudioSource>();
        }
        if (myAudioSource_1 == null)
        {
            myAudioSource_1 = gameObject.AddComponent<AudioSource>();
        }
        // Both toggles default to on when nothing is stored.
        musicOn = StoredInformation.GetBool(KEY_MUSIC, true);
        soundOn = StoredInformation.GetBool(KEY_SOUND, true);
        music = clip;
        current = myAudioSource_0;
        current.clip = clip;
        current.loop = true;
        current.volume = volumeUp;
        current.Play();
        applyToggles();
    }

    /// <summary>
    /// Runs each frame while sound is off, so sources created after the toggle, such as new
    /// effects, are muted too.
    /// </summary>
    public void Update()
    {
        if (!soundOn)
        {
            muteEffects(true);
        }
    }

    public void playClipFade(AudioClip clip, bool loop)
    {
        // A one-shot clip leaves music unchanged, so switchMusic can return to the looping music
        // that played before.
        if (loop)
        {
            music = clip;
        }
        AudioSource from = current;
        current = current == myAudioSource_0 ? myAudioSource_1 : myAudioSource_0;
        // Stops a fade still running, so only one fade changes the volumes at a time.
        StopAllCoroutines();
        current.clip = clip;
        current.loop = loop;
        // The new source starts silent. The fade raises it to volumeUp.
        current.volume = 0f;
        current.Play();
        StartCoroutine(fade(from, current));
    }

    private IEnumerator fade(AudioSource from, AudioSource to)
    {
        // Real time is used rather than Time.time, so a fade still moves while the game's time
        // scale is 0.
        float start = Time.realtimeSinceStartup;
        float fromVolume = from.volume;
        float t = 0f;
        while (t < 1f)
        {
            // With timeFade 1, volumeUp 1 and from at 1, after 0.25 s from is at 0.75 and to at
            // 0.25. A timeFade of 0 or less jumps straight to t = 1.
            t = timeFade > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - start) / timeFade) : 1f;
            from.volume = fromVolume * (1f - t);
            to.volume = volumeUp * t;
            // The last step (t = 1) doesn't yield, so from is stopped in the same frame that its
            // volume reaches 0.
            if (t < 1f)
            {
                yield return null;
            }
        }
        from.Stop();
    }

    public void switchMusic()
    {
        playClipFade(music, true);
    }

    public AudioClip getClip()
    {
        return current.clip;
    }

    public string getNameCurrentClip()
    {
        return current.clip == null ? string.Empty : current.clip.name;
    }

    public bool getMusicIsOn()
    {
        return musicOn;
    }

    public bool getSoundIsOn()
    {
        return soundOn;
    }

    public void ToggleMusic()
    {
        musicOn = !musicOn;
        StoredInformation.SetBool(KEY_MUSIC, musicOn);
        applyToggles();
    }

    public void ToggleSound()
    {
        soundOn = !soundOn;
        StoredInformation.SetBool(KEY_SOUND, soundOn);
        applyToggles();
    }

    private void applyToggles()
    {
        // Muting, not volume, is used, so fades go on unheard and the music is already at its
        // volume when turned back on.
        myAudioSource_0.mute = !musicOn;
        myAudioSource_1.mute = !musicOn;
        muteEffects(!soundOn);
    }

    private void muteEffects(bool mute)
    {
        // Every AudioSource in the scene except the two music sources.
        foreach (AudioSource source in FindObjectsOfType<AudioSource>())
        {
            if (source != myAudioSource_0 && source != myAudioSource_1)
            {
                source.mute = mute;
            }
        }
    }
}
