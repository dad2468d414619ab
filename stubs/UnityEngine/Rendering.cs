// Stand-in for UnityEngine.Renderer, MeshRenderer, LineRenderer, TrailRenderer and ParticleSystem
// (Unity engine): state only, no pixels. A particle system plays in scaled time: isPlaying until its
// duration has passed (unless loop), alive while it plays and for startLifetime after emitting ends.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        LineRenderer pointsOwner;

        // The vertices (a copy made by Instantiate gets its own).
        internal Vector3[] positions
        {
            get
            {
                if (pointsOwner != this)
                {
                    points = (Vector3[])points.Clone();
                    pointsOwner = this;
                }
                return points;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            positions[index] = position;
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    public class ParticleSystem : Component
    {
        bool playing, emitted;
        float startedAt, emitEndsAt;

        public bool loop = true;
        public float duration = 5f;
        public float startLifetime = 5f;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public bool playOnAwake = true;

        public bool isPlaying => playing && (loop || Time.time - startedAt < duration);

        // As in Unity, a system set to play on awake starts when its object becomes active; it stops
        // and loses its particles when the object becomes inactive.
        void OnEnable()
        {
            if (playOnAwake)
            {
                Play(false);
            }
        }

        void OnDisable()
        {
            playing = emitted = false;
        }

        List<ParticleSystem> Systems(bool withChildren)
        {
            var all = withChildren ? new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>()) : new List<ParticleSystem>();
            if (!all.Contains(this))
            {
                all.Insert(0, this);
            }
            return all;
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (!p.isPlaying)
                {
                    p.startedAt = Time.time;
                }
                p.playing = p.emitted = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (p.isPlaying)
                {
                    p.emitEndsAt = Time.time;
                }
                else if (p.playing)
                {
                    p.emitEndsAt = p.startedAt + p.duration;
                }
                p.playing = false;
            }
        }

        // Alive while it plays, and while the particles it emitted live on.
        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                float end = p.playing ? p.startedAt + p.duration : p.emitEndsAt;
                bool emitting = p.emitted && p.enableEmission && p.emissionRate > 0f;
                if (p.isPlaying || (emitting && Time.time < end + p.startLifetime))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
