// Stand-in for the Unity engine (UnityEngine): Time, Screen, Application, PlayerPrefs and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Frame timing, advanced by EngineHost.Step.</summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get { return (float)EngineHost.clock; } }

        internal static int frameCount;
    }

    /// <summary>Screen size in pixels, set by the host.</summary>
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;

        public static int height { get; internal set; } = 1920;
    }

    /// <summary>The device platforms the scripts tell apart.</summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    /// <summary>The languages the scripts tell apart.</summary>
    public enum SystemLanguage
    {
        Catalan = 3,
        Chinese = 6,
        English = 10,
        French = 14,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    /// <summary>Platform, language and folders of the running app.</summary>
    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.IPhonePlayer;

        /// <summary>The machine's language (UI culture, else LANG), unless the host set one.</summary>
        public static SystemLanguage systemLanguage { get; internal set; } = MachineLanguage();

        /// <summary>The StreamingAssets folder beside the program.</summary>
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>Prints the address instead of opening it.</summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }

        static SystemLanguage MachineLanguage()
        {
            string n = CultureInfo.CurrentUICulture.Name;
            if (n == "")
            {
                n = Environment.GetEnvironmentVariable("LC_ALL") ?? Environment.GetEnvironmentVariable("LANG") ?? "en";
            }
            n = n.Replace('_', '-').ToLowerInvariant();
            string lang = n.Split('-', '.')[0];
            switch (lang)
            {
                case "en": case "c": case "posix": case "": return SystemLanguage.English;
                case "es": return SystemLanguage.Spanish;
                case "fr": return SystemLanguage.French;
                case "ca": return SystemLanguage.Catalan;
                case "zh": return n.Contains("tw") || n.Contains("hk") || n.Contains("hant") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                default: return SystemLanguage.Unknown;
            }
        }
    }

    /// <summary>
    /// Integer preferences kept in a file in a per-program folder under the user's local data (or temp) folder, read back at the next start.
    /// </summary>
    public static class PlayerPrefs
    {
        static string File
        {
            get
            {
                string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                string path = Path.Combine(root, "UnityStandIn", Assembly.GetEntryAssembly()?.GetName().Name ?? "App");
                Directory.CreateDirectory(path);
                return Path.Combine(path, "PlayerPrefs.txt");
            }
        }

        static readonly Dictionary<string, int> prefs = System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }

        public static int GetInt(string key) { return prefs.GetValueOrDefault(key); }

        public static void SetInt(string key, int value) { prefs[key] = value; }

        public static void DeleteAll() { prefs.Clear(); }

        /// <summary>Writes the preferences to disk (also done when the host quits).</summary>
        public static void Save()
        {
            System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>The log: messages go to standard output.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }

        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }

        /// <summary>Prints an exception's type, message and the line it came from.</summary>
        public static void LogException(Exception exception)
        {
            string where = exception.StackTrace?.Split('\n')[0].Trim();
            Console.Out.WriteLine(exception.GetType().Name + ": " + exception.Message + (where == null ? "" : "\n  " + where));
        }
    }
}
