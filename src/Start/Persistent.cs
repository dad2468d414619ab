// The objects kept across scenes (DontDestroyOnLoad), made once with their fields set as the
// Inspector set them: Game, GameData, LocalizationManager, MusicManager, AssetsManager,
// AchievementsManager and ChallengeManager; and the music clips MusicSwitcher loads by name.
using Assets.Script.LevelSaving;
using UnityEngine;

namespace GameStart
{
    public static class Persistent
    {
        public static readonly string[] Musics = { "Menu", "Story", "StoryDark", "StoryEnd", "Tutorial", "Forest", "Desert", "Graveyard", "Dungeon", "Inferno", "Boss" };

        /// <summary>
        /// The music clips are registered before the EngineHost.Build callback, so the
        /// Resources.Load calls inside it find "Menu" and "Forest". Each placeholder is 60 long.
        /// </summary>
        public static void Build()
        {
            foreach (string music in Musics)
            {
                Resources.Register("sound/music/" + music, Make.Clip(music, 60f));
            }
            // Prefabs.LoadingScreen and Prefabs.Assets are read in here, and they are only set
            // once Prefabs.Register's own callback has run.
            EngineHost.Build(() =>
            {
                GameObject go = Keep("Game");
                Make.Audio(go);
                Game game = go.AddComponent<Game>();
                game.IS_PHONE_OR_TABLET = true;
                game.prefabLoadingScreen = Prefabs.LoadingScreen;
                game.music = Resources.Load("sound/music/Menu") as AudioClip;
                game.forestMusic = Resources.Load("sound/music/Forest") as AudioClip;
                // The UI manager is a child of Game, so it is kept across scenes along with it.
                game.UI_Manager = Make.Obj("tk2dUIManager", go).AddComponent<tk2dUIManager>();

                GameData data = Keep("GameData").AddComponent<GameData>();
                data.DEBUG_DELETE_PLAYERS_PREFS = false;
                data.UNLOCK_ALL = false;
                data.clean = false;
                data.characterTexturePath = Content.Characters;
                data.WorldsAndLevels = Content.World;

                LocalizationManager localization = Keep("LocalizationManager").AddComponent<LocalizationManager>();
                Content.Localization(localization);

                GameObject music = Keep("MusicManager");
                MusicManager musicManager = music.AddComponent<MusicManager>();
                musicManager.clip = Resources.Load("sound/music/Menu") as AudioClip;
                musicManager.myAudioSource_0 = Make.Audio(music);
                // Two separate sources sit on the one object, each silent on awake.
                musicManager.myAudioSource_1 = Make.Audio(music);

                Keep("AssetsManager").AddComponent<AssetsManager>().assetsPath = Prefabs.Assets;
                Keep("AchievementsManager").AddComponent<AchievementsManager>().achievementData = Content.Achievements;
                Keep("ChallengeManager").AddComponent<ChallengeManager>().challenges = Content.Challenges;
            });
        }

        /// <summary>
        /// Make.Obj with no parent gives a root object, which DontDestroyOnLoad needs in order to
        /// take effect.
        /// </summary>
        static GameObject Keep(string name)
        {
            GameObject go = Make.Obj(name);
            Object.DontDestroyOnLoad(go);
            return go;
        }
    }
}
