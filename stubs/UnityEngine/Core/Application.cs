// Stand-in of Unity's Application (platform, level loading, quit, URLs) for running the scripts off-engine.
using System.IO;
using UnityEngine.Host;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public sealed class Application
    {
        internal static RuntimePlatform platformValue = RuntimePlatform.WindowsPlayer;
        internal static NetworkReachability reachabilityValue = NetworkReachability.ReachableViaLocalAreaNetwork;
        internal static int levelIndex;
        internal static string levelName = "";

        public static RuntimePlatform platform { get { return platformValue; } }
        public static NetworkReachability internetReachability { get { return reachabilityValue; } }
        /// <summary>
        /// isEditor is always false and version always gives "1.0" in this stub, while Unity
        /// reports whether it runs in the editor and gives the version set for the project.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static string version { get { return "1.0"; } }
        public static string persistentDataPath
        {
            get { string p = Path.Combine(Path.GetTempPath(), "engine-standin-data"); Directory.CreateDirectory(p); return p; }
        }

        public static int loadedLevel { get { return levelIndex; } }
        public static string loadedLevelName { get { return levelName; } }
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
        public static void LoadLevel(int index) { Engine.pendingScene = Engine.SceneName(index); }

        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>
        /// Records and logs the URL instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Application.LoadLevel(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { name = Application.loadedLevelName, buildIndex = Application.loadedLevel }; }
    }
}
