// Shared set-up: a fresh engine, fresh game statics, a fresh persistent folder and a fresh update server
// for every test; the game's scenes come from host's builders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UpdateServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for every test, so this constructor and Dispose bracket each test.
/// The statics and environment variables they set are process-wide, which is why the assembly
/// attribute above turns parallel runs off.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Snapshot of every writable static field of the game assembly. It is taken once per process
    /// and restored before each test.
    /// </summary>
    static Dictionary<FieldInfo, object> initialStatics;
    protected readonly string root, serverFolder;
    protected readonly LocalUpdateServer server;

    protected GameTest()
    {
        UnityHost.Reset();
        ResetStatics();
        // A new GUID folder per test keeps each test's data and server files apart, and Dispose
        // deletes it whole.
        root = Path.Combine(Path.GetTempPath(), "waifu-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_ROOT", Path.Combine(root, "data"));
        serverFolder = Content.Build(Path.Combine(root, "server"));
        server = new LocalUpdateServer(serverFolder);
        // Port stays 0 until Start binds a free loopback port, so ProxyUrl may only be read after
        // this call.
        server.Start();
        // Both spellings of the proxy variable are set, since HTTP clients differ in which one
        // they read. The server maps proxy-form requests for any host into serverFolder.
        Environment.SetEnvironmentVariable("http_proxy", server.ProxyUrl);
        Environment.SetEnvironmentVariable("HTTP_PROXY", server.ProxyUrl);
        Scenes.Register();
    }

    public void Dispose()
    {
        // Stopping the listener makes the accept loop's await throw, which ends the loop before
        // the folder it serves is deleted.
        server.Stop();
        UnityHost.Reset();
        Directory.Delete(root, true);
    }

    // Game statics back to what they were before any test ran (Unity starts each run from scratch).
    protected static void ResetStatics()
    {
        // Const and readonly fields are left out because SetValue cannot write them. Open generic
        // types are skipped because their statics cannot be read without type arguments, and names
        // containing '<' are skipped as well.
        var fields = typeof(PathGame).Assembly.GetTypes()
            .Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains("<"))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        // The query is lazy and only runs here on the first call. Later calls restore just the
        // fields in the snapshot.
        if (initialStatics == null)
        {
            initialStatics = fields.ToDictionary(f => f, f => f.GetValue(null));
        }
        foreach (var pair in initialStatics)
        {
            pair.Key.SetValue(null, pair.Value);
        }
    }

    protected string data { get { return Application.persistentDataPath; } }

    protected static void Frames(int n) { UnityHost.Frames(n); }

    // Steps frames until the condition holds (downloads run on background tasks, so real time is given too).
    protected static void RunUntil(Func<bool> condition, int seconds = 20)
    {
        // The deadline is in wall-clock time, not frames. The check runs before each frame, so a
        // condition that never holds fails with the last 30 log lines, and the 1 ms sleep lets
        // background tasks make progress.
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < end, "timed out; log:\n" + string.Join("\n", Log().TakeLast(30)));
            UnityHost.Frame();
            Thread.Sleep(1);
        }
    }

    protected static T Get<T>() where T : class
    {
        return All<T>().FirstOrDefault();
    }

    protected static List<T> All<T>() where T : class
    {
        // Inactive objects are included, and Get returns the first match in root order.
        return UnityHost.roots.SelectMany(r => r.GetComponentsInChildren<T>(true)).ToList();
    }

    protected static object Field(object target, string name) { return UnityHost.GetField(target, name); }

    protected static string TextOf(object target, string field)
    {
        return ((UnityEngine.UI.Text)Field(target, field)).text;
    }

    // The launcher as a user starts it: scene, then the main button.
    protected static void StartLauncher()
    {
        SceneManager.LoadScene("Launcher");
        Frames(2);
    }

    protected static void ClickMain()
    {
        Get<Manager.Laucher>().DownloadFileIni();
    }

    protected void EnterMainScene()
    {
        StartLauncher();
        ClickMain();
        // The wait ends only once the main maid's item manager holds four outfits. Five more
        // frames then run for any work that started on that frame.
        RunUntil(() => UnityHost.activeSceneName == "MainScene" && Waifu.Maid.mainMaid != null
            && Waifu.Maid.mainMaid.itemManager != null && Waifu.Maid.mainMaid.itemManager.alloutfit.Count == 4);
        Frames(5);
    }

    protected static string[] Log()
    {
        // The update server logs from its own tasks, so the log is copied under its lock.
        lock (UnityHost.log) { return UnityHost.log.ToArray(); }
    }

    protected static void ClearLog()
    {
        lock (UnityHost.log) { UnityHost.log.Clear(); }
    }

    protected static bool Logged(string part) { return Log().Any(l => l.Contains(part)); }
}
