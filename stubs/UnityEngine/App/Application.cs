// Stand-in for the Unity engine: Application (paths under EngineLoop.RootFolder, scene loads, log events),
// Screen, SystemInfo, QualitySettings.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Engine facts here are fixed values or folders under EngineLoop.RootFolder, and each level
    /// call hands its scene name to SceneSystem.
    /// </summary>
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        static string Dir(string sub)
        {
            string p = Path.Combine(EngineLoop.RootFolder, sub);
            // Creates the folder on each read, which Unity's path properties do not do.
            Directory.CreateDirectory(p);
            return p.Replace('\\', '/');
        }

        public static string dataPath => Dir("Data");
        public static string persistentDataPath => Dir("Persistent");
        public static string streamingAssetsPath => Dir(Path.Combine("Data", "StreamingAssets"));

        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }

        /// <summary>
        /// Only sets a flag, while Unity's Quit ends the player.
        /// </summary>
        public static void Quit() => EngineLoop.QuitRequested = true;

        /// <summary>
        /// Only logs the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static string loadedLevelName => SceneSystem.ActiveScene;
        public static int levelCount => EngineLoop.Scenes.Count;
        public static bool CanStreamedLevelBeLoaded(string levelName) => SceneSystem.CanLoad(levelName);

        public static void LoadLevel(string name) => SceneSystem.Request(name, false);
        public static void LoadLevel(int index) => SceneSystem.Request(SceneSystem.NameOf(index), false);
        public static AsyncOperation LoadLevelAsync(string levelName) => SceneSystem.Request(levelName, false);
        public static void LoadLevelAdditive(string levelName) => SceneSystem.Request(levelName, true);
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) => SceneSystem.Request(levelName, true);
        public static bool UnloadLevel(string scenePath)
        {
            SceneSystem.Unload(scenePath);
            return true;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        German = 15,
        Korean = 23,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; }

        public static void SetResolution(int w, int h, bool full)
        {
            // The fullscreen flag is ignored.
            width = w; height = h;
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string graphicsDeviceVendor => "None";
        public static string graphicsDeviceName => "None";
        public static string deviceModel => "Host";
        public static string deviceUniqueIdentifier
        {
            get
            {
                string key = "__deviceUniqueIdentifier";
                string id = PlayerPrefs.GetString(key, "");
                // The id is made once and kept in PlayerPrefs, so deleting that key yields a new
                // one, while Unity reads it from the device.
                if (id.Length == 0) { id = Guid.NewGuid().ToString("N"); PlayerPrefs.SetString(key, id); }
                return id;
            }
        }
    }

    public static class QualitySettings
    {
        public static string[] names { get; } = { "Low", "Medium", "High" };
        public static float shadowDistance { get; set; } = 150f;
        /// <summary>
        /// Does nothing.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
    }
}
