// The story scenes: the intro (6, Story_v2: six voiced lines, the puppet, a music switch, tints, then
// the map) and the ending (7, Story_End: five lines, the throne, then the map).
using System.Collections.Generic;
using Assets.Script.Tutorial;
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// Builds the two story scenes. Story and End share Clouds, Panel, Talker, Elder and the dark
    /// colour, and End copies Story_v2's cloud entries into its own Story_End types.
    /// </summary>
    public static class SceneStory
    {
        /// <summary>
        /// The intro tints from white to this colour, and the ending tints from this colour back to
        /// white.
        /// </summary>
        static readonly Color dark = new Color(0.45f, 0.35f, 0.55f, 1f);

        public static void Story()
        {
            // The camera starts at x -6, the start position of the first camera move.
            Camera camera = Make.Camera("Main Camera", -6, 0, -10);
            Story_v2 story = Make.Obj("Story").AddComponent<Story_v2>();
            Make.Audio(story.gameObject);
            tk2dSprite background = Make.Sprite("story_background", null, "story_background", 0, 0, 5);
            tk2dSprite castle = Make.Sprite("castle", null, "story_castle", 4, 0, 1);
            story.movingPart = Clouds();
            story.Tint_Background = Tint(background);
            story.Tint_Items = new List<Story_v2.Story_Tint> { Tint(castle) };
            // The two moves chain: -6 to 0, then 0 to (3, 1), each over 2 s. The first one's end
            // equals the second one's start.
            story.cameraMoveFirst = new Story_v2.Story_CameraInfo { camera = camera, positionStart = new Vector3(-6, 0, -10), positionEnd = new Vector3(0, 0, -10), time = 2f, ease = iTween.EaseType.easeInOutCubic };
            story.cameraMoveSecond = new Story_v2.Story_CameraInfo { camera = camera, positionStart = new Vector3(0, 0, -10), positionEnd = new Vector3(3, 1, -10), time = 2f, ease = iTween.EaseType.easeInOutCubic };
            story.dialogues = new List<Story_v2.Story_Dialogue>();
            // Each key is both the dialogue text and the suffix of its clip name, so intro_1_0
            // plays voice_intro_1_0.
            foreach (string key in new[] { "intro_1_0", "intro_1_1", "intro_2_0", "intro_2_1", "intro_3_0", "intro_3_1" })
            {
                story.dialogues.Add(new Story_v2.Story_Dialogue { text = key, clipAudio = Make.Clip("voice_" + key, 2.5f) });
            }
            story.elderAnimation = Talker("elder", -2, -1);
            story.dialoguePanel = Panel(camera);
            // The switcher is kept on the story so it can change the music later. The dark clip is
            // loaded by path, and the as cast gives null when no AudioClip is found there.
            story.musicSwitcher = Scenes.Switcher("Story");
            story.clipToSwitch = Resources.Load("sound/music/StoryDark") as AudioClip;
            story.elder_backgroundPlayer = Elder("elder_flying", null, -3, 3);

            GameObject container = Make.Obj("puppet_container", null, 6, 0);
            Animation moves = Make.Anim(container, "puppet_go", 2f);
            // The back clip is added under the same name that nameAnimationContainer_back looks
            // up.
            moves.AddClip(AnimationClip.Create("puppet_back", 2f), "puppet_back");
            GameObject puppet = Make.Sprite("puppet", container, "story_puppet").gameObject;
            // The puppet container starts inactive at (6, 0), and its bad effect starts hidden as
            // well.
            container.SetActive(false);
            story.animationPuppet = new Story_v2.AnimationPuppet
            {
                animationPuppetContainer = moves,
                animationPuppet = puppet.AddComponent<Animator>(),
                nameAnimationContainer_go = "puppet_go",
                nameAnimationContainer_back = "puppet_back",
                nameAnimation_take = "take",
                crystal = Make.Sprite("crystal", castle.gameObject, "story_crystal", 0, 2, -0.1f).transform,
                puppetTransform = puppet.transform,
                effectBad = Make.Sprite("effect_bad", puppet, "story_effect_bad").gameObject
            };
            story.animationPuppet.effectBad.SetActive(false);
        }

        /// <summary>
        /// Builds the ending. Its clouds, dialogue panel, talker and elder come from the same
        /// helpers as the intro's.
        /// </summary>
        public static void End()
        {
            Camera camera = Make.Camera("Main Camera", -6, 0, -10);
            Story_End story = Make.Obj("StoryEnd").AddComponent<Story_End>();
            Make.Audio(story.gameObject);
            tk2dSprite background = Make.Sprite("story_background", null, "story_background", 0, 0, 5);
            story.movingPart = new List<Story_End.Story_Moving>();
            // Each Story_v2 cloud entry is copied field by field into a Story_End entry, and both
            // point at the same cloud object.
            foreach (Story_v2.Story_Moving cloud in Clouds())
            {
                story.movingPart.Add(new Story_End.Story_Moving { go = cloud.go, to = cloud.to, time = cloud.time, easing = cloud.easing });
            }
            GameObject throne = Make.Sprite("throne", null, "story_throne", 4, -6, 1).gameObject;
            // The throne rises from y -6 to -1 over 1.5 s.
            story.throne = new Story_End.Story_Moving { go = throne, to = new Vector3(4, -1, 1), time = 1.5f, easing = iTween.EaseType.easeOutCubic };
            GameObject flying = Make.Obj("player_container", null, -4, 4);
            GameObject player = Make.Sprite("player", flying, "player").gameObject;
            Make.Anim(player, "Player Fly", 1f, WrapMode.Loop);
            player.AddComponent<SMOOTMOVEFUCK>();
            story.animationPlayer = new Story_End.AnimationPlayer
            {
                animationPlayerContainer = Make.Anim(flying, "player_to_throne", 2f),
                animationPlayer = Prefabs.Bones(player),
                nameAnimationContainer_go = "player_to_throne",
                nameAnimationContainer_back = "player_to_throne"
            };
            // The swap material is loaded by path, and the as cast gives null when no Material is
            // found there.
            player.AddComponent<SmootMovesSwapTexture>().newMaterial = Resources.Load("Characters/character_player") as Material;
            story.Tint_Background = new Story_End.Story_Tint { colorFrom = dark, colorTo = Color.white, time = 2f, tintObject = background };
            // The ending tints only the background, so the items list stays empty.
            story.Tint_Items = new List<Story_End.Story_Tint>();
            story.cameraMoveFirst = new Story_End.Story_CameraInfo { camera = camera, positionStart = new Vector3(-6, 0, -10), positionEnd = new Vector3(0, 0, -10), time = 2f, ease = iTween.EaseType.easeInOutCubic };
            // The second move ends at (3, 0), where the intro's ends at (3, 1).
            story.cameraMoveSecond = new Story_End.Story_CameraInfo { camera = camera, positionStart = new Vector3(0, 0, -10), positionEnd = new Vector3(3, 0, -10), time = 2f, ease = iTween.EaseType.easeInOutCubic };
            story.dialogues = new List<Story_End.Story_Dialogue>();
            foreach (string key in new[] { "end_1_0", "end_1_1", "end_2_0", "end_2_1", "end_3_0" })
            {
                story.dialogues.Add(new Story_End.Story_Dialogue { text = key, clipAudio = Make.Clip("voice_" + key, 2.5f) });
            }
            story.elderAnimation = Talker("elder", -2, -1);
            story.dialoguePanel = Panel(camera);
            story.elder_backgroundPlayer = Elder("elder_flying", null, -3, 3);
            // The switcher is made but not stored on the story.
            Scenes.Switcher("StoryEnd");
        }

        /// <summary>
        /// Each call makes three new cloud sprites, at (-12, 3), (-4, 2) and (4, 1) on z 3. Each
        /// moves 6 units right over 20 s on a linear ease, with its target taken from its world
        /// position.
        /// </summary>
        static List<Story_v2.Story_Moving> Clouds()
        {
            var clouds = new List<Story_v2.Story_Moving>();
            for (int i = 0; i < 3; i++)
            {
                GameObject cloud = Make.Sprite("cloud_" + i, null, "story_cloud", -12 + 8 * i, 3 - i, 3).gameObject;
                clouds.Add(new Story_v2.Story_Moving { go = cloud, to = cloud.transform.position + new Vector3(6, 0, 0), time = 20, easing = iTween.EaseType.linear });
            }
            return clouds;
        }

        static Story_v2.Story_Tint Tint(tk2dSprite sprite)
        {
            // The tint runs from white to dark over 2 s.
            return new Story_v2.Story_Tint { colorFrom = Color.white, colorTo = dark, time = 2f, tintObject = sprite };
        }

        // The talking elder: its bone animation plays the talk and idle clips.
        static Animation Talker(string name, float x, float y)
        {
            // The sprite is named by the caller but always uses the elder sprite. The return value
            // is its looping idle Animation.
            GameObject go = Make.Sprite(name, null, "elder", x, y).gameObject;
            Prefabs.Bones(go);
            return Make.Anim(go, "elder_idle", 1f, WrapMode.Loop);
        }

        static Story_DialoguePanel Panel(Camera camera)
        {
            // The panel is a child of the camera, at y -4 and z 9, so it moves with the camera
            // moves.
            GameObject go = Make.Sprite("dialogue_panel", camera.gameObject, "UI_dialogue_panel", 0, -4, 9).gameObject;
            Story_DialoguePanel panel = go.AddComponent<Story_DialoguePanel>();
            panel.text = Make.Text("dialogue_text", go, "", 0, 0, -0.1f);
            return panel;
        }

        // An elder that replays the recorded flight.
        public static Elder Elder(string name, GameObject parent, float x, float y)
        {
            // Builds an elder at (x, y) under parent. Its record list holds the single
            // ElderRecord, which is also its current record.
            GameObject go = Make.Obj(name, parent, x, y);
            Make.AddSprite(go, "elder");
            Make.Audio(go, Make.Clip("hook_success", 0.3f));
            Prefabs.Bones(go);
            Elder elder = go.AddComponent<Elder>();
            elder.records = new List<Record> { Content.ElderRecord };
            elder.record = Content.ElderRecord;
            elder.trailParticle = Make.Particles(Make.Obj("trail", go));
            elder.lineHook = Make.Obj("line_hook", go).AddComponent<LineRenderer>();
            // The hook line and the hooked hand start hidden, and the two unhooked hands start
            // visible.
            elder.lineHook.gameObject.SetActive(false);
            // Prefabs.HookEffects is called for each elder built.
            elder.effectHook = Prefabs.HookEffects().effect_hook_activate_prefab.gameObject;
            elder.animationInfo = new Player.PlayerAnimationInfo
            {
                handHooked = Make.Sprite("hand_hooked", go, "hand", 0.3f, 0.3f).gameObject,
                hand_Unhooked_left = Make.Sprite("hand_left", go, "hand", -0.3f, 0).gameObject,
                hand_Unhooked_right = Make.Sprite("hand_right", go, "hand", 0.3f, 0).gameObject,
                radius = 0.3f
            };
            elder.animationInfo.handHooked.SetActive(false);
            return elder;
        }
    }
}
