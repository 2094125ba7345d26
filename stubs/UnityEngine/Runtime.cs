// Stand-in for Unity's runtime services: Time, Application, Debug, Input, Screen, PlayerPrefs and scene management.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        internal static double scaled, real;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        internal static int frameCount;
        public static float time { get { return (float)scaled; } }
        public static float realtimeSinceStartup { get { return (float)real; } }
    }

    public enum LogType { Error, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        // Set by the host.
        public static string persistentDataPath = "", productName = "", identifier = "";
        public static int targetFrameRate = -1;
        public static bool isEditor { get { return false; } }

        /// <summary>
        /// Only prints the URL to the console instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        public static void Quit() { Engine.Quit(); }

        /// <summary>
        /// The stack trace passed to listeners is always empty here, while Unity can supply one.
        /// </summary>
        internal static void Log(string condition, LogType type) { logMessageReceived?.Invoke(condition, "", type); }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : "Error: " + text);
            Application.Log(text, type);
        }
    }

    public enum KeyCode { Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        // Set by the host for the next frame; keys and button presses and releases last that frame.
        public static List<KeyCode> keysDown = new List<KeyCode>();
        public static bool[] mouseDown = new bool[3], mouseHeld = new bool[3], mouseUp = new bool[3];
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            Array.Clear(mouseDown);
            Array.Clear(mouseUp);
        }
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t')))
                        values[line[0]] = line[1] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture) : (object)float.Parse(line[2], CultureInfo.InvariantCulture);
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : "float") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static Scene active;
        static int pending = -1;
        static AsyncOperation operation;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { Queue(Index(sceneName), null); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(Index(sceneName), new AsyncOperation()); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Queue(sceneBuildIndex, new AsyncOperation()); }

        static int Index(string sceneName)
        {
            int index = Array.IndexOf(Engine.scenes, sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return index;
        }

        static AsyncOperation Queue(int index, AsyncOperation op)
        {
            if (index < 0 || index >= Engine.scenes.Length)
            {
                if (index >= 0) Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index " + index);
                return null;
            }
            pending = index;
            operation = op;
            return op;
        }

        internal static void EndOfFrame()
        {
            if (pending < 0) return;
            // allowSceneActivation is never read, so a load with it set to false still completes
            // on the next frame, while Unity holds such a load at 0.9 progress.
            if (operation != null && operation.progress < 0.9f) { operation.progress = 0.9f; return; }
            int index = pending;
            AsyncOperation op = operation;
            pending = -1;
            operation = null;
            Engine.Load(index);
            if (op != null) { op.progress = 1; op.isDone = true; }
        }

        internal static void RaiseLoaded() { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
    }
}
