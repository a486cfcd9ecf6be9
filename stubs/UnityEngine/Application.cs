// A plain stand-in for the game engine, which cannot be had here: time, input, the cursor, the log
// and level loading, as the frame loop in Engine.cs drives them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This stub fixes the value at 0.02 and makes it read-only. Unity uses 0.02 by default but
        /// lets it be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        internal static float time { get { return (float)Engine.clock; } }
        internal static int frameCount { get; set; }
    }

    public enum KeyCode { Semicolon }

    // What the start's commands set: axes, and buttons or keys held, "down" on their first frame.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();
        static readonly Dictionary<string, int> releaseFrame = new Dictionary<string, int>();

        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        public static bool GetButton(string name) { int f; return downFrame.TryGetValue(name, out f) && f <= Time.frameCount; }
        public static bool GetButtonDown(string name) { int f; return downFrame.TryGetValue(name, out f) && f == Time.frameCount; }
        public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }

        internal static void SetAxis(string name, float value) { axes[name] = value; }
        internal static void Hold(string name) { if (!downFrame.ContainsKey(name)) downFrame[name] = Time.frameCount + 1; }
        internal static void Release(string name) { downFrame.Remove(name); releaseFrame.Remove(name); }

        // Held for the next frame only.
        internal static void Press(string name)
        {
            Release(name);
            Hold(name);
            releaseFrame[name] = Time.frameCount + 1;
        }

        internal static void EndFrame()
        {
            foreach (KeyValuePair<string, int> r in new List<KeyValuePair<string, int>>(releaseFrame))
                if (r.Value <= Time.frameCount) Release(r.Key);
        }

        internal static void Reset() { axes.Clear(); downFrame.Clear(); releaseFrame.Clear(); }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal readonly int level;
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
        internal bool isDone { get; set; }

        internal AsyncOperation(int level) { this.level = level; }
    }

    public static class Application
    {
        /// <summary>
        /// This stub always gives false, whereas Unity gives true inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static int loadedLevel { get; internal set; }
        internal static bool quitRequested { get; private set; }

        /// <summary>
        /// Here Quit only raises quitRequested, which Game.Run checks. In Unity, Quit closes a
        /// built player.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        // Progress climbs each frame to 0.9 and stops there until the scene may be activated.
        public static AsyncOperation LoadLevelAsync(int level)
        {
            AsyncOperation load = new AsyncOperation(level);
            Engine.loads.Add(load);
            return load;
        }

        internal static void Reset(int level) { loadedLevel = level; quitRequested = false; }
    }
}
