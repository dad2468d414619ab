// The game scene: the main camera with CameraFollow, the UI_GameController with its in-game, pause
// and end windows, the ready button and the jump button (button_jump), a UI_Manager for taps on
// level objects, and the screenshot key. Game loads the level into it once it is loaded.
using System.IO;
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// Builds the game scene's camera, HUD windows and helpers.
    /// </summary>
    public static class SceneGame
    {
        public static void Build()
        {
            Camera camera = Make.Camera("Main Camera", 0, 0, -10);
            CameraFollow follow = camera.gameObject.AddComponent<CameraFollow>();
            follow.speedCamera = 2f;
            follow.ratioSpeed = 0.3f;
            follow.accelerationMax = 1f;
            // The follow limit is the same rectangle as the editor's level bounds, (-12, -8, 36,
            // 24).
            follow.limitLevel = new Rect(-12, -8, 36, 24);
            Make.Obj("UI_Manager").AddComponent<UI_Manager>();

            // The "screens" folder is made one level above Application.dataPath, and the call does
            // nothing if the folder already exists.
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "..", "screens"));
            Screenshot screenshot = Make.Obj("Screenshot").AddComponent<Screenshot>();
            // The file name is fixed when the scene is built: "level_" plus the current level id,
            // or "level" when there is no Game instance.
            screenshot.nameSaveFile = Game.instance == null ? "level" : "level_" + Game.instance.idCurrentLevel;

            Interface(camera);
            FacebookScreen facebook = Scenes.Hud(camera, "facebook_screen", 0, 0).AddComponent<FacebookScreen>();
            facebook.nameLevel = Make.Text("facebook_level_name", facebook.gameObject, "", 0, 1);
            facebook.timeLevel = Make.Text("facebook_level_time", facebook.gameObject, "", 0, -1);
            facebook.myCamera = camera;
            // The Facebook screen is built hidden, with empty name and time texts.
            facebook.gameObject.SetActive(false);
            Make.Obj("level_names").AddComponent<LevelNames>();
        }

        // Names the level's items after their prefab (Hook, Hook_2, ...) so commands can reach them.
        public class LevelNames : MonoBehaviour
        {
            /// <summary>
            /// This runs every frame but renames only the level's direct children, not their
            /// descendants.
            /// </summary>
            void LateUpdate()
            {
                Level level = Level.getInstance();
                if (level == null)
                {
                    return;
                }
                // Names are handed out in child order each frame, so a child that already has a
                // unique name keeps it. "Hook(Clone)", "Hook(Clone)" and "Gem" become Hook, Hook_2
                // and Gem.
                var seen = new System.Collections.Generic.HashSet<string>();
                foreach (Transform item in level.transform)
                {
                    // Unity's "(Clone)" suffix is removed wherever it appears in the name.
                    string name = item.name.Replace("(Clone)", string.Empty);
                    string unique = name;
                    for (int n = 2; seen.Contains(unique); n++)
                    {
                        unique = name + "_" + n;
                    }
                    seen.Add(unique);
                    item.name = unique;
                }
            }
        }

        public static UI_GameController Interface(Camera camera)
        {
            GameObject ui = Scenes.Hud(camera, "UI_Game", 0, 0);
            Make.Audio(ui);
            UI_GameController c = ui.AddComponent<UI_GameController>();
            c.hideAtStart = true;
            // The top-left container is first made under ui at (-9, 5). It is moved under the
            // in-game window further down, so it hides together with that window.
            c.containerTopleft = Make.Obj("container_topleft", ui, -9, 5);
            c.window = Make.Obj("window", ui);
            c.effect_gem = Prefabs.GemSpark;
            // The controller's layer mask comes from SceneMap.Mask for this camera.
            c.layer = SceneMap.Mask(camera);
            // The ready button flashes between white and 40% alpha and starts hidden; the
            // "ready_press" line sits one unit below its label.
            c.ready = Scenes.Labelled("button_ready", ui, "UI_button_ready", "ready_ready", 0, 0, 6, 3).gameObject;
            Prefabs.Local(Make.Text("ready_press", c.ready, "", 0, -1, -0.1f), "ready_press");
            FlashSprite flash = c.ready.AddComponent<FlashSprite>();
            flash.myColorStart = Color.white;
            flash.myColor = new Color(1, 1, 1, 0.4f);
            c.ready.SetActive(false);

            GameObject inGame = Make.Obj("ingame", ui);
            // The jump button sits at (8, -4) inside the in-game window, and that container is
            // stored as well.
            GameObject jump = Make.Obj("jump_container", inGame, 8, -4);
            c.UI_InGame = new UI_GameController.GUI_InGame
            {
                window = inGame,
                textGems = Make.Text("text_gems", c.containerTopleft, "0", 1, 0, -0.1f),
                textTime = Make.Text("text_time", c.containerTopleft, "", 1, -1, -0.1f),
                textTimeLevel = Make.Text("text_time_medal", c.containerTopleft, "", 1, -2, -0.1f),
                redGem = Make.Sprite("icon_red_gem", c.containerTopleft, "UI_redgem", 3, 0, -0.1f),
                button_pause = Make.Button("button_pause", inGame, "UI_button_pause", 9, 5, 1, 1),
                button_jump = Make.Button("button_jump", jump, "UI_button_jump", 0, 0, 3, 3),
                button_jump_container = jump
            };
            // The parent is changed after the texts and red gem were placed in the container, so
            // they move with it under the in-game window.
            c.containerTopleft.transform.parent = inGame.transform;

            GameObject pause = Make.Sprite("pause", ui, "UI_pause_window", 0, 0, -1).gameObject;
            c.UI_InPause = new UI_GameController.GUI_InPause
            {
                window = pause,
                parent = ui,
                button_resume = Scenes.Labelled("button_resume", pause, "UI_button_resume", "button_resume", 0, 1.5f),
                button_restart = Scenes.Labelled("button_restart", pause, "UI_button_restart", "button_restart", 0, 0),
                button_menu = Scenes.Labelled("button_map", pause, "UI_button_map", "button_map", 0, -1.5f),
                button_sound = Make.Button("button_pause_sound", pause, Scenes.SoundSprite(), -1, -3, 1, 1),
                button_music = Make.Button("button_pause_music", pause, Scenes.MusicSprite(), 1, -3, 1, 1)
            };
            // The pause window starts hidden. Its sound and music buttons use the sprites from
            // Scenes.SoundSprite and Scenes.MusicSprite.
            pause.SetActive(false);
            c.UI_End = End(c, ui);
            return c;
        }

        static UI_GameController.GUI_End End(UI_GameController c, GameObject ui)
        {
            GameObject end = Make.Obj("end", ui, 0, 0, -1);
            // The right column at x = 8 holds the next, restart and map buttons, at y = 3.6, 2.3
            // and 1.
            GameObject right = Make.Obj("end_buttons", end, 8, 0);
            UI_GameController.GUI_End e = new UI_GameController.GUI_End
            {
                window = end,
                parent = c,
                background_top = Make.Sprite("end_top", end, "UI_end_top", 0, 3.5f).gameObject,
                background_center = Make.Sprite("end_center", end, "UI_end_center", 0, 0, 0.1f).gameObject,
                background_bottom = Make.Sprite("end_bottom", end, "UI_end_bottom", 0, -3.5f).gameObject,
                textNameLevel = Make.Text("end_level_name", end, "", 0, 3.5f, -0.1f),
                textGems = Make.Text("end_gems", end, "", -2, 0.5f, -0.1f),
                textTime = Make.Text("end_time", end, "", -2, -0.5f, -0.1f),
                text_TimeNeeded = Make.Text("end_time_medal", end, "", -2, -1.5f, -0.1f),
                iconMedalGem = Make.Sprite("end_medal_gem", end, "UI_gemtrophy", 2, 0.5f, -0.1f),
                iconMedalTime = Make.Sprite("end_medal_time", end, "UI_timemedal", 2, -0.5f, -0.1f),
                iconHasRedGem = Make.Sprite("end_red_gem", end, "UI_redgem", 0, 2, -0.1f),
                iconHasRedGem2 = Make.Sprite("end_red_gem_2", end, "UI_redgem", 2, 0.5f, -0.1f),
                iconHasRedGem3 = Make.Sprite("end_red_gem_3", end, "UI_redgem", 2, -0.5f, -0.1f),
                button_next = Scenes.Labelled("button_next", right, "UI_button_next", "button_next", 0, 3.6f),
                button_restart = Scenes.Labelled("button_end_restart", right, "UI_button_restart", "button_restart", 0, 2.3f),
                button_menu = Scenes.Labelled("button_end_map", right, "UI_button_map", "button_map", 0, 1),
                button_rightContainer = right,
                effectMedalPopup = Prefabs.MedalPopup,
                effectRedGemPopup = Prefabs.RedGemPopup,
                sound_clipTrophyPopup = Make.Clip("trophy_popup", 1f),
                sourceForGemCounting = Make.Audio(end, Make.Clip("gem_count", 0.2f))
            };
            // The restart button gets a RectCamera of 3 by 1, with no side magnet on either axis.
            RectCamera corner = e.button_restart.gameObject.AddComponent<RectCamera>();
            corner.rectangle = new Rect(0, 0, 3, 1);
            corner.horizontal = RectCamera.SIDE_MAGNET_HORIZONTAL.NONE;
            corner.vertical = RectCamera.SIDE_MAGNET_VERTICAL.NONE;
            // The gem flies from (-6, -3) to (-2, 0.5) with easeOutCubic.
            e.animationGem = new UI_GameController.GUI_End.AnimationGem
            {
                positionBegin = Make.Obj("gem_from", end, -6, -3).transform,
                positionEnd = Make.Obj("gem_to", end, -2, 0.5f).transform,
                tweenType = iTween.EaseType.easeOutCubic,
                prefabGem = Prefabs.GemFly
            };
            // The "end" path runs from (-6, -3) through (-4, 1) to (-2, 0.5), the same start and
            // end as the gem animation.
            iTweenPath path = Make.Obj("path_end", end).AddComponent<iTweenPath>();
            path.pathName = "end";
            path.nodes.Add(new Vector3(-6, -3, 0));
            path.nodes.Add(new Vector3(-4, 1, 0));
            path.nodes.Add(new Vector3(-2, 0.5f, 0));
            // The end window starts hidden.
            end.SetActive(false);
            return e;
        }
    }
}
