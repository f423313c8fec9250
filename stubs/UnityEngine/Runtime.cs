// Stand-ins for Unity's Time, Input, Debug, Application, PlayerPrefs, Screen, Social and
// SceneManager: plain in-memory versions for this game's host (PlayerPrefs kept in a file when the
// host names one). Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Time
    {
        static float _deltaTime;

        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// Inside FixedUpdate this stays the frame time, unlike Unity, which then returns
        /// fixedTime.
        /// </summary>
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static bool inFixedStep;

        /// <summary>Inside FixedUpdate this is the fixed step, as in Unity.</summary>
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : _deltaTime; } }

        internal static void Advance(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled;
            realtimeSinceStartup += unscaled;
            _deltaTime = unscaled * timeScale;
            time += _deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1;
            _deltaTime = 0;
            unscaledDeltaTime = 0;
            realtimeSinceStartup = 0;
            time = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        Keypad1,
        Keypad2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        static bool _mouseHeld;

        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }

        public static bool GetMouseButton(int button) { return button == 0 && _mouseHeld; }

        /// <summary>Host side: the key counts as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { KeysDown.Add(key); }

        /// <summary>Host side: the primary pointer (a finger or the mouse) is down at a screen position.</summary>
        public static void SetPointer(bool held, Vector2 screenPosition)
        {
            _mouseHeld = held;
            mousePosition = screenPosition;
        }

        internal static void EndFrame() { KeysDown.Clear(); }

        internal static void Reset()
        {
            KeysDown.Clear();
            _mouseHeld = false;
            mousePosition = Vector3.zero;
        }
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }

        public static void LogWarning(object message) { Write(message, LogType.Warning); }

        public static void LogError(object message) { Write(message, LogType.Error); }

        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            // The stack trace passed is always empty, unlike Unity.
            Application.logMessageReceived?.Invoke(text, "", type);
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static LogCallback logMessageReceived;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string identifier = "com.example.runner";
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; private set; }

        public static void OpenURL(string url)
        {
            // The URL is only recorded and logged, not opened, unlike Unity.
            OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only sets a flag and logs, so the program keeps running, unlike Unity.
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            platform = RuntimePlatform.Android;
            OpenedUrls.Clear();
            QuitRequested = false;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        /// <summary>Host-facing: the file the prefs are kept in between starts; null keeps them in memory.</summary>
        public static string FilePath;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Rewrites the whole file on every call, unlike Unity, which writes to disk on Save or
            // on quitting.
            if (FilePath == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, Values.Select(v => v.Key + "=" + v.Value));
        }

        /// <summary>Empties the prefs, then reads the file's, if there is one.</summary>
        internal static void Reset()
        {
            Values.Clear();
            if (FilePath == null || !File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] pair = line.Split('=');
                Values[pair[0]] = int.Parse(pair[1]);
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes the host may change, unlike Unity, which reports the actual window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Social
    {
        public static void ShowLeaderboardUI()
        {
            LeaderboardUI.ShowCount++;
            Debug.Log("Social: leaderboard UI shown");
        }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    /// <summary>What the Social stand-in records: how often the leaderboard UI was asked for.</summary>
    public static class LeaderboardUI
    {
        public static int ShowCount;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static string _pending;
        static AsyncOperation _pendingOperation;

        /// <summary>Host side: a builder per scene name that creates what the scene holds.</summary>
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();

        public static string ActiveSceneName { get; private set; }

        /// <summary>Loads at the end of the frame, destroying all but DontDestroyOnLoad objects.</summary>
        public static void LoadScene(string sceneName)
        {
            _pending = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            _pending = sceneName;
            _pendingOperation = new AsyncOperation();
            return _pendingOperation;
        }

        internal static void LoadPending()
        {
            if (_pending == null) return;
            string name = _pending;
            AsyncOperation operation = _pendingOperation;
            _pending = null;
            _pendingOperation = null;
            Engine.UnloadScene();
            ActiveSceneName = name;
            // A name with no builder throws KeyNotFoundException here at the end of the frame,
            // unlike Unity, which logs an error.
            Engine.Build(Builders[name]);
            if (operation != null) operation.isDone = true;
        }

        internal static void Reset()
        {
            _pending = null;
            _pendingOperation = null;
            ActiveSceneName = null;
        }
    }
}
