// Stand-in for the Unity engine's runtime services: Application, Time (a virtual clock), Debug (standard output),
// PlayerPrefs (a file in the player's data folder), SystemInfo, Screen, Input, GUI, WWW and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsWebPlayer = 3, WindowsEditor = 7,
        IPhonePlayer = 8, Android = 11
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        static string _dataDir;

        /// <summary>The device stand-in is an Android phone.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always reports a local network, whatever the machine's real connection; Unity reports
        /// the device's actual state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        /// <summary>The folder named by GAME_DATA_DIR, else data/ under the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "data" : dir);
                if (dir != _dataDir) { Directory.CreateDirectory(dir); _dataDir = dir; }
                return dir;
            }
        }

        public static AsyncOperation LoadLevelAsync(string levelName) { return Player.QueueLoad(levelName, false); }
        public static void LoadLevelAdditive(string name) { Player.QueueLoad(name, true); }
        /// <summary>
        /// Only logs the call, and the player goes on; Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            // Real time grows by the virtual frame time, so it tracks the wall clock only when the
            // player is paced; Unity's realtimeSinceStartup counts real seconds.
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        /// <summary>Every line logged, in order, for whoever wants to read them back.</summary>
        public static event Action<string> Logged;

        public static void Log(object message) { Write(message?.ToString() ?? "Null"); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception exception) { Write("Exception: " + exception); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }

        static void Write(string line)
        {
            Console.WriteLine(line);
            Logged?.Invoke(line);
        }
    }

    public sealed class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> _prefs;
        static string _file;

        static Dictionary<string, string> Prefs
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (_prefs == null || file != _file)
                {
                    _file = file;
                    _prefs = File.Exists(file)
                        ? File.ReadAllLines(file).Where(l => l.Contains('\t')).ToDictionary(l => l.Substring(0, l.IndexOf('\t')), l => l.Substring(l.IndexOf('\t') + 1))
                        : new Dictionary<string, string>();
                }
                return _prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }

        /// <summary>
        /// Newlines in a value become spaces, since the file keeps one entry per line, and each set
        /// rewrites the whole file; Unity keeps the value as given and writes to disk on Save or on
        /// quit.
        /// </summary>
        static void Set(string key, string value) { Prefs[key] = value.Replace('\n', ' '); Save(); }
        public static void Save() { File.WriteAllLines(_file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), Prefs.Select(p => p.Key + "\t" + p.Value)); }
    }

    public static class SystemInfo
    {
        /// <summary>An id made once and kept in the player's data folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
        public static string deviceName { get { return "Device stand-in"; } }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 640 by 1136 screen; Unity reports the real display size.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public enum KeyCode
    {
        None = 0, Escape = 27, Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54,
        A = 97, B = 98, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    /// <summary>Keys and the mouse, as the device stand-in's touch script presses them.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>(), NextUp = new HashSet<KeyCode>();
        static bool _mouseDown, _mouseUp, _nextMouseDown, _nextMouseUp;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyUp(KeyCode key) { return Up.Contains(key); }
        /// <summary>
        /// Only button 0 is ever reported; Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _mouseUp; }

        /// <summary>Releases the key in the next frame.</summary>
        internal static void ReleaseKey(KeyCode key) { NextUp.Add(key); }
        /// <summary>Presses and releases the mouse button at the screen point in the next frame.</summary>
        internal static void Click(Vector3 screenPoint) { mousePosition = screenPoint; _nextMouseDown = _nextMouseUp = true; }

        internal static void BeginFrame()
        {
            Up.Clear();
            Up.UnionWith(NextUp);
            NextUp.Clear();
            // A click's press and release land in the same frame here, while on a device they fall
            // in different frames.
            _mouseDown = _nextMouseDown;
            _mouseUp = _nextMouseUp;
            _nextMouseDown = _nextMouseUp = false;
        }
    }

    /// <summary>Immediate-mode GUI: nothing is drawn and no button is ever pressed on the headless player.</summary>
    public static class GUI
    {
        public static Color contentColor { get; set; } = Color.white;
        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text) { }
    }

    /// <summary>A real HTTP GET in the background; yielding on it waits until it is done.</summary>
    public sealed class WWW
    {
        /// <summary>
        /// A request that runs past ten seconds ends with the error "timed out"; Unity's WWW sets
        /// no time limit of its own.
        /// </summary>
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> _task;
        Texture2D _texture;

        public WWW(string url)
        {
            this.url = url;
            _task = Client.GetByteArrayAsync(url);
        }

        public string url { get; private set; }
        public bool isDone { get { return _task.IsCompleted; } }
        public string error { get { return !isDone ? null : _task.IsFaulted ? _task.Exception.GetBaseException().Message : _task.IsCanceled ? "timed out" : null; } }
        public byte[] bytes { get { return isDone && error == null ? _task.Result : new byte[0]; } }
        public Texture2D texture { get { return _texture ?? (_texture = new Texture2D(bytes)); } }
    }

    /// <summary>The Java bridge: it records every call it was asked to make; no Java runs here.</summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call made through the bridge, as "Class.method(args)".</summary>
        public static readonly List<string> Calls = new List<string>();
        protected readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            string line = className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a?.ToString())) + ")";
            Calls.Add(line);
            Debug.Log("AndroidJavaObject.Call " + line);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Calls.Add(className + "." + fieldName);
            if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
            // Static fields of any other type read as their default value; Unity reads the real
            // Java field.
            return default(FieldType);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored; Unity adds the required component when the script is
        /// added.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
