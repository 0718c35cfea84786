// Stand-in for the Unity engine (the host, not rebuilt): time, input, saved prefs, the application,
// the log and the immediate-mode GUI. What a person must see is printed on standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.time;
        public static float realtimeSinceStartup => (float)Engine.realtime;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.pressedKey == key;
    }

    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) => Engine.prefs.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Engine.prefs[key] = value;
        public static void DeleteAll() => Engine.prefs.Clear();
        public static void Save() => Engine.SavePrefs();
    }

    public static class Application
    {
        public static string loadedLevelName => Engine.activeScene;
        public static void LoadLevel(string name) => Engine.pendingLoad = name;
        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        /// <summary>
        /// Prints the path and plays nothing.
        /// </summary>
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) =>
            Console.WriteLine("Movie " + path);
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing here; Unity's version unloads unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class GUILayout
    {
        internal static HashSet<string> shown = new HashSet<string>(), drawn = new HashSet<string>();

        // A label is printed when it comes on screen, not again for every frame that redraws it.
        public static void Label(string text)
        {
            if (drawn.Add(text) && !shown.Contains(text)) Console.WriteLine(text);
        }

        public static bool Button(string text)
        {
            Label("[" + text + "]");
            return Engine.pressedButton == text;
        }

        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }

        internal static void EndFrame()
        {
            shown = drawn;
            drawn = new HashSet<string>();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName, frame = Engine.frame };
            Engine.operations.Add(op);
            return op;
        }
    }
}
