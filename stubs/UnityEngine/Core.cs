// Stand-in for the engine's Time (fixed 1/60 s step), Input (fed by the host per frame), Screen,
// Application (paths from the program folder and GAME_DATA_DIR), Debug (a log the host prints),
// Display, ScreenCapture and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 1f / 60f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        internal static void Advance()
        {
            // deltaTime is always a sixtieth of a second times timeScale, not the measured frame
            // time Unity reports.
            deltaTime = 1f / 60f * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        public static string inputString { get; private set; } = "";
        /// <summary>
        /// The mouse is not modelled: the position is always zero and no button ever goes down,
        /// unlike Unity.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        // An action the host presses comes from a key too.
        internal static bool actionDown;
        public static bool anyKeyDown { get { return down.Count > 0 || inputString.Length > 0 || actionDown; } }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetMouseButtonDown(int b) { return false; }

        /// <summary>Host feed: a key goes down this frame and stays held until Release.</summary>
        public static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
        public static void Release(KeyCode k) { held.Remove(k); }
        public static void Type(string text) { inputString = text; }
        internal static void EndFrame()
        {
            down.Clear();
            inputString = "";
            actionDown = false;
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }

    public class Display
    {
        public static Display[] displays = new Display[] { new Display() };
        public void Activate() { }
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Empty: no file is written, unlike Unity, which saves a screenshot.
        /// </summary>
        public static void CaptureScreenshot(string file) { }
    }

    public static class Application
    {
        public static bool runInBackground;
        public static int targetFrameRate = -1;
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".monstergame");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>
        /// Only logged, where Unity would open the URL in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Debug
    {
        /// <summary>Lines logged since the host last read them.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static void Log(object m) { lock (Lines) Lines.Add(m == null ? "Null" : m.ToString()); }
        public static void LogError(object m) { Log("Error: " + m); }
        public static void LogException(Exception e) { Log("Exception: " + e); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color c, float duration) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
