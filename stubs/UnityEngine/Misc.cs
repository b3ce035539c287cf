// Stand-in for the game engine (UnityEngine): animation, sound and canvas keep their state; time,
// screen, input, log, saved settings and the application. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public string state { get; private set; }
        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? v : 0;
        /// <summary>
        /// The state switches at once here, while Unity's CrossFade blends into it over
        /// transitionDuration seconds.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) => state = stateName;
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public class Animation : Behaviour
    {
        public string playing { get; private set; }
        public void Play(string animation) => playing = animation;
        /// <summary>
        /// The mode is ignored, so both overloads do the same thing here.
        /// </summary>
        public void Play(string animation, PlayMode mode) => playing = animation;
        public void Stop() => playing = null;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float volume = 1, pitch = 1;
        /// <summary>The one-shot clips sounding since the last Stop.</summary>
        [NonSerialized] public List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
        public void Stop() => played.Clear();
    }

    public class Canvas : Behaviour { }

    public static class Time
    {
        public static float time => (float)Engine.now;
        /// <summary>
        /// This is never reset by LoadLevel here, unlike Unity, where it counts from the last level
        /// load.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        /// <summary>
        /// Every frame advances by the same fixed step, where Unity gives the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => Engine.Step;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen here is always 800 by 600, while Unity reports the real window size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
    }

    public static class Input
    {
        internal static bool down, up;
        internal static string key;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(string name) => name == key;
        internal static void Clear() { down = up = false; key = null; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Kept in the plain text file that PLAYERPREFS names, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "playerprefs.txt");
        static Dictionary<string, int> Values => values ??= File.Exists(Path)
            ? File.ReadAllLines(Path).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(Path, Values.Select(p => p.Key + "=" + p.Value));
        internal static void Reload() => values = null;
    }

    public enum SystemLanguage { Unknown, English, Spanish, Catalan, Basque, French, Dutch, German, Russian, Polish, Portuguese, Italian, Japanese }

    public static class Application
    {
        static readonly string[] codes = { "", "en", "es", "ca", "eu", "fr", "nl", "de", "ru", "pl", "pt", "it", "ja" };

        /// <summary>From the system's culture, as LANG gives it (es_ES.UTF-8 is Spanish).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                int i = lang.Length < 2 ? -1 : Array.IndexOf(codes, lang.Substring(0, 2).ToLowerInvariant());
                return i < 0 ? SystemLanguage.Unknown : (SystemLanguage)i;
            }
        }

        /// <summary>
        /// This only records and logs the name, while Unity would unload the scene and load the
        /// named level.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.Level = name;
            Debug.Log("LoadLevel " + name);
        }
    }
}
