// Stand-in for Unity's static services: Time, Input, Application, Screen, Camera, Debug,
// PlayerPrefs, Resources, Social, SceneManager and LayerMask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static int frameCount;
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        internal static void Reset() { timeScale = 1f; frameCount = 0; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch[] m_touches = new Touch[0];
        static KeyCode m_keyDown;

        public static int touchCount => m_touches.Length;
        public static Touch[] touches => (Touch[])m_touches.Clone();
        public static Touch GetTouch(int index) => m_touches[index];
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && m_keyDown == key;
        /// <summary>Android: the mouse reports no button.</summary>
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;

        /// <summary>The touches of the coming frames, until changed.</summary>
        public static void SetTouches(params Touch[] touches) { m_touches = touches ?? new Touch[0]; }
        /// <summary>A key that is down for the next frame only.</summary>
        public static void SetKeyDown(KeyCode key) { m_keyDown = key; }

        internal static void EndFrame() { m_keyDown = KeyCode.None; }
        internal static void Reset() { m_touches = new Touch[0]; m_keyDown = KeyCode.None; }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

    public enum SystemLanguage { English, Korean }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English;
        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) { Engine.output.WriteLine("OpenURL " + url); }
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            Engine.quitRequested = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    /// <summary>The orthographic main camera, size 8, centred on (0, 0).</summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();
        const float orthographicSize = 8f;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = Screen.height / (2f * orthographicSize);
            return new Vector3((p.x - Screen.width / 2f) / unit, (p.y - Screen.height / 2f) / unit, p.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.output.WriteLine("log: " + message); }
    }

    /// <summary>Kept in the save file that the host names; read when it opens, written by Save().</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string path;

        public static void Open(string file)
        {
            values.Clear();
            path = file;
            if (!File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) { values[key] = value; }

        public static void Save()
        {
            if (path == null) return;
            var lines = new List<string>();
            foreach (var kv in values) lines.Add(kv.Key + "\t" + kv.Value.Replace("\\", "\\\\").Replace("\n", "\\n"));
            File.WriteAllLines(path, lines);
        }

        internal static void Reset() { values.Clear(); path = null; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Registers a prefab: Instantiate runs the recipe to build each copy.</summary>
        public static void Register(string path, Func<GameObject> recipe) { prefabs[path] = new GameObject(path, recipe); }

        public static Object Load(string path) => prefabs.TryGetValue(path, out var p) ? p : null;
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public static void Register(string name, int layer) { layers[name] = layer; }
        public static int NameToLayer(string name) => layers.TryGetValue(name, out int l) ? l : -1;
        internal static void Reset() { layers.Clear(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void RegisterScene(string name, System.Action build) { Engine.scenes[name] = build; }
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
