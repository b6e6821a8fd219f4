// Stand-in for Unity's runtime services: Time, Input (keyboard and mouse as the host presses them),
// Debug (the console), Resources (the game's assets in the output folder's Resources/),
// Application and Cursor.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;

        internal static double timeExact { get { return Engine.inFixedStep ? Engine.fixedTime : Engine.time; } }

        // Inside FixedUpdate these give the physics step's time and length.
        public static float time { get { return (float)timeExact; } }
        public static float deltaTime { get { return Engine.inFixedStep ? fixedDeltaTime : Engine.deltaTime; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    /// <summary>
    /// Only these keys exist in this stub; Unity's KeyCode has many more members, with other
    /// numeric values.
    /// </summary>
    public enum KeyCode
    {
        None, Space, Escape, LeftControl, RightControl, UpArrow, DownArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        // The frame in which each held key or button went down.
        static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        static readonly Dictionary<int, int> mouse = new Dictionary<int, int>();

        public static bool GetKey(KeyCode key) { return keys.ContainsKey(key); }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return keys.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static bool GetMouseButtonDown(int button)
        {
            int frame;
            return mouse.TryGetValue(button, out frame) && frame == Time.frameCount;
        }

        internal static void Press(KeyCode key) { if (!keys.ContainsKey(key)) keys[key] = Time.frameCount + 1; }
        internal static void Release(KeyCode key) { keys.Remove(key); }
        internal static void PressMouse(int button) { if (!mouse.ContainsKey(button)) mouse[button] = Time.frameCount + 1; }
        internal static void ReleaseMouse(int button) { mouse.Remove(button); }

        internal static void Reset()
        {
            keys.Clear();
            mouse.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// This stub writes an error exactly as Log writes a message, while Unity logs it as an
        /// error.
        /// </summary>
        public static void LogError(object message) { Log(message); }
        public static void LogErrorFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogException(Exception exception) { Log(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }
        /// <summary>
        /// This stub draws nothing; Unity draws the ray as a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class AsyncOperation : YieldInstruction { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // <path>.mat gives a Material and <path>.prefab a GameObject, each named after its file.
        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (File.Exists(file + ".mat"))
            {
                asset = new Material((Shader)null) { name = name };
            }
            else if (File.Exists(file + ".prefab"))
            {
                var go = new GameObject(name);
                Engine.MakeAsset(go);
                asset = go;
            }
            if (asset != null) loaded[path] = asset;
            return asset;
        }

        /// <summary>
        /// This stub unloads nothing, unlike Unity, which frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void Reset() { loaded.Clear(); }
    }

    public static class Application
    {
        // Unloads every scene and loads the build's scene at that index, at the next frame.
        public static void LoadLevel(int index) { SceneManager.QueueLoad(index, LoadSceneMode.Single); }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }
}
