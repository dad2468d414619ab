// The game's content, made through its own data classes: the worlds and levels (Levels.cs), the
// characters, the achievements, the challenges, the elder's record and the localization data file.
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Script.LevelSaving;
using Assets.Script.Shop;
using Assets.Script.Tutorial;
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// Static holders filled by Records, Build and Localization. They stay null until those are
    /// called.
    /// </summary>
    public static class Content
    {
        public static WorldLevelManager World;
        public static CharacterTexturePath Characters;
        public static AchievementsData Achievements;
        public static List<Challenge> Challenges;
        public static Record ElderRecord;

        public static string CsvPath
        {
            // Path to Start/localization.csv under the application's base directory.
            get { return Path.Combine(AppContext.BaseDirectory, "Start", "localization.csv"); }
        }

        // The record exists before the prefabs: the player's recorder writes into it.
        public static void Records()
        {
            ElderRecord = ScriptableObject.CreateInstance<Record>();
            ElderRecord.name = "record_elder_tuto01";
            // A flight over the tutorial's hooks: falls, hooks the first, swings, lets go, hooks the second.
            var hooks = new[] { new Vector2(-3, 2), new Vector2(3, 2) };
            float t = 0;
            // 181 samples, i = 0 to 180, at t = i/60: 60 a second over 3 seconds.
            for (int i = 0; i <= 180; i++, t = i / 60f)
            {
                // Hook 0 before 1.5 s, hook 1 from then on.
                int h = t < 1.5f ? 0 : 1;
                // The angle turns 2.5 rad a second and restarts from straight down at each hook.
                // At t = 0 and at t = 1.5, a = -π/2.
                float a = -Mathf.PI / 2 + (t - h * 1.5f) * 2.5f;
                // A point 2.5 from the current hook. At t = 0 that is (-3, 2) + (0, -2.5) = (-3,
                // -0.5), right under the first hook.
                Vector2 at = hooks[h] + new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * 2.5f;
                ElderRecord.infos.Add(new InfoPosition(t, at));
            }
            // Times in seconds on the same clock as the positions. The flight is hooked from 0.2
            // to 1.4 on the first hook and from 1.6 to 2.9 on the second.
            ElderRecord.infoState.Add(new StatePlayerRecord(0, false));
            ElderRecord.infoState.Add(new StatePlayerRecord(0.2f, true, hooks[0]));
            ElderRecord.infoState.Add(new StatePlayerRecord(1.4f, false));
            ElderRecord.infoState.Add(new StatePlayerRecord(1.6f, true, hooks[1]));
            ElderRecord.infoState.Add(new StatePlayerRecord(2.9f, false));
        }

        public static void Build()
        {
            // The levels are built first, since the challenges below read them.
            World = Levels.Build();
            foreach (var bg in Prefabs.Backgrounds)
            {
                World.backgrounds.Add(new WorldLevelManager.BackgroundWorld { world = bg.Key, background = bg.Value });
            }
            BuildCharacters();
            BuildAchievements();
            Challenges = new List<Challenge>();
            // Challenges are numbered from 1, one for each level of path index 1.
            int n = 1;
            foreach (LevelAll level in World.pathsLevel[1].levels)
            {
                Challenges.Add(new Challenge
                {
                    level = level,
                    preview = "challenge_preview_" + n,
                    google_challengeID = "leaderboard_challenge_" + n,
                    google_challengeName = "leaderboard_challenge_" + n
                });
                // The postfix n++ uses the current number for the sprite id, then steps to the
                // next challenge. The second level gets "challenge_preview_2", matching its
                // preview and leaderboard.
                Make.SpriteId("challenge_preview_" + n++);
            }
        }

        /// <summary>
        /// The ids come from the lower-cased name: "Ranger" gives "CS_avatar_ranger" for the sprite
        /// and "character_ranger" for the material and the shop. Characters must already exist,
        /// which BuildCharacters ensures before its first call.
        /// </summary>
        static void Character(int id, string name, WayToUnlock way, int number, bool pay, float force)
        {
            CharacterInformation c = ScriptableObject.CreateInstance<CharacterInformation>();
            c.id = id;
            c.name = name;
            c.idTexture = "CS_avatar_" + name.ToLower();
            c.pathMaterial = "character_" + name.ToLower();
            c.shopId = "character_" + name.ToLower();
            c.wayToUnlock = way;
            c.numberToUnlock = number;
            c.needToPay = pay;
            c.forceUnhook = force;
            Make.SpriteId(c.idTexture);
            // A Diffuse material named after the character is registered under
            // "Characters/character_<name>".
            Resources.Register("Characters/" + c.pathMaterial, new Material(Shader.Find("Diffuse")) { name = c.pathMaterial });
            Characters.characterInformation.Add(c);
        }

        static void BuildCharacters()
        {
            Characters = ScriptableObject.CreateInstance<CharacterTexturePath>();
            Characters.characterInformation = new List<CharacterInformation>();
            // The last argument is the unhook force that
            // AssetsManager.loadTextureForPlayerAndSpeed gives the player when this character is
            // chosen.
            Character(0, "Player", WayToUnlock.AlwaysUnlock, 0, false, 0.5f);
            Character(1, "Ranger", WayToUnlock.BlueGem, 5, false, 0.6f);
            Character(2, "Heart", WayToUnlock.RedGem, 1, false, 0.7f);
            Character(3, "Blaze", WayToUnlock.MedalTime, 1, false, 0.8f);
            Character(4, "Reaper", WayToUnlock.GemTrophy, 2, true, 0.9f);
            Character(5, "Elder", WayToUnlock.Facebook, 0, false, 0.6f);
            Character(6, "Demon", WayToUnlock.RedGem, 3, true, 1f);
            Character(7, "Spikey", WayToUnlock.RedGem, 0, true, 0.7f);
        }

        static void BuildAchievements()
        {
            Achievements = ScriptableObject.CreateInstance<AchievementsData>();
            // Level achievements: finishing level 3, unlocking level 4 and finishing
            // Game.ID_LEVEL_BOSS.
            Achievements.achievementsLevels = new List<AchievementsData.AchievementLevelUnlocked>
            {
                LevelAchievement("ach_tutorial_done", 3, AchievementsData.AchievementLevelUnlocked.AchievementLevelCondition.FINISH),
                LevelAchievement("ach_forest_open", 4, AchievementsData.AchievementLevelUnlocked.AchievementLevelCondition.UNLOCK),
                LevelAchievement("ach_boss_beaten", Game.ID_LEVEL_BOSS, AchievementsData.AchievementLevelUnlocked.AchievementLevelCondition.FINISH)
            };
            // Count achievements, reached at 10 gems or at one red gem, one time medal or one gem
            // trophy.
            Achievements.achievementsNumber = new List<AchievementsData.AchievementNumber>
            {
                NumberAchievement("ach_gems_10", 10, AchievementsData.AchievementNumber_Type.GEM),
                NumberAchievement("ach_red_gem_1", 1, AchievementsData.AchievementNumber_Type.RED_GEM),
                NumberAchievement("ach_time_medal_1", 1, AchievementsData.AchievementNumber_Type.MEDAL_TIME),
                NumberAchievement("ach_gem_trophy_1", 1, AchievementsData.AchievementNumber_Type.GEM_TROPHY)
            };
        }

        static AchievementsData.AchievementLevelUnlocked LevelAchievement(string id, int level, AchievementsData.AchievementLevelUnlocked.AchievementLevelCondition condition)
        {
            // The id also serves as the displayed name.
            return new AchievementsData.AchievementLevelUnlocked { achievement_id = id, achievement_name = id, idLevel = level, condition = condition };
        }

        static AchievementsData.AchievementNumber NumberAchievement(string id, int value, AchievementsData.AchievementNumber_Type type)
        {
            return new AchievementsData.AchievementNumber { achievement_id = id, achievement_name = id, value = value, type = type };
        }

        // English and French from the CSV data file, through LocalizationManager.loadCSV.
        public static LocalizationData Localization(LocalizationManager manager)
        {
            LocalizationData data = ScriptableObject.CreateInstance<LocalizationData>();
            data.ids = new List<string>();
            data.localizations = new List<LocalizationLanguage>();
            data.langues = new List<LocalizationData.LanguageLink>();
            // Index 0 is English and index 1 is French, the order the language links below rely
            // on.
            foreach (string language in new[] { "English", "French" })
            {
                LocalizationLanguage l = ScriptableObject.CreateInstance<LocalizationLanguage>();
                l.Language = language;
                l.Ids = new List<string>();
                data.localizations.Add(l);
            }
            // Every system language is linked to the English data except French, which gets index
            // 1.
            foreach (SystemLanguage language in Enum.GetValues(typeof(SystemLanguage)))
            {
                data.langues.Add(new LocalizationData.LanguageLink(language)
                {
                    data = data.localizations[language == SystemLanguage.French ? 1 : 0]
                });
            }
            // The data is set on the manager before loadCSV, so the CSV lines fill this object.
            // File.ReadAllLines throws if the file is missing.
            manager.data = data;
            manager.loadCSV(File.ReadAllLines(CsvPath));
            return data;
        }
    }
}
