// Stand-in for the Unity engine (not available here): time, input, log, application, saved prefs,
// resources, assets, audio and animation, with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double scaledClock, realClock;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)scaledClock; } }
        public static float unscaledTime { get { return (float)realClock; } }

        internal static void Advance(float frame)
        {
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            scaledClock += deltaTime;
            realClock += frame;
        }

        internal static void Reset()
        {
            scaledClock = realClock = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = 0;
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.keysDown.Contains(key); }
        /// <summary>
        /// GetKeyDown answers exactly as GetKey here, from the same set of keys; in Unity it is
        /// true only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public const string DataPathVariable = "CARDGAME_DATA";
        /// <summary>
        /// platform is fixed at Android and bundleIdentifier at one string, where Unity reports
        /// those of the running player.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string bundleIdentifier { get { return "com.quarenorgames.casinokittytiptophit"; } }

        /// <summary>
        /// The folder comes from the variable named by DataPathVariable, else a folder in the
        /// user's home, not Unity's per-platform app data path.
        /// </summary>
        public static string persistentDataPath { get; internal set; } =
            Environment.GetEnvironmentVariable(DataPathVariable) is string dir && dir.Length > 0
                ? dir
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cardgame");

        /// <summary>
        /// Quit only sets a flag for Engine and OpenURL only prints the link, where Unity closes
        /// the player and opens the link.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    /// <summary>Kept in a file under Application.persistentDataPath; Save writes it.</summary>
    public static class PlayerPrefs
    {
        const string ClockKey = "device_clock";
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        internal static void Load()
        {
            values = new Dictionary<string, string>();
            foreach (string line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
            }
            global::DateTime.Resume(GetString(ClockKey));
        }

        /// <summary>Writes the prefs, and the time the device clock has reached with them.</summary>
        public static void Save()
        {
            // Save also stores the clock time among the prefs under ClockKey, so HasKey and
            // GetString see a key that Unity's PlayerPrefs would not hold.
            Values[ClockKey] = global::DateTime.Now.ToString("o", System.Globalization.CultureInfo.InvariantCulture);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.Load(path, null); }
        public static Object Load(string path, Type systemTypeInstance) { return Engine.Load(path, systemTypeInstance); }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class AsyncOperation : YieldInstruction { }

    public class Sprite : Object { }
    public class Material : Object { }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class AudioClip : Object
    {
        public float length { get { return 0f; } }
    }

    public class AnimationClip : Object
    {
        public float length { get { return 0f; } }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    public class AnimationState
    {
        public string name;
        public float length, speed = 1f, time;
    }

    /// <summary>Clips are placeholders of length 0: Play starts and ends at once.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string lastPlayed { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.ContainsKey(name)) states[name] = new AnimationState { name = name };
                return states[name];
            }
        }

        public bool Play() { return true; }
        public bool Play(string animation) { lastPlayed = animation; return true; }
        public void Stop(string name) { }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
        public string lastPlayed { get; private set; }

        public void Play(string stateName) { lastPlayed = stateName; }
        public void SetTrigger(string name) { lastPlayed = name; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public enum TextAnchor { MiddleCenter }

    public class TextMesh : Component
    {
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color;
        public string text;

        internal override void OnAdded()
        {
            if (GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}
