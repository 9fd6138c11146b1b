// Main scene: jobs M1-M13 (maid viewer, lobby, character list, shop, choose-character scene).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GamePlay;
using GirlSpace;
using Hair_Clothes;
using Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Waifu;
using Waifu.CodeGame;
using Xunit;

/// <summary>
/// Xunit tests that drive the main scene through GameTest helpers. Each test enters the scene, acts
/// through UI manager methods, lobby panels or simulated host input, advances frames or waits, then
/// checks blend-shape weights, bone transforms, UI text, saved files and log lines. The static
/// helpers read blend-shape weights, find bones by name, snapshot the "_yure_" chain bones and mark
/// a maid unlocked in the save. Tests also set static game state directly (PathGame.NAME_MAIN_MAID,
/// TBoneHair.IS_OPTIMIZE, GirlSpace_ManagerData.gold, InAP.manager.store). PaidStore is a store
/// whose purchases go through, so M7 can buy NOADS.
/// </summary>
public class PaidStore : Billing.IStore
{
    /// <summary>
    /// Returns true for any product id, so every purchase made through this store succeeds.
    /// </summary>
    public bool Purchase(string productId) { return true; }
}

public class MainSceneTests : GameTest
{
    static float Weight(GameObject owner, string child, string shape)
    {
        // FindChild searches only direct children by name; if the child is missing it returns
        // null, and GetComponent on it throws.
        SkinnedMeshRenderer skin = owner.transform.FindChild(child).GetComponent<SkinnedMeshRenderer>();
        return skin.GetBlendShapeWeight(skin.sharedMesh.GetBlendShapeIndex(shape));
    }

    static Transform Bone(Component owner, string name)
    {
        // Searches the owner and all descendants, inactive ones included. First throws if no name
        // matches. M1 calls it once per owner because both the maid and her shirt have a "Bip01
        // Spine".
        return owner.GetComponentsInChildren<Transform>(true).First(t => t.name == name);
    }

    // the hair and skirt chains' bones
    static IEnumerable<Transform> ChainBones()
    {
        // Takes every transform under each TBoneHair, the component's own included, but only
        // active ones, since the include-inactive flag is not passed. The hierarchy order is
        // stable, so two snapshots line up bone for bone.
        return All<TBoneHair>().SelectMany(h => h.GetComponentsInChildren<Transform>()).Where(t => t.name.StartsWith("_yure_"));
    }

    static Quaternion[] ChainPose()
    {
        // The snapshot is an array, and Assert.Equal/NotEqual compare such arrays element by
        // element.
        return ChainBones().Select(t => t.localRotation).ToArray();
    }

    // each segment: the distance from a chain bone to the next
    static float[] ChainLengths()
    {
        // Leaf bones have no next bone and are skipped. Each length is the world distance to the
        // first child, so it reflects the simulated pose, not the rest pose.
        return ChainBones().Where(t => t.childCount > 0).Select(t => Vector3.Distance(t.position, t.GetChild(0).position)).ToArray();
    }

    static void Unlock(string name)
    {
        // Writes to disk at once, so a scene entered afterwards already sees the maid as unlocked;
        // this is why M9 calls it before EnterMainScene.
        GirlSpace_SimpleSave.manager.data[name].AsBool = true;
        GirlSpace_SimpleSave.Save();
    }

    [Fact]
    public void M1_FreeMaidWearsHerItemsWithBodyParamsAndClothPhysics()
    {
        EnterMainScene();
        Maid kiki = Maid.mainMaid;
        Assert.Equal("kiki", kiki._name);
        Assert.Equal(10f, Weight(kiki.gameObject, "body001", "hara"));
        ItemMaid shirt = All<ItemMaid>().First(i => i.name.StartsWith("top_shirt"));
        // The shirt's "hara" is her body value plus 10: 10 + 10 = 20.
        Assert.Equal(10f + 10f, Weight(shirt.gameObject, "shirt", "hara"));
        kiki.bodymaid.SetInitParam(SimpleJSON.JSON.Parse("{\"hara\":\"50\"}").AsObject);
        // After her body param becomes 50, the shirt follows to 50 + 10 = 60, so items react to
        // later body changes and not only to the initial ones.
        Assert.Equal(50f + 10f, Weight(shirt.gameObject, "shirt", "hara"));

        // Moving and turning her displaces the chains, so the next three frames must change their
        // pose while keeping each segment within 0.12 to 0.18.
        kiki.transform.position += new Vector3(0.5f, 0, 0);
        kiki.transform.rotation = Quaternion.Euler(0, 60, 0);
        Quaternion[] before = ChainPose();
        Frames(3);
        // The shirt's skeleton tracks hers: the spine bones end up at the same world position.
        Assert.Equal(Bone(kiki, "Bip01 Spine").position, Bone(shirt, "Bip01 Spine").position);
        Assert.NotEqual(before, ChainPose());
        Assert.All(ChainLengths(), l => Assert.InRange(l, 0.12f, 0.18f));

        // With IS_OPTIMIZE on, the same kind of move leaves every chain rotation exactly as it was
        // over three frames.
        TBoneHair.IS_OPTIMIZE = true;
        kiki.transform.position += new Vector3(0.5f, 0, 0);
        before = ChainPose();
        Frames(3);
        Assert.Equal(before, ChainPose());

        // an item with no skinned mesh joins her too; destroyed items no longer listen to her body
        ItemMaid bare = new GameObject("bare").AddComponent<ItemMaid>();
        kiki.itemManager.AddNewItem(bare);
        kiki.itemManager.DestroyAll();
        // Null rather than merely shorter: each added item's handler, the bare item's included, is
        // gone after DestroyAll.
        Assert.Null(kiki.bodymaid.eventChangeParamBody);
    }

    [Fact]
    public void M2_DancePoseAndFeelings()
    {
        EnterMainScene();
        Animator animator = Maid.mainMaid.GetComponent<Animator>();
        ManagerUI.manager.Mua();
        // animator.calls holds each animator call as text, e.g. "SetTrigger(dance)".
        Assert.Contains("SetTrigger(dance)", animator.calls);
        Assert.Equal("Next", ManagerUI.manager._textMua.text);
        // Dang sets pose 0 first and also relabels the dance button "Hip Hop".
        ManagerUI.manager.Dang();
        Assert.Contains("SetInteger(pose,0)", animator.calls);
        Assert.Equal("Next Pose", ManagerUI.manager._textDang.text);
        Assert.Equal("Hip Hop", ManagerUI.manager._textMua.text);
        ManagerUI.manager.Mat();
        // Her first expression sets "hohol" to 100, and the second sets it to 80.
        Assert.Equal(100f, Weight(Maid.mainMaid.gameObject, "body001", "hohol"));
        Assert.Equal("Next", ManagerUI.manager._textFelling.text);
        ManagerUI.manager.Mat();
        Assert.Equal(80f, Weight(Maid.mainMaid.gameObject, "body001", "hohol"));

        // after her last expression (8 feelings, 2 faces each) Feelings starts again at the first
        for (int i = 0; i < 15; i++) ManagerUI.manager.Mat();
        Assert.Equal(100f, Weight(Maid.mainMaid.gameObject, "body001", "hohol"));
        // after pose_count (3) poses Pose starts again at pose 0
        ManagerUI.manager.Dang();
        ManagerUI.manager.Dang();
        Assert.Equal("SetInteger(pose,2)", animator.calls.Last(c => c.StartsWith("SetInteger")));
        ManagerUI.manager.Dang();
        Assert.Equal("SetInteger(pose,0)", animator.calls.Last(c => c.StartsWith("SetInteger")));
    }

    [Fact]
    public void M3_LookAtMeTurnsHerHeadToTheCamera()
    {
        EnterMainScene();
        // Turning her 90 degrees puts the camera off her forward, so only the head-look can bring
        // the head round.
        Maid.mainMaid.transform.rotation = Quaternion.Euler(0, 90, 0);
        Transform head = Bone(Maid.mainMaid, "Bip01 Head");
        Quaternion rest = head.localRotation;
        ManagerUI.manager.NhinvaoNgChoi();
        Assert.True(HeadLookController.active);
        Frames(2);
        Vector3 toCamera = (Camera.main.transform.position - head.position).normalized;
        // A dot product above 0.99 means the head faces within about 8 degrees of the camera.
        Assert.True(Vector3.Dot(head.forward, toCamera) > 0.99f);

        // A second call turns the look-at off. Within two frames the head returns exactly to the
        // local rotation recorded before.
        ManagerUI.manager.NhinvaoNgChoi();
        Frames(2);
        Assert.Equal(rest, head.localRotation);
    }

    [Fact]
    public void M4_PhotoIsWrittenWithTheUiHidden()
    {
        EnterMainScene();
        GameObject canvas = (GameObject)Field(ManagerUI.manager, "_canvas");
        // The canvas is hidden at once for the shot and is active again within three frames.
        ManagerUI.manager.ChupAnh();
        Assert.False(canvas.activeSelf);
        Frames(3);
        Assert.True(canvas.activeSelf);
        string camera = Path.Combine(root, "data", "DCIM", "Camera");
        // Single means exactly one waifu_*.png is in the folder afterwards, so this one call
        // writes one file.
        Assert.Single(Directory.GetFiles(camera, "waifu_*.png"));
        Assert.StartsWith("Photo Saved", ((GameObject)Field(ManagerUI.manager, "thongbaoText")).GetComponent<Text>().text);
    }

    [Fact]
    public void M5_UiSlidesOutWhenIdleAndBackOnInput()
    {
        EnterMainScene();
        Transform lobby = Get<GirlSpace_UILobby>().transform;
        // The lobby's resting position is read from its UIMovingEffect.
        Vector3 home = (Vector3)Field(lobby.GetComponent<UIMovingEffect>(), "_position");
        UnityHost.Wait(2);
        Assert.True(Vector3.Distance(lobby.position, home) < 1);
        UnityHost.Wait(2);
        // After four idle seconds the lobby has moved more than 90 units to the right; after two
        // it had not.
        Assert.True(lobby.position.x > home.x + 90);
        // Any key press counts as input, and within a second the lobby is back within 1 unit of
        // home.
        UnityHost.PressKey(KeyCode.Space);
        UnityHost.Wait(1);
        Assert.True(Vector3.Distance(lobby.position, home) < 1);
    }

    [Fact]
    public void M6_CameraDragPinchEaseBackAndJoystick()
    {
        EnterMainScene();
        // Tapping the first tile summons the maid and enables camera rotation, as M9 shows. The
        // three-second wait lets the camera settle before its rest position is taken.
        All<GirlSpace_TileChooseChar>()[0].OnTap(Get<GirlSpace_UIFullCharChoose>().gameObject);
        Transform cam = Camera.main.transform;
        UnityHost.Wait(3);
        Vector3 rest = cam.position;
        UnityHost.Drag(new Vector2(30, 0));
        Frames(1);
        Assert.True(Vector3.Distance(rest, cam.position) > 0.1f);
        UnityHost.Wait(4);
        // Without further input the camera eases back to within 0.1 of its rest position within
        // four seconds.
        Assert.True(Vector3.Distance(rest, cam.position) < 0.1f);

        float fov = Camera.main.fieldOfView;
        UnityHost.Pinch(40);
        Frames(1);
        Assert.NotEqual(fov, Camera.main.fieldOfView);

        // A press at (110,110) and a move to (150,130) give the joystick a direction. The release
        // at the screen centre clears it to zero.
        UnityHost.Mouse(new Vector2(110, 110), true);
        Frames(2);
        UnityHost.Mouse(new Vector2(150, 130), null);
        Frames(5);
        Assert.NotEqual(Vector2.zero, Joytick.joytick._datadirction);
        UnityHost.Mouse(new Vector2(640, 360), false);
        Frames(2);
        Assert.Equal(Vector2.zero, Joytick.joytick._datadirction);

        // While the joystick holds a direction, a drag must not move the camera.
        Joytick.joytick._datadirction = Vector2.right;
        rest = cam.position;
        UnityHost.Drag(new Vector2(30, 0));
        Frames(1);
        Assert.True(Vector3.Distance(rest, cam.position) < 0.1f);
    }

    [Fact]
    public void M7_QuitShowsAnAdUnlessNoAdsWasBought()
    {
        EnterMainScene();
        ManagerUI.manager.Quit();
        string[] log = Log();
        int ad = System.Array.FindIndex(log, l => l.Contains("InterstitialAd shown: " + PathGame.ADSMOB_FULLADS));
        // InRange from 0 to the quit index requires the ad to have been found (not -1) and shown
        // before Application.Quit.
        Assert.InRange(ad, 0, System.Array.FindIndex(log, l => l.Contains("Application.Quit")));
        // Only lines after the show are searched, so the request counted is a new one made after
        // showing.
        Assert.Contains(log.Skip(ad), l => l.Contains("InterstitialAd requested"));
        Assert.True(UnityHost.quitRequested);

        // Buying through PaidStore succeeds, clears IS_ADS and saves noads as the string "true".
        InAP.manager.store = new PaidStore();
        Get<GirlSpace_UIShop>().Buy(InAP.NOADS);
        Assert.False(PathGame.IS_ADS);
        Assert.Contains("\"noads\":\"true\"", File.ReadAllText(data + "/data.dat"));
        // Clearing the log keeps the earlier ad line from matching below.
        ClearLog();
        ManagerUI.manager.Quit();
        Assert.False(Logged("InterstitialAd shown"));
    }

    [Fact]
    public void M7_M10_EscapeInMainSceneOpensTheQuitAndExitPanels()
    {
        EnterMainScene();
        GirlSpace_UIFullCharChoose list = Get<GirlSpace_UIFullCharChoose>();
        UnityHost.PressKey(KeyCode.Escape);
        Frames(2);
        Assert.True(((GameObject)Field(ManagerUI.manager, "_panelQuit")).activeSelf);
        GameObject exits = (GameObject)Field(list, "_panelExits");
        Assert.True(exits.activeSelf);
        // Escape opens both panels but does not request the application to quit.
        Assert.False(UnityHost.quitRequested);
        list.Reutrn();
        Assert.False(exits.activeSelf);
    }

    [Fact]
    public void M8_LobbyShowsGoldTogglesVrAndPlaysAnUnlockedMaid()
    {
        EnterMainScene();
        Assert.Equal("0", TextOf(Get<GirlSpace_UILobby>(), "_textGold"));
        Assert.Equal("0", SimpleJSON.JSONNode.LoadFromFile(data + "/save.dat")["gold"].Value);

        // an unreadable save starts again from 0, written anew; a saved gold is shown
        void ReopenWithSave(string save)
        {
            File.WriteAllText(data + "/save.dat", save);
            SceneManager.LoadScene("MainScene");
            Frames(2);
        }
        ReopenWithSave("not json");
        Assert.Equal("0", TextOf(Get<GirlSpace_UILobby>(), "_textGold"));
        // The unreadable file is replaced by a save whose gold is 0.
        Assert.Equal("0", SimpleJSON.JSONNode.LoadFromFile(data + "/save.dat")["gold"].Value);
        ReopenWithSave("{\"gold\":\"250\"}");
        GirlSpace_UILobby lobby = Get<GirlSpace_UILobby>();
        Assert.Equal("250", TextOf(lobby, "_textGold"));
        lobby.ChangeModeVR();
        // One toggle from the start state gives Normal mode with the label showing off. Play then
        // loads the non-VR scene.
        Assert.Equal(ModePlay.Normal, GirlSpace_Player.modePlay);
        Assert.Contains("OF", TextOf(lobby, "_textStateVR"));
        lobby.Play();
        RunUntil(() => UnityHost.activeSceneName == "GirlSpace_NonVR");
    }

    [Fact]
    public void M8_PlayRefusesALockedMaid()
    {
        EnterMainScene();
        GirlSpace_UILobby lobby = Get<GirlSpace_UILobby>();
        // On a first run lina is locked. Play shows the note and stays in MainScene.
        PathGame.NAME_MAIN_MAID = "lina";
        lobby.Play();
        Frames(3);
        Assert.True(((GameObject)Field(lobby, "objectNote")).activeSelf);
        Assert.Equal("MainScene", UnityHost.activeSceneName);
    }

    [Fact]
    public void M9_CharacterListSummonsATappedUnlockedMaid()
    {
        Unlock("yumi");
        EnterMainScene();
        var tiles = All<GirlSpace_TileChooseChar>();
        Assert.Equal(new[] { "kiki", "yumi", "lina", "ayane" }, tiles.Select(t => t._nameWaifu));
        // Only locked maids show a cover. Yumi was unlocked before entering, so only lina and
        // ayane are covered.
        Assert.Equal(new[] { false, false, true, true }, tiles.Select(t => t.cover.activeSelf));
        Assert.All(tiles, t => Assert.NotNull(t.avatar.sprite));
        Get<GirlSpace_UIFullCharChoose>().Show();
        // Showing the list again adds no duplicate tiles.
        Assert.Equal(4, All<GirlSpace_TileChooseChar>().Count);

        Maid kiki = Maid.mainMaid;
        GameObject kikiItem = kiki.itemManager.alloutfit[0].gameObjectItem;
        GameObject list = Get<GirlSpace_UIFullCharChoose>().gameObject;
        // Tapping the locked lina tile leaves kiki as the main maid; the unlocked yumi tile
        // switches to her, hides the list and allows camera rotation.
        tiles[2].OnTap(list);
        Assert.Equal("kiki", PathGame.NAME_MAIN_MAID);
        tiles[1].OnTap(list);
        Assert.Equal("yumi", PathGame.NAME_MAIN_MAID);
        Assert.False(list.activeSelf);
        Assert.True(Camera.main.GetComponent<CameraCharacter>().isAlowRotate);
        // Waits for a new maid whose item manager has all four outfits loaded.
        RunUntil(() => Maid.mainMaid != kiki && Maid.mainMaid.itemManager != null && Maid.mainMaid.itemManager.alloutfit.Count == 4);
        Assert.Equal("yumi", Maid.mainMaid._name);
        // Unity reports destroyed objects as equal to null, so kiki and her first item have both
        // been destroyed.
        Assert.True(kiki == null);
        Assert.True(kikiItem == null);
        Assert.Equal(30f, Weight(Maid.mainMaid.gameObject, "body001", "regfat"));
    }

    [Fact]
    public void ReplaceThisMaid_CallbackGetsTheSpawnedMaid()
    {
        EnterMainScene();
        Object spawned = null;
        Maid.mainMaid.showHideLoadManager.ReplaceThisMaid("lina", (ok, o) => spawned = o);
        RunUntil(() => spawned != null);
        // The callback receives the new main maid's own GameObject.
        Assert.Same(Maid.mainMaid.gameObject, spawned);
        Assert.Equal("lina", Maid.mainMaid._name);
    }

    [Fact]
    public void M10_MainInfoBrowsesAndUnlocksWithGold()
    {
        EnterMainScene();
        GirlSpace_UIMainInfoLobby info = Get<GirlSpace_UIMainInfoLobby>();
        Frames(2);
        info.NextChar();
        // The 0.8-second waits let each change of character finish before the texts are read.
        UnityHost.Wait(0.8f);
        Assert.Equal("Yumi", TextOf(info, "_textName"));
        Assert.Contains("Blood Type", TextOf(info, "_textData"));
        Assert.True(((GameObject)Field(info, "cover")).activeSelf);
        info.PreChar();
        UnityHost.Wait(0.8f);
        Assert.Equal("Kiki", TextOf(info, "_textName"));

        info.NextChar();
        UnityHost.Wait(0.8f);
        GirlSpace_ManagerData.gold = 150;
        info.Summon();
        GirlSpace_UIPanelUseGold panel = All<GirlSpace_UIPanelUseGold>().Single();
        Assert.True(panel.gameObject.activeSelf);
        // Yumi costs 100. UseGold with 150 leaves 150 - 100 = 50, unlocks her, and hides both the
        // panel and her cover.
        Assert.Equal("100", TextOf(panel, "_textCost"));
        panel.UseGold();
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(GirlSpace_SimpleSave.manager.data["yumi"].AsBool);
        Assert.Equal(50f, GirlSpace_ManagerData.gold);
        Assert.False(((GameObject)Field(info, "cover")).activeSelf);
    }

    [Fact]
    public void M10_TooLittleGoldUnlocksNothingButAnAdLetsHerPlayOnce()
    {
        EnterMainScene();
        GirlSpace_UIMainInfoLobby info = Get<GirlSpace_UIMainInfoLobby>();
        Frames(2);
        PathGame.NAME_MAIN_MAID = "ayane";
        info.Summon();
        GirlSpace_UIPanelUseGold panel = All<GirlSpace_UIPanelUseGold>().Single();
        // With the gold she starts with, UseGold does not unlock ayane.
        panel.UseGold();
        Assert.False(GirlSpace_SimpleSave.manager.data["ayane"].AsBool);

        panel.WatchAds();
        Assert.True(Logged("InterstitialAd shown"));
        // The ad records ayane for one play. Play clears the record and loads the VR scene, the
        // default mode.
        Assert.Equal("ayane", GirlSpace_UIPanelUseGold.NAME_ADS_MAID);
        Get<GirlSpace_UILobby>().Play();
        Assert.Null(GirlSpace_UIPanelUseGold.NAME_ADS_MAID);
        RunUntil(() => UnityHost.activeSceneName == "GirlSpace_VR");
    }

    [Fact]
    public void M11_ShopPurchaseIsUnpaidAndUnlocksNothing()
    {
        EnterMainScene();
        byte[] save = File.ReadAllBytes(data + "/data.dat");
        Get<GirlSpace_UIShop>().Buy("yumi");
        Assert.True(Logged("AppStore: yumi not paid"));
        Assert.False(GirlSpace_SimpleSave.manager.data["yumi"].AsBool);
        // A refused purchase leaves data.dat identical byte for byte.
        Assert.Equal(save, File.ReadAllBytes(data + "/data.dat"));
    }

    [Fact]
    public void M12_ChooseCharCameraRotatesAndZooms()
    {
        EnterMainScene();
        // As in M6, tapping the first tile first sets up the main maid and camera before the scene
        // change.
        All<GirlSpace_TileChooseChar>()[0].OnTap(Get<GirlSpace_UIFullCharChoose>().gameObject);
        Transform lobbyCam = Camera.main.transform;
        ManagerUI.manager.loadScene("ChooseChar");
        RunUntil(() => UnityHost.activeSceneName == "ChooseChar" && Camera.main != null && Camera.main.GetComponent<Waifu_CameraChooseChar>() != null);
        Waifu_CameraChooseChar cam = Camera.main.GetComponent<Waifu_CameraChooseChar>();
        // The choose-char camera targets the current main maid and turns head-look on.
        Assert.Equal(Maid.mainMaid.transform, cam.target);
        Assert.True(HeadLookController.active);
        Vector3 before = cam.transform.position;
        UnityHost.Drag(new Vector2(30, 0));
        Frames(1);
        Assert.NotEqual(before, cam.transform.position);
        float fov = Camera.main.fieldOfView;
        UnityHost.Pinch(40);
        Frames(1);
        Assert.NotEqual(fov, Camera.main.fieldOfView);

        // the cameras of scenes left behind no longer take the input
        Camera chooseCam = Camera.main;
        Vector3 lobbyCamAt = lobbyCam.position;
        ManagerGame.manager.LoadLevel("MainScene");
        RunUntil(() => UnityHost.activeSceneName == "MainScene");
        fov = chooseCam.fieldOfView;
        UnityHost.Drag(new Vector2(30, 0));
        Frames(1);
        UnityHost.Pinch(40);
        Frames(1);
        // Neither the lobby camera captured at the start nor the choose-char camera may react to
        // the drag and pinch after the return.
        Assert.Equal(lobbyCamAt, lobbyCam.position);
        Assert.Equal(fov, chooseCam.fieldOfView);
    }

    [Fact]
    public void M13_FontFixedSizesTheFontFromItsRect()
    {
        EnterMainScene();
        Ulti.FontFixed fixedFont = Get<Ulti.FontFixed>();
        Rect rect = ((RectTransform)fixedFont.transform).rect;
        float w = rect.width / 25;
        // Example: a rect 500 wide and 30 high gives w = 20 and h = min(35, 30) = 30. The font
        // size is then (int)sqrt(400 + 900) = 36.
        float h = Mathf.Min(1.75f * w, rect.height);
        Assert.Equal((int)Mathf.Sqrt(w * w + h * h), fixedFont.GetComponent<Text>().fontSize);
    }

    [Fact]
    public void SimpleSave_FirstRunWritesEveryMaidLockedAndAds()
    {
        Assert.True(PathGame.IS_ADS);
        var saved = SimpleJSON.JSONNode.LoadFromFile(data + "/data.dat");
        // Runs without entering the scene and reads the save as it stands.
        Assert.Equal(PathGame.VERSION, saved["version"].AsInt);
        Assert.All(new[] { "noads", "yumi", "lina", "ayane" }, k => Assert.False(saved[k].AsBool));
        // Flags are stored as JSON strings, the same form as "noads":"true" in M7.
        Assert.Equal("false", saved["yumi"].Value);
    }
}
