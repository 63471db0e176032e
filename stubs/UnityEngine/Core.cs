// Stand-in for Unity's runtime services: Time, Input, Cursor, QualitySettings, Application,
// PlayerPrefs (a file in persistentDataPath), JsonUtility (System.Text.Json over public and
// [SerializeField] fields), Debug (prints a line), Random (seeded, so runs repeat) and Mathf.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
        }

        internal static void Advance()
        {
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        A,
        D,
        E,
        Q,
        S,
        W,
        Space,
        Escape,
        LeftControl,
    }

    /// <summary>
    /// Keys and mouse axes as the start sets them for each frame.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_wanted = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        /// <summary>
        /// Holds or releases a key from the next frame on.
        /// </summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                s_wanted.Add(key);
            }
            else
            {
                s_wanted.Remove(key);
            }
        }

        /// <summary>
        /// Sets the mouse axes for the next frame only.
        /// </summary>
        public static void SetMouse(float dx, float dy)
        {
            s_axes["Mouse X"] = dx;
            s_axes["Mouse Y"] = dy;
        }

        public static bool GetKey(KeyCode key)
        {
            return s_held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_up.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            // An axis name that was never set gives 0 here, whereas Unity throws an
            // ArgumentException for an axis not set up in its input manager.
            return s_axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_wanted.Clear();
            s_axes.Clear();
            s_down.Clear();
            s_up.Clear();
        }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_up.Clear();
            s_down.UnionWith(s_wanted);
            s_down.ExceptWith(s_held);
            s_up.UnionWith(s_held);
            s_up.ExceptWith(s_wanted);
            s_held.Clear();
            s_held.UnionWith(s_wanted);
        }

        internal static void EndFrame()
        {
            s_axes.Clear();
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
    }

    /// <summary>
    /// Setting these fields only stores them, and nothing on screen changes; in Unity they show,
    /// hide or lock the system cursor.
    /// </summary>
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class QualitySettings
    {
        private static int s_level = 2;

        public static void SetQualityLevel(int index)
        {
            s_level = index;
        }

        public static int GetQualityLevel()
        {
            return s_level;
        }
    }

    public static class Application
    {
        /// <summary>
        /// PERSISTENT_DATA_PATH, or the folder data under the working folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                path = string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : path;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            // Only prints the address, where Unity hands it to the system to open.
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            Engine.Quit();
        }
    }

    /// <summary>
    /// Kept in persistentDataPath/playerprefs.json, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> s_values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        internal static void Reset()
        {
            s_values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Unity keeps changes in memory until Save or quit, while this stub rewrites the whole
            // file on every set.
            Save();
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
        };

        /// <summary>
        /// Serialises what Unity would: public and [SerializeField] fields, no properties.
        /// </summary>
        private static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // A public field marked System.NonSerialized is still written here, though Unity
                // leaves it out.
                if ((f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
                {
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
            }
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), s_options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_options);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Seeded anew at every start, so runs repeat exactly.
    /// </summary>
    public static class Random
    {
        private static System.Random s_random = new System.Random(0);

        internal static void Reset()
        {
            s_random = new System.Random(0);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : s_random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180f / MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;

        public static float Log(float f) => MathF.Log(f);
        public static float Round(float f) => MathF.Round(f, MidpointRounding.ToEven);
        public static int RoundToInt(float f) => (int)Round(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Clamp(float value, float min, float max) => MathF.Max(min, MathF.Min(max, value));
    }
}
