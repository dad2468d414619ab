// Stand-in for UnityEngine.AnimationClip, AnimationState, Animation and Animator (Unity engine): state
// only, no pose. A state's time runs in scaled time while it plays; a state that plays once (its wrap
// mode, else its clip's, else the Animation's, Default meaning once) stops and rewinds when its clip's
// length has passed. The Animator stores the parameters set on it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; private set; }
        public WrapMode wrapMode;

        // Host: a clip of that many seconds.
        public static AnimationClip Create(string name, float lengthSeconds, WrapMode wrapMode = WrapMode.Default)
        {
            return new AnimationClip { name = name, length = lengthSeconds, wrapMode = wrapMode };
        }
    }

    public class AnimationState
    {
        internal readonly Animation owner;
        bool playing;
        float baseTime, startedAt;

        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public WrapMode wrapMode;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
        }

        public float length => clip == null ? 0f : clip.length;

        WrapMode Mode => wrapMode != WrapMode.Default ? wrapMode : clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode;

        float RawTime
        {
            get
            {
                float t = playing ? baseTime + (Time.time - startedAt) * speed : baseTime;
                if (playing && (Mode == WrapMode.Default || Mode == WrapMode.Once) && (speed >= 0f ? t >= length : t <= 0f))
                {
                    playing = false;
                    baseTime = t = 0f;
                }
                return t;
            }
        }

        public bool enabled
        {
            get
            {
                _ = RawTime;
                return playing;
            }
            set
            {
                baseTime = RawTime;
                startedAt = Time.time;
                playing = value;
            }
        }

        public float time
        {
            get { return RawTime; }
            set
            {
                _ = RawTime; // a state that has ended stays stopped (Rewind does not replay it)
                baseTime = value;
                startedAt = Time.time;
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> list = new List<AnimationState>();
        AnimationClip defaultClip;

        public WrapMode wrapMode;
        public bool playAutomatically = true;

        // As in Unity, the default clip plays when the object becomes active, if playAutomatically;
        // the states stop when it becomes inactive.
        void OnEnable()
        {
            if (playAutomatically)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }

        // A copy made by Instantiate gets states of its own, stopped.
        List<AnimationState> states
        {
            get
            {
                if (list.Count > 0 && list[0].owner != this)
                {
                    list = list.ConvertAll(s => new AnimationState(this, s.clip, s.name) { speed = s.speed, wrapMode = s.wrapMode });
                }
                return list;
            }
        }

        // The default clip, which Play() plays; setting it adds its state.
        public AnimationClip clip
        {
            get { return defaultClip; }
            set
            {
                defaultClip = value;
                if (value != null && this[value.name] == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(this, clip, newName));
        }

        public bool isPlaying => states.Exists(s => s.enabled);

        public bool Play() => defaultClip != null && Play(defaultClip.name);

        // Plays the state from its start, unless it is playing already; the other states stop.
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            float from = state.enabled ? state.time : 0f;
            Stop();
            state.time = from;
            state.enabled = true;
            return true;
        }

        // Every state stops and rewinds.
        public void Stop()
        {
            states.ForEach(s => { s.enabled = false; s.time = 0f; });
        }

        public void Rewind()
        {
            states.ForEach(s => s.time = 0f);
        }

        // The states, as foreach gives them in Unity.
        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        Animator valuesOwner;

        // Every trigger set, in order (for the host to see).
        internal List<string> triggers = new List<string>();

        // What was set by name (a copy made by Instantiate gets its own).
        internal Dictionary<string, object> parameters
        {
            get
            {
                if (valuesOwner != this)
                {
                    values = new Dictionary<string, object>(values);
                    triggers = new List<string>(triggers);
                    valuesOwner = this;
                }
                return values;
            }
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            triggers.Add(name);
        }
    }
}
