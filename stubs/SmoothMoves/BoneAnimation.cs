// Stand-in for SmoothMoves.BoneAnimation (SmoothMoves 2D bone animation plug-in): clips by index
// (name, length in seconds, fps, wrap mode) and their play state advanced by Time.deltaTime; materials
// and their swaps; no bones or meshes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
    [Serializable]
    public class AnimationClipSM_Lite
    {
        public string animationName;
        public float length = 1f;
        public float fps = 30f;
        public WrapMode wrapMode = WrapMode.Default;   // Default: the BoneAnimation's wrapMode
    }

    /// <summary>The play state of one clip.</summary>
    public class AnimationStateSM
    {
        internal BoneAnimation owner;
        internal bool playing;
        private WrapMode mode;

        public string name;
        public float length;
        public float fps;
        public float time;
        public float speed = 1f;

        public WrapMode wrapMode
        {
            get { return mode != WrapMode.Default ? mode : owner.wrapMode; }
            set { mode = value; }
        }

        public int frame
        {
            get { return (int)(time * fps); }
            set { time = fps > 0f ? value / fps : 0f; }
        }
    }

    public class BoneAnimation : MonoBehaviour
    {
        public List<AnimationClipSM_Lite> mAnimationClips = new List<AnimationClipSM_Lite>();
        public List<Material> mMaterials = new List<Material>();
        /// <summary>The material shown in place of mMaterials[i], set by SwapMaterial (null: the original).</summary>
        public List<Material> mSwappedMaterials = new List<Material>();
        public WrapMode wrapMode = WrapMode.Default;
        public bool updateColors = true;

        [NonSerialized] private AnimationStateSM[] states;
        [NonSerialized] private readonly List<int> queued = new List<int>();
        [NonSerialized] private int current = -1;

        /// <summary>Host helper: adds a clip; its index is its position in mAnimationClips.</summary>
        public AnimationClipSM_Lite AddClip(string name, float length, float fps)
        {
            var clip = new AnimationClipSM_Lite { animationName = name, length = length, fps = fps };
            mAnimationClips.Add(clip);
            return clip;
        }

        /// <summary>Name of the clip last played (it may have ended), or null.</summary>
        public string CurrentClipName
        {
            get { return current >= 0 && current < mAnimationClips.Count ? mAnimationClips[current].animationName : null; }
        }

        public bool isPlaying
        {
            get { return Array.Exists(States, s => s.playing); }
        }

        public AnimationStateSM this[int index]
        {
            get { return States[index]; }
        }

        private AnimationStateSM[] States
        {
            get
            {
                // Built on first use and again when clips were added.
                if (states == null || states.Length != mAnimationClips.Count)
                {
                    states = mAnimationClips.ConvertAll(c => new AnimationStateSM
                    {
                        owner = this, name = c.animationName, length = c.length, fps = c.fps, wrapMode = c.wrapMode
                    }).ToArray();
                }
                return states;
            }
        }

        /// <summary>Plays clip 0, or the clip last played.</summary>
        public void Play()
        {
            Play(current >= 0 ? current : 0);
        }

        /// <summary>Plays that clip alone; a clip already playing goes on from its time.</summary>
        public void Play(int index)
        {
            AnimationStateSM state = States[index];
            queued.Clear();
            foreach (AnimationStateSM s in States)
            {
                if (s != state) s.playing = false;
            }
            if (!state.playing) state.time = 0f;
            state.playing = true;
            current = index;
        }

        /// <summary>Without blending, a cross-fade is a switch to the clip.</summary>
        public void CrossFade(int index, float fadeLength = 0.3f)
        {
            Play(index);
        }

        /// <summary>PlayNow starts the clip from its start now; CompleteOthers starts it when the others end.</summary>
        public AnimationStateSM CrossFadeQueued(int index, float fadeLength, QueueMode queue)
        {
            AnimationStateSM state = States[index];
            if (queue == QueueMode.PlayNow || !isPlaying)
            {
                state.playing = false;
                Play(index);
            }
            else
            {
                queued.Add(index);
            }
            return state;
        }

        /// <summary>Stops every clip and rewinds it.</summary>
        public void Stop()
        {
            queued.Clear();
            foreach (AnimationStateSM s in States)
            {
                s.playing = false;
                s.time = 0f;
            }
        }

        /// <summary>From now on the animation shows <paramref name="to"/> where it showed <paramref name="from"/>.</summary>
        public void SwapMaterial(Material from, Material to)
        {
            for (int i = 0; i < mMaterials.Count; i++)
            {
                if (mMaterials[i] == from)
                {
                    while (mSwappedMaterials.Count <= i) mSwappedMaterials.Add(null);
                    mSwappedMaterials[i] = to;
                }
            }
        }

        void Update()
        {
            foreach (AnimationStateSM s in States)
            {
                if (!s.playing) continue;
                s.time += Time.deltaTime * s.speed;
                if (s.time < s.length) continue;
                switch (s.wrapMode)
                {
                    case WrapMode.Loop:
                    case WrapMode.PingPong:
                        s.time = s.length > 0f ? s.time % s.length : 0f;
                        break;
                    case WrapMode.ClampForever:
                        s.time = s.length;
                        break;
                    default:   // Once: the clip ends and rewinds
                        s.playing = false;
                        s.time = 0f;
                        break;
                }
            }
            if (queued.Count > 0 && !isPlaying)
            {
                List<int> rest = queued.GetRange(1, queued.Count - 1);
                Play(queued[0]);
                queued.AddRange(rest);
            }
        }
    }
}
