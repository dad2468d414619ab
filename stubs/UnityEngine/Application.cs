// Stand-in for UnityEngine.Application (Unity engine): LoadLevel and LoadLevelAsync by index or name
// (the load happens at the end of the frame, see EngineHost), the loaded level, Quit (ends the host's
// frame loop), dataPath (env GAME_DATA_PATH, else Data in the working folder) and systemLanguage
// (from env LANG, English by default).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // ISO 639-1 codes in the order of SystemLanguage (Afrikaans .. Vietnamese).
        static readonly string[] languageCodes =
            "af ar eu be bg ca zh cs da nl en et fo fi fr de el he hu is id it ja ko lv lt no pl pt ro ru sh sk sl es sv th tr uk vi".Split(' ');

        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = string.Empty;

        public static void LoadLevel(int index)
        {
            EngineHost.RequestLoad(index, null, null);
        }

        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(-1, name, null);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation();
            EngineHost.RequestLoad(-1, levelName, op);
            return op;
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        public static string dataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "Data") : path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).ToLowerInvariant();
                string code = lang.Length >= 2 ? lang.Substring(0, 2) : lang;
                code = code == "nb" || code == "nn" ? "no" : code == "sr" || code == "hr" || code == "bs" ? "sh" : code;
                int index = Array.IndexOf(languageCodes, code);
                return index < 0 ? SystemLanguage.English : (SystemLanguage)index;
            }
        }
    }
}
