// Stand-in for Unity's Time, Input, Screen, PlayerPrefs and SceneManager: the host sets what a device would.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// This stub fixes it at 1/60 s; Unity gives each frame's real duration.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float fixedDeltaTime { get { return 1f / 60f; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None, I }

    public static class Input
    {
        public static Vector3 acceleration { get { return Host.acceleration; } }
        public static Touch[] touches { get { return Host.touches.ToArray(); } }
        public static int touchCount { get { return Host.touches.Count; } }

        public static Touch GetTouch(int index) { return Host.touches[index]; }

        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && Host.mouseHeld && !Host.mouseHeldBefore; }

        public static bool GetMouseButton(int button) { return button == 0 && Host.mouseHeld; }

        /// <summary>
        /// This stub reports movement only while the button is held; Unity reports mouse movement
        /// along X whether or not a button is down.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse X" && Host.mouseHeld ? Host.mouseX : 0f; }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        public static ScreenOrientation orientation { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }

        public static void SetInt(string key, int value) { ints[key] = value; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (sceneName != null && Host.scenes.ContainsKey(sceneName)) Host.pendingScene = sceneName;
            else System.Console.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
        }
    }
}
