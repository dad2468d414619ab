// Stand-in for UnityEngine.AudioClip and UnityEngine.AudioSource (Unity engine): state only, no sound.
// A clip has a name and a length (AudioClip.Create(name, seconds) for the host); a source plays in
// unscaled time: isPlaying until the clip's length has passed (pitch scales it), unless loop; a disabled
// source does not play.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // Host: a clip of that many seconds.
        public static AudioClip Create(string name, float lengthSeconds)
        {
            return new AudioClip { name = name, length = lengthSeconds };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        bool playing, paused;
        float startedAt, pausedAt, oneShotEndsAt = -1f;

        // The clip last given to PlayOneShot (for the host to see what sounded).
        internal AudioClip lastOneShot;

        static float Now => Time.realtimeSinceStartup;

        float Length => clip == null ? 0f : clip.length;

        float Pitch => pitch == 0f ? 1f : pitch;

        float Elapsed => paused ? pausedAt : (Now - startedAt) * Pitch;

        bool Active => enabled && gameObject.activeInHierarchy;

        // The clip played by Play, or a clip given to PlayOneShot, is still sounding.
        public bool isPlaying => (playing && !paused && (loop || Elapsed < Length)) || Now < oneShotEndsAt;

        // As in Unity, a source set to play on awake plays its clip when enabled, and stops when disabled.
        void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }

        // Starts the clip, or goes on after Pause.
        public void Play()
        {
            if (clip == null || !Active)
            {
                return;
            }
            startedAt = paused ? Now - pausedAt / Pitch : Now;
            playing = true;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null && Active)
            {
                lastOneShot = clip;
                oneShotEndsAt = Mathf.Max(oneShotEndsAt, Now + clip.length / Pitch);
            }
        }

        public void Stop()
        {
            playing = paused = false;
            oneShotEndsAt = -1f;
        }
    }
}
