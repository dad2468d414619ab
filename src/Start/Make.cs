// The start's builders: plain objects, sprites, texts, buttons, clips and prefabs as the scenes held them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// All sprites share the one Sprites collection, so Init must run before any sprite helper. A
    /// name not yet in the collection is appended to it rather than rejected.
    /// </summary>
    public static class Make
    {
        // Ids 1, 2 (HookActivate) and 5, 6 (Hook) are set by number in src/.
        static readonly string[] fixedSprites = { "blank", "hook_activate_off", "hook_activate_on", "hook_bomb", "hook_gear", "hook", "hook_inrange" };

        // Names src/ sets by string.
        static readonly string[] codeSprites =
        {
            "UI_mapmusic_mute", "UI_mapmusic", "UI_map_soundbutton", "UI_map_soundbuttonmute",
            "levelicon_complete", "levelicon_locked", "levelicon_timebonus_locked", "levelicon_trophybonus_locked",
            "levelicon_incomplete", "UI_map_raceicon", "UI_bossicon", "UI_redgem", "UI_timemedalpedestal",
            "UI_gemrophypedestal", "CS_star_empty", "CS_star_full", "CS_trial_lock_facebook", "CS_trial_lock_gem",
            "CS_storelock", "CS_buylock", "CS_trial_lock", "CS_paid_lock_gem", "boss_openeye", "boss_closedeye",
            "boss_brokeneye"
        };

        /// <summary>
        /// Calling Init again replaces this collection, and sprites made before it keep pointing at
        /// the old one.
        /// </summary>
        public static tk2dSpriteCollectionData Sprites;

        public static void Init()
        {
            Sprites = tk2dSpriteCollectionData.Create(fixedSprites);
            Sprites.name = "Sprites";
            // The codeSprites names are registered right after creation, so they hold ids ahead of
            // any name SpriteId adds later.
            Names(codeSprites);
        }

        public static int SpriteId(string name)
        {
            // The -1 is taken as not found. An unknown name is appended as a new definition and
            // its index is returned: with definitions at ids 0 to 6, the next new name gets 7. The
            // array is copied, extended by one and written back for each such name.
            int id = Sprites.GetSpriteIdByName(name, -1);
            if (id >= 0)
            {
                return id;
            }
            var list = new List<tk2dSpriteDefinition>(Sprites.spriteDefinitions);
            list.Add(new tk2dSpriteDefinition { name = name });
            Sprites.spriteDefinitions = list.ToArray();
            return list.Count - 1;
        }

        /// <summary>
        /// Registers names ahead of use and drops the ids, so these names take ids in the order
        /// given unless already present.
        /// </summary>
        public static void Names(params string[] names)
        {
            foreach (string name in names)
            {
                SpriteId(name);
            }
        }

        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            // The parent is set before the position, so x, y and z are local to the parent, or
            // world coordinates when there is none. Setting the parent afterwards would keep the
            // world position instead.
            if (parent != null)
            {
                go.transform.parent = parent.transform;
            }
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        public static tk2dSprite Sprite(string name, GameObject parent, string sprite, float x = 0, float y = 0, float z = 0)
        {
            return AddSprite(Obj(name, parent, x, y, z), sprite);
        }

        public static tk2dSprite AddSprite(GameObject go, string sprite)
        {
            tk2dSprite s = go.AddComponent<tk2dSprite>();
            // The collection is set before the id, since the id indexes into Sprites.
            s.Collection = Sprites;
            s.spriteId = SpriteId(sprite);
            return s;
        }

        public static tk2dTextMesh Text(string name, GameObject parent, string text, float x = 0, float y = 0, float z = 0)
        {
            tk2dTextMesh t = Obj(name, parent, x, y, z).AddComponent<tk2dTextMesh>();
            t.text = text;
            return t;
        }

        // A UI button: sprite, box collider of its size, tk2dUIItem.
        public static tk2dUIItem Button(string name, GameObject parent, string sprite, float x = 0, float y = 0, float w = 2, float h = 1, float z = 0)
        {
            // The collider is not a trigger. Its size comes from w and h, 2 by 1 by default, and
            // Box gives it a depth of 1.
            GameObject go = Obj(name, parent, x, y, z);
            AddSprite(go, sprite);
            Box(go, w, h, false);
            return go.AddComponent<tk2dUIItem>();
        }

        public static BoxCollider Box(GameObject go, float w, float h, bool trigger)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(w, h, 1);
            box.isTrigger = trigger;
            return box;
        }

        public static SphereCollider Ball(GameObject go, float radius, bool trigger)
        {
            SphereCollider ball = go.AddComponent<SphereCollider>();
            ball.radius = radius;
            ball.isTrigger = trigger;
            return ball;
        }

        public static AudioClip Clip(string name, float length)
        {
            return AudioClip.Create(name, length);
        }

        public static AudioSource Audio(GameObject go, AudioClip clip = null)
        {
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            // Sources start silent; Unlock in Prefabs turns playOnAwake back on for its own clip.
            source.playOnAwake = false;
            return source;
        }

        public static Animation Anim(GameObject go, string clip, float length, WrapMode mode = WrapMode.Once)
        {
            Animation animation = go.AddComponent<Animation>();
            animation.clip = AnimationClip.Create(clip, length, mode);
            // Nothing plays on its own: playAutomatically is off, and the default wrap plays the
            // clip once.
            animation.playAutomatically = false;
            return animation;
        }

        public static Camera Camera(string name, float x, float y, float z, bool main = true)
        {
            GameObject go = Obj(name, null, x, y, z);
            // The MainCamera tag is what Unity's Camera.main looks for; pass main as false for
            // extra cameras.
            if (main)
            {
                go.tag = "MainCamera";
            }
            return go.AddComponent<Camera>();
        }

        public static ParticleSystem Particles(GameObject go, bool play = false)
        {
            ParticleSystem particles = go.AddComponent<ParticleSystem>();
            // Systems made here do not loop and last 1. Effect sets its own duration, and
            // LevelSelected turns looping back on.
            particles.playOnAwake = play;
            particles.loop = false;
            particles.duration = 1f;
            return particles;
        }

        // A template outside the scene; registered at path when given.
        public static GameObject Prefab(GameObject go, string path = null)
        {
            // The same object is returned so calls can be chained, as Effect and Prefabs.Item do.
            EngineHost.Prefab(go);
            if (path != null)
            {
                Resources.Register(path, go);
            }
            return go;
        }

        public static GameObject Effect(string name, float life = 1f)
        {
            // For example, Effect("effect_gem", 0.5f) yields a prefab whose particles play on
            // awake for 0.5 and that carries an auto-destruct component. It is not registered
            // under any path.
            GameObject go = Obj(name);
            Particles(go, true).duration = life;
            go.AddComponent<CFX_AutoDestructShuriken>();
            return Prefab(go);
        }
    }
}
