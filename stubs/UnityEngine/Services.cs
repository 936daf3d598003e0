// Stands in for the Unity engine: its static services, with the host side that the start and the tests set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Jumping Man");

        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName => Engine.scenes[loadedLevel].name;

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
        public static void LoadLevel(int index) => Engine.levelToLoad = index;
        public static void LoadLevel(string name) => LoadLevel(Engine.scenes.FindIndex(s => s.name == name));
    }

    public static class Input
    {
        // host side: what is pressed, held and released in this frame
        public static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;

        /// <summary>
        /// Only "Jump" is mapped, to Space; any other name gives false here, while Unity throws for
        /// a button that is not set up.
        /// </summary>
        public static bool GetButton(string buttonName) => buttonName == "Jump" && GetKey(KeyCode.Space);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Engine.drawn.Add("button " + style.name);
            if (style.normal.background != null) DrawTexture(position, style.normal.background);
            // Unlike Unity, which checks a mouse click inside position, this stub reports a click
            // only when the host's clicked name equals the style's name.
            return Engine.clicked == style.name;
        }

        public static void Label(Rect position, string text, GUIStyle style) => Engine.drawn.Add("label " + text);
        public static void DrawTexture(Rect position, Texture image) => Engine.drawn.Add("texture " + image?.name);
    }

    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => !File.Exists(FilePath) ? new Dictionary<string, int>()
            : File.ReadAllLines(FilePath).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Resources
    {
        // the scripts load only textures without naming a type, and a PNG is imported as one
        public static Object Load(string path) => Load<Texture2D>(path);

        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", Path.GetDirectoryName(path));
            bool found = Directory.Exists(folder) && Directory.EnumerateFiles(folder, Path.GetFileName(path) + ".*").Any();
            return found ? new T { name = path } : null;
        }
    }

    public static class Screen
    {
        public static int width = 800, height = 480;
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime stays fixed unless the host sets it, while Unity measures it each frame.
        /// </summary>
        public static float time, deltaTime = 0.02f;
    }

    public static class Debug
    {
        /// <summary>
        /// Unlike Unity, a message logged here does not reach the callback set through
        /// RegisterLogCallback.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }
}
