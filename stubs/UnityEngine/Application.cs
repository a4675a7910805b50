// Stand-in for Unity's Application, Screen, SystemInfo, Debug and PlayerPrefs. Paths and reachability are
// set by the host or a test; PlayerPrefs are kept in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string dataPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath = Path.Combine(dataPath, "StreamingAssets");
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; }
        public static readonly List<string> openedUrls = new List<string>();
        /// <summary>
        /// Only records the URL in openedUrls, unlike Unity's OpenURL, which opens it in the system
        /// browser or app.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); }
        /// <summary>
        /// Writes no file in this stub, unlike Unity, which saves the screen as a PNG.
        /// </summary>
        public static void CaptureScreenshot(string filename) { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes in this stub, while Unity reports the current screen or window size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed id in this stub, where Unity gives an id unique to each device.
        /// </summary>
        public static string deviceUniqueIdentifier = "device-0001";
    }

    public static class Debug
    {
        public static bool quiet = Environment.GetEnvironmentVariable("GAME_LOG") == null;
        public static readonly List<string> errors = new List<string>();
        static void Write(string kind, object m) { if (!quiet) Console.WriteLine(kind + m); }
        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogError(object message) { errors.Add("" + message); Write("error: ", message); }
        public static void LogException(Exception e) { LogError(e); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                    foreach (var line in System.IO.File.ReadAllLines(File))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return values;
            }
        }
        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (var p in Values) lines.Add(Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value));
            System.IO.File.WriteAllLines(File, lines);
        }
        /// <summary>Host/test entry: forget the cached values (after persistentDataPath changes).</summary>
        public static void Reload() { values = null; }
    }
}
