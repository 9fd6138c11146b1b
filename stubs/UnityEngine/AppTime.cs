// Stands in for Unity's engine: Application, Time, Screen, SleepTimeout and Debug.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string bundleIdentifier { get { return "com.jalmevio.waifu3dvrver2"; } }
        /// <summary>
        /// Starts at 30 here, where Unity's default is -1.
        /// </summary>
        public static int targetFrameRate { get; set; } = 30;

        public static string persistentDataPath
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("GAME_DATA_ROOT");
                if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "waifu3dvr");
                string path = Path.Combine(root, "Android", "data", bundleIdentifier, "files");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            UnityHost.quitRequested = true;
            foreach (MonoBehaviour b in PlayerLoop.behaviours.ToArray())
                if (!b._destroyed) PlayerLoop.Call(b, "OnApplicationQuit");
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void CaptureScreenshot(string filename)
        {
            string path = Path.GetFullPath(Path.Combine(persistentDataPath, filename));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Writes the same fixed bytes on every call, not the rendered frame that Unity
            // captures.
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            Debug.Log("Application.CaptureScreenshot: " + path);
        }
    }

    public static class Time
    {
        internal static double _time;
        internal static int rate { get { return Application.targetFrameRate > 0 ? Application.targetFrameRate : 30; } }
        public static float time { get { return (float)_time; } }
        /// <summary>
        /// Each frame counts as exactly 1/targetFrameRate seconds here (1/30 when that is 0 or
        /// less), where Unity measures the real frame.
        /// </summary>
        public static float deltaTime { get { return 1f / rate; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280x720 here, whatever the display.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static void Write(string s)
        {
            lock (UnityHost.log) UnityHost.log.Add(s);
            Console.WriteLine(s);
        }
    }
}
