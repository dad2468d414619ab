// The scene setups by Game's ids (0 splash, 1 menu, 2 map, 3 game, 4 shop, 5 challenge, 6 story,
// 7 story end) and the level editor's scene by name; the splash and the title are here.
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// Registers each scene's builder with EngineHost and holds the helpers the scene classes
    /// share.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Names is indexed by Game's scene ids, as Splash does with ID_SCENE_MENU, so its order
        /// must match those ids.
        /// </summary>
        public static readonly string[] Names = { "Splash", "Menu", "Map", "Game", "Shop", "Challenge", "Story", "StoryEnd" };

        public static void Register()
        {
            // Each registration pairs an id, a name and a builder. The editor scene has id -1 and
            // its own name.
            EngineHost.RegisterScene(Game.ID_SCENE_SPLASH, Names[0], Splash);
            EngineHost.RegisterScene(Game.ID_SCENE_MENU, Names[1], Menu);
            EngineHost.RegisterScene(Game.ID_SCENE_MAP, Names[2], SceneMap.Build);
            EngineHost.RegisterScene(Game.ID_SCENE_GAME, Names[3], SceneGame.Build);
            EngineHost.RegisterScene(Game.ID_SCENE_SHOP, Names[4], SceneShop.Shop);
            EngineHost.RegisterScene(Game.ID_SCENE_CHALLENGE, Names[5], SceneShop.Challenge);
            EngineHost.RegisterScene(Game.ID_SCENE_STORY, Names[6], SceneStory.Story);
            EngineHost.RegisterScene(Game.ID_SCENE_STORY_END, Names[7], SceneStory.End);
            EngineHost.RegisterScene(-1, SceneEditor.Name, SceneEditor.Build);
        }

        // A UI object held by the camera, z units in front of it.
        public static GameObject Hud(Camera camera, string name, float x, float y, float z = 10)
        {
            // With the default z of 10, HUD objects sit 10 units in front of the camera, and
            // callers pass 9 or 11 to put an object in front of or behind that.
            return Make.Obj(name, camera.gameObject, x, y, z);
        }

        public static string MusicSprite()
        {
            // The sprite is chosen once, at build time, from MusicManager's current state.
            return MusicManager.getInstance().getMusicIsOn() ? "UI_mapmusic_mute" : "UI_mapmusic";
        }

        public static string SoundSprite()
        {
            return MusicManager.getInstance().getSoundIsOn() ? "UI_map_soundbutton" : "UI_map_soundbuttonmute";
        }

        public static tk2dUIItem Labelled(string name, GameObject parent, string sprite, string key, float x, float y, float w = 3, float h = 1)
        {
            // Labelled buttons default to 3 by 1. The label is a child named name plus _text, at z
            // -0.1.
            tk2dUIItem button = Make.Button(name, parent, sprite, x, y, w, h);
            Prefabs.Local(Make.Text(name + "_text", button.gameObject, "", 0, 0, -0.1f), key);
            return button;
        }

        static void Splash()
        {
            Make.Camera("Main Camera", 0, 0, -10);
            Make.Sprite("splash_logo", null, "splash_logo");
            // The splash is given the menu scene's name, read from Names by its id.
            Make.Obj("FakeSplashScreen").AddComponent<FakeSplashScreen>().level = Names[Game.ID_SCENE_MENU];
        }

        static void Menu()
        {
            // The camera starts at y 6, and UI_Intro is given y 0 as the position to move it to.
            Camera camera = Make.Camera("Main Camera", 0, 6, -10);
            Make.Sprite("menu_background", null, "menu_background", 0, 0, 5);
            Make.Sprite("title", null, "title", 0, 4.5f).gameObject.AddComponent<Wiggle>();

            GameObject logo = Make.Obj("logo", null, 0, 2.5f);
            SmoothMoves.BoneAnimation bones = logo.AddComponent<SmoothMoves.BoneAnimation>();
            // Both clips run at 30 fps: appear lasts 1.5 s and idle lasts 2 s on a loop.
            bones.AddClip("logo_appear", 1.5f, 30);
            bones.AddClip("logo_idle", 2f, 30).wrapMode = WrapMode.Loop;
            // UI_Intro waits clip.length / fps of clip 0: the clip holds the appear clip's frames.
            Make.Anim(logo, "logo", 45f);

            UI_Intro intro = Make.Obj("UI_Intro").AddComponent<UI_Intro>();
            intro.camera = camera;
            intro.camera_positionToGo = new Vector3(0, 0, -10);
            intro.camera_easeTypeAnimation = iTween.EaseType.easeOutCubic;
            intro.buttonStart = Labelled("button_start", null, "UI_button_start", "Start", 0, -0.5f);
            intro.buttonExit = Labelled("button_exit", null, "UI_button_exit", "Quit", 0, -2f);
            intro.buttonMusic = Make.Button("button_music", null, MusicSprite(), -7.5f, -4);
            intro.buttonSound = Make.Button("button_sound", null, SoundSprite(), -5.5f, -4);
            intro.logo = logo;
            // The buttons are hidden at y -9, and each tween runs 0.6 s with an easeOutBack.
            intro.yPositionButtonHidden = -9f;
            intro.timeTweenFirstButton = 0.6f;
            intro.timeTweenSecondButton = 0.6f;
            intro.easeTypeForButton = iTween.EaseType.easeOutBack;

            // The corner buttons get a RectCamera side: rate and Facebook on the right, Google on
            // the left.
            intro.buttonRate = Corner(Labelled("button_rate", null, "UI_button_rate", "button_rate", 7.5f, -4), RectCamera.SIDE_MAGNET_HORIZONTAL.RIGHT);
            intro.buttonRate.gameObject.AddComponent<ButtonRate>();
            intro.buttonFacebook = Corner(Make.Button("button_facebook", null, "UI_button_facebook", 7.5f, 4), RectCamera.SIDE_MAGNET_HORIZONTAL.RIGHT);
            intro.buttonGoogle = Corner(Make.Button("button_google", null, "UI_button_google", -7.5f, 4), RectCamera.SIDE_MAGNET_HORIZONTAL.LEFT);
            // The story button switches to the story scene by its id.
            Labelled("button_story", null, "UI_button_story", "button_story", 5.5f, -4).gameObject.AddComponent<UI_ButtonSwitchScene>().SCENE_ID = Game.ID_SCENE_STORY;
            Switcher("Menu");
        }

        // Switches the music to that clip when the scene starts.
        public static MusicSwitcher Switcher(string music)
        {
            // Each call makes a new MusicSwitcher object.
            MusicSwitcher switcher = Make.Obj("MusicSwitcher").AddComponent<MusicSwitcher>();
            switcher.nameClip = music;
            return switcher;
        }

        static RectCamera Corner(tk2dUIItem button, RectCamera.SIDE_MAGNET_HORIZONTAL side)
        {
            RectCamera rect = button.gameObject.AddComponent<RectCamera>();
            // The corner rectangle is 2 by 1, with no vertical magnet.
            rect.rectangle = new Rect(0, 0, 2, 1);
            rect.horizontal = side;
            rect.vertical = RectCamera.SIDE_MAGNET_VERTICAL.NONE;
            return rect;
        }
    }
}
