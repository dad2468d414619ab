// The prefabs the scenes and levels instantiate, registered in the Resources registry at their
// AssetsPath paths, and the art and sound placeholders: blank sprites and clips with a length.
using System.Collections.Generic;
using Assets.Script.Item;
using Assets.Script.LevelSaving;
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// Register fills the prefab fields inside an EngineHost.Build callback. Make.Init must come
    /// first, since every sprite helper uses Make.Sprites. Levels needs Assets and Reaper to be set
    /// before it builds.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// Maps each "Prefabs/NAME" path to the id the level saves store; Id and Item both go
        /// through it.
        /// </summary>
        public static AssetsPath Assets;
        public static Dictionary<string, GameObject> Items = new Dictionary<string, GameObject>();
        public static GameObject LoadingScreen, LevelSelected, UnlockEffect, UnlockTime, UnlockTrophy, IntroMap;
        public static GameObject GemFly, GemSpark, MedalPopup, RedGemPopup;
        public static Reaper Reaper;
        /// <summary>
        /// One background prefab for each WorldType value, filled in by Effects.
        /// </summary>
        public static Dictionary<WorldType, GameObject> Backgrounds = new Dictionary<WorldType, GameObject>();

        // The id of a level item prefab, as LevelSaveData stores it.
        public static int Id(string name)
        {
            // Fails while Assets is still unset before Register. For example, Id("Gem") looks up
            // "Prefabs/Gem".
            return Assets.getIdPrefab("Prefabs/" + name);
        }

        public static void Register()
        {
            // A repeat call starts from empty dictionaries and a new AssetsPath.
            Items.Clear();
            Backgrounds.Clear();
            Assets = ScriptableObject.CreateInstance<AssetsPath>();
            EngineHost.Build(() =>
            {
                // Order matters here: LevelItems reads the effects and clips that Effects makes,
                // and Devices and Rigs run after the item prefabs exist.
                Effects();
                LevelItems();
                Interface();
                Devices.Register();
                Rigs.Register();
            });
        }

        // Adds a level item prefab under Prefabs/NAME and gives it its id.
        public static GameObject Item(GameObject go)
        {
            // The object goes into Resources under its path first, then the asset entry at its id
            // gets the object. A second item with the same name replaces the first in Items.
            Make.Prefab(go, "Prefabs/" + go.name);
            Items[go.name] = go;
            Assets.assets[Id(go.name)].o = go;
            return go;
        }

        /// <summary>
        /// Shared by the builders below: set by Effects and read by HookEffects, LevelItems and
        /// Player.
        /// </summary>
        static GameObject death, gemEffect, keyEffect, doorEffect, hookEffect, outOfRange;
        static AudioClip hookSuccess, hookRelease, hookOut;

        static void Effects()
        {
            death = Make.Effect("effect_death", 1f);
            gemEffect = Make.Effect("effect_gem", 0.5f);
            keyEffect = Make.Effect("effect_key", 0.5f);
            doorEffect = Make.Effect("effect_door", 2f);
            hookEffect = Make.Effect("effect_hook", 0.5f);
            outOfRange = Make.Effect("effect_hook_outofrange", 0.5f);
            // Unlike the other effects, this one also shows a sprite and has audio, a 0.3 trigger
            // ball and EffectDeleteCollide.
            Make.AddSprite(outOfRange, "hook_outofrange");
            Make.Audio(outOfRange);
            Make.Ball(outOfRange, 0.3f, true);
            outOfRange.AddComponent<EffectDeleteCollide>();
            hookSuccess = Make.Clip("hook_success", 0.3f);
            hookRelease = Make.Clip("hook_release", 0.3f);
            hookOut = Make.Clip("hook_out_of_range", 0.3f);
            foreach (WorldType world in System.Enum.GetValues(typeof(WorldType)))
            {
                GameObject bg = Make.Obj("background_" + world);
                // Object names keep the enum's case while sprite names are lower case. For
                // WorldType.Forest the object is "background_Forest" and its sprite
                // "background_forest", which is appended to Make.Sprites if new.
                Make.AddSprite(bg, "background_" + world.ToString().ToLower());
                bg.AddComponent<MeshRenderer>();
                Backgrounds[world] = Make.Prefab(bg);
            }
        }

        /// <summary>
        /// Each call builds a new EffectPrefab, but every one points at the same shared effect
        /// objects and clips. Effects must have run first, or GetComponent is called on a null
        /// hookEffect.
        /// </summary>
        public static EffectPrefab HookEffects()
        {
            return new EffectPrefab
            {
                effect_hook_activate_prefab = hookEffect.GetComponent<ParticleSystem>(),
                effect_hook_outOfRange_prefab = outOfRange,
                sound_hook_success = hookSuccess,
                sound_hook_release = hookRelease,
                sound_hook_out_of_range = hookOut
            };
        }

        // A level object: sprite, trigger collider and its component.
        public static T Thing<T>(string name, string sprite, float radius = 0.4f) where T : Component
        {
            GameObject go = Make.Obj(name);
            Make.AddSprite(go, sprite);
            // The collider is a trigger, so the player passes through level objects instead of
            // colliding with them.
            Make.Ball(go, radius, true);
            return go.AddComponent<T>();
        }

        public static T Hook<T>(string name, string sprite = "hook") where T : Hook
        {
            GameObject go = Make.Obj(name);
            Make.AddSprite(go, sprite);
            Make.Audio(go);
            Make.Ball(go, 0.3f, true);
            T hook = go.AddComponent<T>();
            // The player hangs 2.5 from a hook, the ring radius that Basic in Levels uses for
            // gems, key and door. The squared limit of 9 is a length of 3.
            hook.stringLengthForPlayer = 2.5f;
            hook.maxStringLengthSquared = 9f;
            hook.effectHook = new Hook.HookEffect();
            hook.effectHookPrefab = HookEffects();
            return hook;
        }

        // Taken in flight: the player goes through without turning back.
        static T Takeable<T>(string name, string sprite, float radius = 0.4f) where T : ITakeable
        {
            T thing = Thing<T>(name, sprite, radius);
            thing.playerCanGoThrowItem = true;
            return thing;
        }

        static void LevelItems()
        {
            // Registered in this order: Player, Hook, Gem, RedGem0 to RedGem2, Combo, Key, Door
            // and Spike, each under Prefabs/ plus its name.
            Item(Player());
            Item(Hook<Hook>("Hook").gameObject);
            Gem gem = Takeable<Gem>("Gem", "gem", 0.3f);
            gem.effectPrefab = gemEffect.GetComponent<ParticleSystem>();
            Item(gem.gameObject);
            for (int i = 0; i < 3; i++)
            {
                // The names RedGem0 to RedGem2 are the ones Levels places, each gem's id equals
                // its digit, and all three share the plain gem's effect.
                Gem red = Takeable<Gem>("RedGem" + i, "gem_red", 0.3f);
                red.isRed = true;
                red.id = i;
                red.effectPrefab = gem.effectPrefab;
                Item(red.gameObject);
            }
            Combo combo = Takeable<Combo>("Combo", "gem_combo", 0.3f);
            combo.effectPrefab = gem.effectPrefab;
            Item(combo.gameObject);
            Key key = Takeable<Key>("Key", "key");
            key.effect_keypickup = keyEffect.GetComponent<ParticleSystem>();
            Item(key.gameObject);
            // The door gets a wider 0.6 trigger than the 0.3 gems and the 0.4 default.
            Door door = Takeable<Door>("Door", "door", 0.6f);
            door.effectPrefab = doorEffect.GetComponent<ParticleSystem>();
            Make.Anim(door.gameObject, "door_open", 0.5f);
            door.gameObject.AddComponent<SmoothMoves.BoneAnimation>().AddClip("door", 0.5f, 30);
            Item(door.gameObject);
            Item(Thing<Spike>("Spike", "spike", 0.4f).gameObject);

            // The reaper is not passed to Item, so it has no entry in Items. It is kept in this
            // field under Prefabs/Reaper, and Levels puts it in each level's event info.
            Reaper = Thing<Reaper>("Reaper", "reaper", 0.5f);
            Reaper.myAnimator = Reaper.gameObject.AddComponent<Animator>();
            Reaper.gameObject.AddComponent<MoverFollow>().speed = 1.5f;
            Make.Prefab(Reaper.gameObject, "Prefabs/Reaper");
        }

        static readonly string[] playerClips = { "idle", "talk", "slide", "bounce", "hook", "fly", "death" };

        // The player with its bone animation clips (Player.PLAYER_ANIMATION_* order), hands, string,
        // trail and sounds.
        public static SmoothMoves.BoneAnimation Bones(GameObject go)
        {
            SmoothMoves.BoneAnimation bones = go.AddComponent<SmoothMoves.BoneAnimation>();
            foreach (string clip in playerClips)
            {
                // The death clip lasts 1 and each other clip 0.8.
                bones.AddClip(clip, clip == "death" ? 1f : 0.8f, 30);
            }
            bones.mMaterials.Add(new Material(Shader.Find("Diffuse")) { name = "character_default" });
            return bones;
        }

        static GameObject Player()
        {
            GameObject go = Make.Obj("Player");
            go.tag = "Player";
            Make.AddSprite(go, "player");
            go.AddComponent<MeshRenderer>();
            Make.Audio(go);
            go.AddComponent<Rigidbody>().freezeRotation = true;
            // Unlike the level objects, the player's ball is solid, and the Rigidbody's rotation
            // is frozen so physics does not turn it.
            Make.Ball(go, 0.4f, false);
            Bones(go);
            Player p = go.AddComponent<Player>();
            p.trailParticle = Make.Particles(Make.Obj("trail", go));
            // The dust sits 0.4 below the centre, at the bottom of the player's 0.4 ball.
            p.dust = Make.Particles(Make.Obj("dust", go, 0, -0.4f));
            p.lineRenderer = Make.Obj("string", go).AddComponent<LineRenderer>();
            p.lineRenderer.enabled = false;
            p.effectDeathPrefab = death.GetComponent<ParticleSystem>();
            p.speedString = 2f;
            p.speedMinAround = 7f;
            p.speedMaxAround = 12f;
            p.defaultAcceleration = 0.3f;
            p.maxAcceleration = 1f;
            p.tiltInfo = new Player.TiltStruct();
            // The hooked hand sits at (0.3, 0.3) and the free hands at x ±0.3. The hooked one
            // starts inactive, so only the two free hands show at first.
            p.animationInfo = new Player.PlayerAnimationInfo
            {
                handHooked = Make.Sprite("hand_hooked", go, "hand", 0.3f, 0.3f).gameObject,
                hand_Unhooked_left = Make.Sprite("hand_left", go, "hand", -0.3f, 0).gameObject,
                hand_Unhooked_right = Make.Sprite("hand_right", go, "hand", 0.3f, 0).gameObject,
                startingPosHandHooked = new Vector2(0, 0),
                radius = 0.3f
            };
            p.animationInfo.handHooked.SetActive(false);
            p.audioSound = new Player.AudioSoundPlayer
            {
                redGemCollected = Make.Clip("red_gem", 0.5f),
                gemCollected = Make.Clip("gem", 0.3f),
                keyCollected = Make.Clip("key", 0.5f),
                playerDeath = Make.Clip("death", 1f),
                winLevel = Make.Clip("win", 3f)
            };
            Recorder recorder = go.AddComponent<Recorder>();
            recorder.player = p;
            recorder.record = Content.ElderRecord;
            return go;
        }

        static void Interface()
        {
            LevelSelected = Make.Effect("effect_level_selected", 1f);
            // Looping is turned back on after Particles switched it off, and the marker turns at
            // 90 about z.
            LevelSelected.GetComponent<ParticleSystem>().loop = true;
            LevelSelected.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
            UnlockEffect = Unlock("effect_unlock");
            UnlockTime = Unlock("effect_unlock_time");
            UnlockTrophy = Unlock("effect_unlock_trophy");

            IntroMap = Make.Obj("map_intro");
            Make.AddSprite(IntroMap, "map_intro_board");
            Make.Box(IntroMap, 20, 12, false);
            IntroMap.AddComponent<tk2dUIItem>();
            for (int page = 1; page <= 2; page++)
            {
                GameObject intro = Make.Obj("intro_" + page, IntroMap);
                // Page p takes keys 2p-1 and 2p: page 1 gets map_intro_text_1 and _2, page 2 gets
                // _3 and _4, and only page 1 starts active.
                Local(Make.Text("intro_text_" + page + "_a", intro, "", 0, 1), "map_intro_text_" + (page * 2 - 1));
                Local(Make.Text("intro_text_" + page + "_b", intro, "", 0, -1), "map_intro_text_" + (page * 2));
                intro.SetActive(page == 1);
            }
            Make.Prefab(IntroMap);

            GemFly = Make.Prefab(Make.Sprite("gem_fly", null, "gem").gameObject);
            GemSpark = Make.Effect("effect_gem_counted", 0.5f);
            MedalPopup = Make.Effect("effect_medal_popup", 1f);
            RedGemPopup = Make.Effect("effect_redgem_popup", 1f);
            // Made last in this method; Persistent hands this prefab to Game.
            LoadingScreen = Loading();
        }

        static GameObject Unlock(string name)
        {
            // Lasts 1.5 and plays its own clip, 1 long, on awake, overriding Make.Audio's silent
            // default, while turning at 120 about z.
            GameObject go = Make.Effect(name, 1.5f);
            Make.Audio(go, Make.Clip(name, 1f)).playOnAwake = true;
            go.AddComponent<CFX2_AutoRotate>().speed = new Vector3(0, 0, 120);
            return go;
        }

        // A text set from a localization key when it starts.
        public static tk2dTextMesh Local(tk2dTextMesh text, string key)
        {
            text.gameObject.AddComponent<StaticLocalization>().idText = key;
            return text;
        }

        static GameObject Loading()
        {
            GameObject go = Make.Obj("loading_screen");
            Make.AddSprite(go, "loading_background");
            LoadingScreen screen = go.AddComponent<LoadingScreen>();
            // Both texts sit 0.1 toward negative z from the background sprite on the same object.
            screen.textProgress = Make.Text("loading_progress", go, "", 0, 0, -0.1f);
            // Held 1.8 in front of the camera: the tip sits inside the view.
            screen.textTip = Make.Text("loading_tip", go, "", 0, -0.6f, -0.1f);
            return Make.Prefab(go);
        }
    }
}
