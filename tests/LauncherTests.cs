// Launcher scene: jobs L1-L7 and the rules they rest on (ini comparison, download errors, packs).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Manager;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LauncherTests : GameTest
{
    /// <summary>
    /// Looked up afresh on each use, so it always follows the current scene's LaucherUI.
    /// </summary>
    LaucherUI ui { get { return Get<LaucherUI>(); } }

    void RunToMainScene()
    {
        RunUntil(() => UnityHost.activeSceneName == "MainScene");
    }

    /// <summary>
    /// Rewrites the server's ini in place. Only the data entry whose name matches gets the new
    /// version, and the file is written even when no entry matches.
    /// </summary>
    void SetServerVersion(string pack, string version)
    {
        string path = Path.Combine(serverFolder, "waifu3dvr", "ini.bytes");
        JSONNode ini = JSON.Parse(File.ReadAllText(path));
        foreach (JSONNode item in ini["data"].Childs)
        {
            if (item["name"].Value == pack) item["version"] = version;
        }
        File.WriteAllText(path, ini.ToString());
    }

    [Fact]
    public void L1_NewerServerVersionOpensUpdatePanel()
    {
        StartLauncher();
        // The panel object is fetched once, and RunUntil then polls its activeSelf.
        GameObject panel = (GameObject)Field(ui, "_panelNewVersion");
        RunUntil(() => panel.activeSelf);
        Assert.Equal("Version 2 is out: more maids and outfits!", TextOf(ui, "_textInfoVersion"));
        // the frame that opens the panel does not wait for the image; it comes in a later frame
        Image image = (Image)Field(ui, "_image");
        Assert.Null(image.sprite);
        RunUntil(() => image.sprite != null);
        ui.DownloadNow();
        Assert.True(Logged("Application.OpenURL: " + PathGame.ID_BBUNDLE));
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void L1_SameVersionKeepsPanelClosed()
    {
        // The server's config is given version "1", the same version as the build's configlocal.
        // The test waits until the server has logged the config GET, then runs 10 more frames
        // before checking the panel.
        File.WriteAllText(Path.Combine(serverFolder, "waifu3dvr", "config.bytes"), "{\"version\":\"1\"}");
        StartLauncher();
        RunUntil(() => Logged("GET /waifu3dvr/config.bytes"));
        Frames(10);
        Assert.False(((GameObject)Field(ui, "_panelNewVersion")).activeSelf);
    }

    [Fact]
    public void L2_UpdateDownloadsEveryPackAndEntersMainScene()
    {
        // the database pack's configlocal is newer than the build's and turns the dev flag on
        string db = Directory.CreateDirectory(Path.Combine(root, "db")).FullName;
        // Replace only changes the text if the build's configlocal contains exactly that
        // substring. Otherwise the pack carries an unchanged copy, and the version and IS_DEV
        // asserts fail.
        File.WriteAllText(Path.Combine(db, "configlocal.txt"), File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "configlocal.txt"))
            .Replace("\"version\":\"1\",\"is_dev\":\"0\"", "\"version\":\"2\",\"is_dev\":\"1\""));
        // The server's database_waifuvr.pk is replaced by a pack built from this folder.
        File.WriteAllBytes(Path.Combine(serverFolder, "waifu3dvr", "database_waifuvr.pk"), AssetBundle.BuildFromFolder(db, "database_waifuvr.pk"));
        StartLauncher();
        var seen = new HashSet<string>();
        ClickMain();
        RunUntil(() =>
        {
            // Texts are collected on every frame because progress labels change while downloading.
            // Both a "/9" text and a "%" text must appear at least once.
            seen.UnionWith(All<Text>().Select(t => t.text));
            return UnityHost.activeSceneName == "MainScene";
        });
        // Nine packs must be on disk, and the saved ini_ver_1.bytes must list nine entries.
        Assert.Equal(9, Directory.GetFiles(data, "*.pk").Length);
        Assert.Equal(9, JSONNode.LoadFromFile(data + "/ini_ver_1.bytes")["data"].Count);
        Assert.Contains(seen, s => s.EndsWith("/9"));
        Assert.Contains(seen, s => s.EndsWith("%"));
        Assert.Equal("2", Laucher.configLocal.data["version"].Value);
        Assert.True(PathGame.IS_DEV);
        Assert.True(AssetBundleManager.manager.PackAlreadyLoad("database_waifuvr.pk"));
        Assert.True(AssetBundleManager.manager.www.isDone);
    }

    [Fact]
    public void L3_SecondStartFetchesOnlyDeletedAndNewerPacks()
    {
        StartLauncher();
        ClickMain();
        RunToMainScene();
        // The second run reuses the same data folder and server. Only the host and statics are
        // reset, as on a fresh start of the game.
        var kept = File.GetLastWriteTimeUtc(data + "/kiki.pk");
        var lina = File.GetLastWriteTimeUtc(data + "/lina.pk");
        File.Delete(data + "/yumi.pk");
        SetServerVersion("lina.pk", "2");
        // The 20 ms pause gives a rewritten lina.pk a write time that differs from the recorded
        // one.
        System.Threading.Thread.Sleep(20);

        UnityHost.Reset();
        ResetStatics();
        ClearLog();
        StartLauncher();
        ClickMain();
        RunToMainScene();
        Assert.Equal(kept, File.GetLastWriteTimeUtc(data + "/kiki.pk"));
        Assert.True(File.Exists(data + "/yumi.pk"));
        Assert.NotEqual(lina, File.GetLastWriteTimeUtc(data + "/lina.pk"));
        // kiki.pk must be neither rewritten nor requested, and yumi.pk must come back because it
        // was deleted. lina.pk must be fetched for version 2, which the saved ini then records.
        Assert.False(Logged("GET /waifu3dvr/kiki.pk"));
        JSONNode ini = JSONNode.LoadFromFile(data + "/ini_ver_1.bytes");
        Assert.Contains(ini["data"].Childs, n => n["name"].Value == "lina.pk" && n["version"].Value == "2");
    }

    [Fact]
    public void L4_OfflineThenFailingPackThenRetry()
    {
        server.Stop();
        StartLauncher();
        ClickMain();
        RunUntil(() => TextOf(ui, "_textInButton").Contains("Err- Retry"));
        Assert.True(Logged("CantFindFileIni"));
        Assert.Contains("Internet not connected !", TextOf(ui, "_textData"));

        // Port still holds the previous value, so Start binds the same port again (ReuseAddress is
        // on). The proxy variables set in the constructor therefore still point at the server.
        server.Start();
        string pack = Path.Combine(serverFolder, "waifu3dvr", "yumi.pk");
        // Hiding yumi.pk on the server makes its request a 404, which must lead to CantDownloading
        // and ALL_DONE_ERR.
        File.Move(pack, pack + ".off");
        ClearLog();
        // after an error the launcher is back at its start state, where AUTO_START fetches the ini again
        Get<Laucher>().AUTO_START();
        RunUntil(() => Logged("ALL_DONE_ERR"));
        Assert.True(Logged("GET /waifu3dvr/ini.bytes"));
        Assert.True(Logged("CantDownloading"));
        Assert.Contains("Err- Retry", TextOf(ui, "_textInButton"));

        // With the pack back on the server, the next click's downloads succeed.
        File.Move(pack + ".off", pack);
        ClearLog();
        ClickMain();
        // the last pack goes missing while the packs load: retry is offered, and fetches it again
        RunUntil(() => Logged("All_DONE_GOOD"));
        File.Delete(data + "/yumi.pk");
        RunUntil(() => Logged("ALL_DONE_ERR"));
        Assert.Contains("Err- Retry", TextOf(ui, "_textInButton"));
        ClickMain();
        RunToMainScene();
        Assert.True(File.Exists(data + "/yumi.pk"));
    }

    [Fact]
    public void L5_ClothingToggleNotesAndCanPlay()
    {
        StartLauncher();
        Text label = UnityHost.Find("Launcher/Canvas/ButtonMode/Text").GetComponent<Text>();
        // Each call flips TBoneHair.IS_OPTIMIZE: true shows OFF on the label, false shows ON.
        ui.ChangeModeClothing(label);
        Assert.True(Hair_Clothes.TBoneHair.IS_OPTIMIZE);
        Assert.Contains("OFF", label.text);
        ui.ChangeModeClothing(label);
        Assert.False(Hair_Clothes.TBoneHair.IS_OPTIMIZE);
        Assert.Contains("ON", label.text);

        string note = TextOf(ui, "_textNote");
        // The note text must change within 5.1 s.
        UnityHost.Wait(5.1f);
        Assert.NotEqual(note, TextOf(ui, "_textNote"));

        // CheckCanPlay must be false before any download and true after one full run.
        var check = new ExceptionErrDownload();
        Assert.False(check.CheckCanPlay());
        ClickMain();
        RunToMainScene();
        Assert.True(check.CheckCanPlay());

        // Started again with the server down, the launcher must still reach MainScene on the packs
        // already on disk and load kiki.pk.
        UnityHost.Reset();
        ResetStatics();
        server.Stop();
        StartLauncher();
        ClickMain();
        RunToMainScene();
        Assert.True(AssetBundleManager.manager.PackAlreadyLoad("kiki.pk"));
    }

    [Fact]
    public void CheckCanPlay_RefusesTooFewPacksOrAListedPackMissing()
    {
        StartLauncher();
        ClickMain();
        RunToMainScene();
        var check = new ExceptionErrDownload();
        // Moving yumi.pk away leaves 8 packs, so the check is false. Adding extra.pk brings the
        // count back to 9, but yumi.pk, which is listed, is still missing, so it stays false.
        File.Move(data + "/yumi.pk", data + "/yumi.bak");
        Assert.False(check.CheckCanPlay());
        File.WriteAllText(data + "/extra.pk", "");
        Assert.False(check.CheckCanPlay());
    }

    [Fact]
    public void PackNameLeavingTheDataFolderIsNotWritten()
    {
        string ini = Path.Combine(serverFolder, "waifu3dvr", "ini.bytes");
        // The entry's name is ../escape.pk, but its url is a real pack, so the GET does happen.
        // After 30 frames there must be no file one folder above data and no saved local ini.
        File.WriteAllText(ini, "{\"data\":[{\"name\":\"../escape.pk\",\"url\":\"http://updates.example/waifu3dvr/kiki.pk\",\"version\":\"1\"}]}");
        StartLauncher();
        ClickMain();
        RunUntil(() => Logged("GET /waifu3dvr/kiki.pk"));
        Frames(30);
        Assert.False(File.Exists(Path.Combine(data, "..", "escape.pk")));
        Assert.False(File.Exists(data + "/ini_ver_1.bytes"));
    }

    [Fact]
    public void L6_PackCalls()
    {
        StartLauncher();
        ClickMain();
        RunToMainScene();
        IAssetBundleManager packs = AssetBundleManager.manager;
        Texture2D avatar = null;
        // The assert runs right after the call, so LoadItemWithName must call back before it
        // returns.
        packs.LoadItemWithName<Texture2D>("kiki_avatar", "kiki.pk", "avatar/", (ok, t) => avatar = t);
        Assert.NotNull(avatar);
        TextAsset fallback = null;
        // none.pk is not a pack, yet list_waifu still comes back and holds "list_name". An unknown
        // item name gets ok false.
        packs.LoadItemWithName<TextAsset>("list_waifu", "none.pk", "", (ok, t) => fallback = t);
        Assert.Contains("list_name", fallback.text);
        bool? missing = null;
        packs.LoadItemWithName<TextAsset>("nothing", "none.pk", "", (ok, t) => missing = ok);
        Assert.False(missing);

        packs.UnLoadAsset("lina.pk");
        Assert.False(packs.PackAlreadyLoad("lina.pk"));
        bool? single = null, again = null;
        packs.LoadSingleAsset("lina.pk", ok => single = ok);
        // Two loads of the same pack at once must both succeed and leave it loaded.
        packs.LoadSingleAsset("lina.pk", ok => again = ok);
        RunUntil(() => single != null && again != null);
        Assert.True(single);
        Assert.True(again);
        Assert.True(packs.PackAlreadyLoad("lina.pk"));

        packs.UnLoadAsset("ayane.pk");
        bool? group = null;
        List<string> errors = null;
        // a single load of the same pack, started first, ends first (both reads are done before the next frame)
        packs.LoadSingleAsset("ayane.pk");
        packs.LoadGroupAsset(new[] { "ayane.pk" }, (ok, err) => group = ok);
        System.Threading.Thread.Sleep(200);
        RunUntil(() => group != null);
        Assert.True(group);
        group = null;
        // A group with one unknown pack must fail and name only that pack in its error list.
        packs.LoadGroupAsset(new[] { "ayane.pk", "gone.pk" }, (ok, err) => { group = ok; errors = err; });
        RunUntil(() => group != null);
        Assert.False(group);
        Assert.Equal(new[] { "gone.pk" }, errors);
    }

    [Fact]
    public void Downloader_NewDownloadInterruptsTheRunningOne()
    {
        StartLauncher();
        var first = new List<DownloadStatus>();
        var second = new List<DownloadStatus>();
        Downloader.manager.Download(new System.Collections.Hashtable { { "url", "http://updates.example/waifu3dvr/kiki.pk" } }, (s, o, w) => first.Add(s));
        // The second Download must interrupt the first at once, before any frame. none.pk is not
        // on the server, so its 404 must end in ERR, and the first download must never report OK.
        Downloader.manager.Download(new System.Collections.Hashtable { { "url", "http://updates.example/waifu3dvr/none.pk" } }, (s, o, w) => second.Add(s));
        Assert.Equal(DownloadStatus.INTERUPT, first.Last());
        RunUntil(() => second.Last() != DownloadStatus.DOWNLOADING);
        Assert.Equal(DownloadStatus.ERR, second.Last());
        Assert.DoesNotContain(DownloadStatus.OK, first);
    }

    [Fact]
    public void ServerConfig_DefaultWhenKeyOrDocumentMissing()
    {
        // Text that is not JSON and a key that is missing both give the default passed in.
        ServerConfig.Init("not json");
        Assert.Equal("0", ServerConfig.getConfigValue("version", "0"));
        ServerConfig.Init("{\"version\":\"7\"}");
        Assert.Equal("7", ServerConfig.getConfigValue("version", "0"));
        Assert.Equal("", ServerConfig.getConfigValue("NewVersionurl", string.Empty));
    }

    [Fact]
    public void DataJSON_UnreadableTextStillTakesDefaults()
    {
        IDataJSON config = new DataJSON();
        // After Init(null) and unreadable text, hasExits must stay false and GetValue must fall
        // back to its default.
        config.Init(null);
        config.LoadFroomTextAsset("not json");
        Assert.False(config.hasExits);
        Assert.Equal("1", config.GetValue("version", "1"));
    }

    [Fact]
    public void L7_EscapeQuitsInTheLauncherAndAfterMainSceneIsLeft()
    {
        StartLauncher();
        UnityHost.PressKey(KeyCode.Escape);
        Frames(2);
        // One Escape in the launcher must log exactly one quit.
        Assert.Single(Log(), l => l == "Application.Quit");

        UnityHost.Reset();
        ResetStatics();
        EnterMainScene();
        // After MainScene is left for ChooseChar, Escape there must set quitRequested.
        ManagerGame.manager.LoadLevel("ChooseChar");
        RunUntil(() => UnityHost.activeSceneName == "ChooseChar");
        UnityHost.PressKey(KeyCode.Escape);
        Frames(2);
        Assert.True(UnityHost.quitRequested);
    }
}
