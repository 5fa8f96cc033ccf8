// Stand-in for the Unity engine's static services (time, input, application, screen, log, scenes, platform screens): plain values the driver sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.clock;
        /// <summary>
        /// Stays at 0.02 unless the driver sets it, rather than following real frame time as in
        /// Unity.
        /// </summary>
        public static float deltaTime { get; internal set; } = 0.02f;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.up.Contains(key);
    }

    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32, Alpha1 = 49, A = 97, D = 100, R = 114,
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes unless the driver sets them, not the real display as in Unity.
        /// </summary>
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public static class Application
    {
        /// <summary>
        /// Always true here; in Unity it is false in edit mode.
        /// </summary>
        public static bool isPlaying => true;
        internal static string dataPath;
        // A per-user folder by default; the driver may point it elsewhere.
        public static string persistentDataPath
        {
            get
            {
                var p = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameStandIn");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    // The platform's game-services screens: the stand-in counts the requests in Engine.
    public static class Social
    {
        public static void ShowLeaderboardUI() => Engine.leaderboardsShown++;
        public static void ShowAchievementsUI() => Engine.achievementsShown++;
    }

    public static class QualitySettings
    {
        internal static int level;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    // Draws nothing.
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    // Scenes have no content here: loading one destroys every object not kept by DontDestroyOnLoad and makes it the active scene.
    public static class SceneManager
    {
        internal static string active = "";
        internal static readonly List<string> names = new List<string>();

        static int IndexOf(string n)
        {
            if (!names.Contains(n)) names.Add(n);
            return names.IndexOf(n);
        }
        /// <summary>
        /// A name never seen before is added to the list, so buildIndex is never -1, which Unity
        /// returns for a scene not in the build.
        /// </summary>
        public static Scene GetActiveScene() => new Scene { name = active, buildIndex = IndexOf(active) };
        public static void LoadScene(int sceneBuildIndex)
        {
            while (names.Count <= sceneBuildIndex) names.Add("Scene" + names.Count);
            LoadScene(names[sceneBuildIndex]);
        }
        public static void LoadScene(string sceneName)
        {
            IndexOf(sceneName);
            // Objects are destroyed during the call, whereas Unity's LoadScene completes in the
            // next frame.
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parent is null && !go.prefab && !go.kept) Engine.DestroyNow(go);
            active = sceneName;
        }
    }
}
