// Stand-ins for Unity's static services: Time, Debug (to standard error), Application (data
// folders, platform, scene loading, Quit, OpenURL), Screen and Input. The console player sets the
// folders and the platform through Engine before the first scene, and feeds Input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public enum KeyCode { None = 0, Escape = 27, Space = 32 }

    public static partial class Time
    {
        public static float time { get { return Engine.time; } }

        public static float deltaTime { get { return Engine.deltaTime; } }

        /// <summary>
        /// fixedTime gives the same value as time here, while Unity's advances in fixed steps.
        /// </summary>
        public static float fixedTime { get { return Engine.time; } }

        public static float realtimeSinceStartup { get { return Engine.RealtimeSinceStartup; } }

        public static int frameCount { get { return Engine.frameCount; } }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = value; }
        }
    }

    public static partial class Debug
    {
        private static void Write(string kind, object message)
        {
            lock (typeof(Debug)) Console.Error.WriteLine(kind + (message ?? "Null"));
        }

        public static void Log(object message) { Write(string.Empty, message); }

        public static void LogWarning(object message) { Write("Warning: ", message); }

        public static void LogError(object message) { Write("Error: ", message); }

        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }

    public sealed partial class Application : Object
    {
        private Application() { }

        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;

        public static string persistentDataPath { get; internal set; } = string.Empty;

        public static string streamingAssetsPath { get; internal set; } = string.Empty;

        public static string dataPath { get; internal set; } = string.Empty;

        public static int targetFrameRate { get; set; } = -1;

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        /// <summary>The URLs the game asked the system to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static string loadedLevelName { get { return Engine.loadedLevelName; } }

        public static void LoadLevel(string name) { Engine.LoadScene(name); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
            // No browser opens here: the URL is only logged and kept in OpenedUrls, unlike Unity's
            // OpenURL.
            OpenedUrls.Add(url);
        }
    }

    public static partial class Screen
    {
        public static int width { get; internal set; } = 1280;

        public static int height { get; internal set; } = 720;

        public static int sleepTimeout { get; set; }
    }

    public static partial class Input
    {
        internal static Vector3 mouse;
        internal static bool buttonHeld;
        internal static bool buttonDown;
        internal static bool buttonUp;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static float scrollWheel;

        public static Vector3 mousePosition { get { return mouse; } }

        public static bool GetMouseButton(int button) { return button == 0 && buttonHeld; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }

        /// <summary>
        /// Always 0 in this stub, so touches never occur, whatever the device.
        /// </summary>
        public static int touchCount { get { return 0; } }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>
        /// Only the scroll wheel axis is fed; any other name gives 0 here, where Unity throws for
        /// an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scrollWheel : 0f; }
    }
}
