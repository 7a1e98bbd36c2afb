// Stand-in for Unity 4's engine API: Application (levels, platform, data folder, quit, URLs) and Debug.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        /// <summary>URLs given to OpenURL, in order (nothing is opened).</summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }

        /// <summary>The folder given to Engine.Reset.</summary>
        public static string persistentDataPath { get; internal set; } = "";

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>The level is loaded at the end of the current frame.</summary>
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }

        /// <summary>The level is loaded at the end of the current frame; the operation is done then.</summary>
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevel(name); }

        /// <summary>Sets Engine.quitRequested; OnApplicationQuit goes to the scripts at the end of the frame.</summary>
        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            Engine.RequestQuit();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("[Application] OpenURL " + url);
            openedURLs.Add(url);
        }
    }

    /// <summary>Writes to Engine.log.</summary>
    public static class Debug
    {
        public static void Log(object message) { Engine.log.WriteLine(message); }
        public static void LogWarning(object message) { Engine.log.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Engine.log.WriteLine("Error: " + message); }
    }
}
