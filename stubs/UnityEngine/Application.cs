// Stand-in for the Unity engine: Application (paths, frame rate, quit), Screen, SystemInfo, QualitySettings, Handheld.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    [Flags] public enum UserAuthorization { WebCam = 1, Microphone = 2 }

    public static class Application
    {
        static string s_Persistent;
        static UserAuthorization s_Granted;

        /// <summary>The folder that holds Game.sln, found upward from the current directory or from this program.</summary>
        internal static readonly string RepoRoot = FindRepoRoot(Directory.GetCurrentDirectory()) ?? FindRepoRoot(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory();

        static string FindRepoRoot(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return d.FullName;
            return null;
        }

        public static string streamingAssetsPath => Path.Combine(RepoRoot, "StreamingAssets");

        /// <summary>Env GAME_PERSISTENT_PATH, else &lt;repo&gt;/.persistent; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_Persistent == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
                    s_Persistent = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(RepoRoot, ".persistent") : env);
                    Directory.CreateDirectory(s_Persistent);
                }
                return s_Persistent;
            }
        }

        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Set by Quit; the host then ends its loop and shuts the scene down.</summary>
        public static bool quitRequested { get; private set; }
        public static void Quit() { Debug.Log("Application.Quit"); quitRequested = true; }

        /// <summary>The user grants what is asked for: the request completes at once.</summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { s_Granted |= mode; return new AsyncOperation(); }
        public static bool HasUserAuthorization(UserAuthorization mode) => (s_Granted & mode) == mode;
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class SystemInfo
    {
        static string s_Id;

        /// <summary>Env GAME_DEVICE_ID, else an id made once and kept in device_id.txt in the persistent folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id != null) return s_Id;
                s_Id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                if (string.IsNullOrEmpty(s_Id))
                {
                    var file = Path.Combine(Application.persistentDataPath, "device_id.txt");
                    if (File.Exists(file)) s_Id = File.ReadAllText(file).Trim();
                    if (string.IsNullOrEmpty(s_Id)) File.WriteAllText(file, s_Id = Guid.NewGuid().ToString("N"));
                }
                return s_Id;
            }
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }
}
