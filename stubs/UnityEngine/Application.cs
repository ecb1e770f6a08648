// Stand-in for the Unity engine (not Unity itself): Application, Time, Debug, Screen, Input,
// PlayerPrefs and the small enums and attributes the scripts use.
// Settings: UNITY_PERSISTENT_DATA_PATH (where PlayerPrefs and saved files go; default ~/.animationortween).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Raised when a level is loaded: the host builds that level's objects (scene files are not written).</summary>
        public static Action<int> levelLoaded;
        /// <summary>
        /// Settable field here, defaulting to local area network; Unity's is a read-only property
        /// giving the real network state.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static RuntimePlatform platform
        {
            // Always Android here; Unity reports the platform actually running.
            get { return RuntimePlatform.Android; }
        }

        public static string persistentDataPath
        {
            get
            {
                // Unity derives this folder from the platform and app; here an environment
                // variable may set it, and the folder is created on each read.
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".animationortween");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            Scene.pendingLevel = index;
            Scene.pendingLoad = new AsyncOperation();
            return Scene.pendingLoad;
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
            // Only logs the name; Unity calls that JavaScript function in the hosting web page.
            Debug.Log("Application.ExternalCall " + functionName);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            // Only 0 or 1 here; Unity reports progress in between while loading.
            get { return done ? 1f : 0f; }
        }
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float time;
        public static float deltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount;

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }

        internal static void Advance()
        {
            frameCount++;
            // Fixed step per frame, ignoring timeScale, unlike Unity, whose Time.time follows real
            // frame time scaled by timeScale.
            time += deltaTime;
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

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing here; Unity vibrates a handheld device.
        /// </summary>
        public static void Vibrate()
        {
        }
    }

    /// <summary>The host sets what the player's mouse or finger does; the scripts read it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static int touchCount;
        public static bool anyKey;
        public static readonly bool[] mouseButton = new bool[3];
        public static readonly bool[] mouseButtonDown = new bool[3];
        public static readonly bool[] mouseButtonUp = new bool[3];
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetMouseButton(int button) { return mouseButton[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseButtonDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseButtonUp[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written at the end of each frame.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static bool dirty;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            string old;
            if (!Values.TryGetValue(key, out old) || old != value)
            {
                Values[key] = value;
                dirty = true;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string s;
            int v;
            // A string saved by SetString that parses as an int comes back here; Unity keeps int
            // and string entries apart and gives the default.
            return Values.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string s;
            return Values.TryGetValue(key, out s) ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            dirty |= Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            dirty = true;
        }

        public static void Save()
        {
            if (dirty)
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
                dirty = false;
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
