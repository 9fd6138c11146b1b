// GirlSpace mini game: jobs G1-G5 and the player's rules; tool T1.
using System.Collections.Generic;
using System.IO;
using GamePlay;
using GirlSpace;
using Hair_Clothes;
using UnityEngine;
using Xunit;

public class GirlSpaceTests : GameTest
{
    /// <summary>
    /// Read from the static field on every use. The base constructor's ResetStatics restores it to
    /// its initial value before each test.
    /// </summary>
    IPlayer player { get { return GirlSpace_Player.mainPlayer; } }

    /// <summary>
    /// With rocks false, the rock spawner's _listUnit is swapped for an empty list once
    /// GirlSpace_StartGame exists and before the wait for Flying.
    /// </summary>
    void EnterGame(bool rocks = true)
    {
        EnterMainScene();
        Get<GirlSpace_UILobby>().Play();
        RunUntil(() => Get<GirlSpace_StartGame>() != null);
        if (!rocks)
        {
            UnityHost.SetField(Get<GirlSpace_CloneRock>(), "_listUnit", new List<GameObject>());
        }
        RunUntil(() => player != null && player.statePlayer == StatePlayer.Flying);
    }

    /// <summary>
    /// The prefab is loaded from Resources by name, and Init ties the new unit to the current
    /// player.
    /// </summary>
    GameObject Spawn(string prefab, Vector3 position)
    {
        GameObject unit = (GameObject)Object.Instantiate(Resources.Load<GameObject>(prefab), position, Quaternion.identity);
        unit.GetComponent<GirlSpace_Unit>().Init(player);
        return unit;
    }

    [Fact]
    public void G1_TheChosenMaidStartsFlying()
    {
        EnterGame();
        // VR is the mode when nothing else is set. G2_NormalModeClimbsWithTilt sets Normal and
        // gets GirlSpace_NonVR instead.
        Assert.Equal("GirlSpace_VR", UnityHost.activeSceneName);
        Component model = (Component)player;
        Assert.Equal("kiki", model.GetComponent<Waifu.Maid>()._name);
        Assert.Equal(ModePlay.VR, player.mode);
        Assert.Same(player.headDectedPathTrans, Camera.main.GetComponent<CameraCharacter>()._lookAtTarget);
        Assert.Contains("SetTrigger(run)", model.GetComponent<Animator>().calls);
        Assert.True(Logged("PlayOneShot Start_Game"));
        Assert.True(Get<GirlSpace_CloneRock>().StartClone && Get<GirlSpace_CloneMapUnit>().StartClone);
    }

    [Fact]
    public void G2_FlightSpeedsUpAndTiltSteers()
    {
        EnterGame(false);
        GirlSpace_PlayerMoving moving = ((Component)player).GetComponent<GirlSpace_PlayerMoving>();
        float z = player.headDectedPathTrans.position.z;
        // Speed starts at 0.5. Six seconds of tilt bring it to about 1 (0.99 to 1.11), and two
        // more seconds leave it exactly equal, so the speed is capped.
        Assert.Equal(0.5f, moving.speedNow, 3);
        UnityHost.Tilt(new Vector3(0.5f, 0, 0));
        UnityHost.Wait(6);
        Assert.InRange(moving.speedNow, 0.99f, 1.11f);
        float top = moving.speedNow;
        UnityHost.Wait(2);
        Assert.Equal(top, moving.speedNow);
        // Over those 8 s the head path moves more than 100 along z. The x tilt of 0.5 puts the
        // model more than 10 to the side of the head path.
        Assert.True(player.headDectedPathTrans.position.z > z + 100);
        Assert.True(player.modelTrans.position.x > player.headDectedPathTrans.position.x + 10);
    }

    [Fact]
    public void G2_NormalModeClimbsWithTilt()
    {
        // Set after the base constructor's ResetStatics, so the value holds for this test's game.
        GirlSpace_Player.modePlay = ModePlay.Normal;
        EnterGame(false);
        Assert.Equal("GirlSpace_NonVR", UnityHost.activeSceneName);
        Frames(2);
        UnityHost.Tilt(new Vector3(0, 0.5f, 0));
        UnityHost.Wait(2);
        // A y tilt of 0.5 held for 2 s lifts the model more than 5 above the head path.
        Assert.True(player.modelTrans.position.y > player.headDectedPathTrans.position.y + 5);
    }

    [Fact]
    public void G3_UnitsAppearAheadAndGoWhenFarBehind()
    {
        EnterGame();
        Frames(2);
        float head = player.headDectedPathTrans.position.z;
        List<GirlSpace_Unit> units = All<GirlSpace_Unit>();
        Assert.Contains(units, u => u.tag == "rock");
        Assert.Contains(units, u => u.tag == "item");
        // Every unit is placed more than 100 ahead of the head along z.
        Assert.All(units, u => Assert.True(u.transform.position.z > head + 100));
        // Moving the unit 150 behind the head must get it destroyed within 1.1 s. Unity's == null
        // is true for a destroyed object.
        units[0].transform.position = new Vector3(0, 0, head - 150);
        UnityHost.Wait(1.1f);
        Assert.True(units[0] == null);
        UnityHost.Wait(3f);
        // Three seconds later, the rock spawner's _timeDelay must be below 3.
        Assert.True((float)Field(Get<GirlSpace_CloneRock>(), "_timeDelay") < 3f);
    }

    [Fact]
    public void G3_StartingTheSpawnerAgainKeepsOneSpawnLoop()
    {
        EnterGame(false);
        Frames(2);
        UnityHost.Tilt(new Vector3(0.5f, 0, 0)); // she flies off to the side, clear of the items
        GirlSpace_CloneMapUnit items = Get<GirlSpace_CloneMapUnit>();
        // The item spawner's delay is raised to 100, then StartCloneObject is called a second
        // time. In 5.5 s exactly one unit must appear that was not there before, so the second
        // start must not add another stream of spawns.
        UnityHost.SetField(items, "_timeDelay", 100f);
        var before = new HashSet<GirlSpace_Unit>(All<GirlSpace_Unit>());
        items.StartCloneObject();
        UnityHost.Wait(5.5f);
        Assert.Single(All<GirlSpace_Unit>(), u => !before.Contains(u));
    }

    [Fact]
    public void G4_ItemAddsDoubledGoldInVr()
    {
        EnterGame(false);
        // An item spawned on the model itself must be taken in within 3 frames. 20 gold is
        // expected both in memory and in save.dat under the persistent data path.
        GameObject item = Spawn("girlspace_item", player.modelTrans.position);
        Frames(3);
        Assert.True(item == null);
        Assert.Equal(20f, GirlSpace_ManagerData.gold);
        Assert.True(Logged("PlayOneShot Enter_Item"));
        Assert.Equal("20", SimpleJSON.JSONNode.LoadFromFile(data + "/save.dat")["gold"].Value);
    }

    [Fact]
    public void G5_FirstRockPullsUnitsInSecondEndsTheGame()
    {
        EnterGame(false);
        Vector3 at = player.modelTrans.position;
        // The item sits 60 ahead. After the first rock it must be pulled to within 0.5 of where
        // she was hit, then be gone 3.1 s later.
        GameObject item = Spawn("girlspace_item", at + new Vector3(0, 0, 60));
        Spawn("girlspace_rock", at);
        Frames(2);
        Assert.Equal(StatePlayer.Dead_1, player.statePlayer);
        at = player.modelTrans.position;
        Assert.True(Logged("PlayOneShot Enter_Rock"));
        Assert.Contains("SetTrigger(dead)", ((Component)player).GetComponent<Animator>().calls);
        // A second rock during Dead_1 must leave the state unchanged.
        Spawn("girlspace_rock", at);
        Frames(2);
        Assert.Equal(StatePlayer.Dead_1, player.statePlayer);

        UnityHost.Wait(3.1f);
        Assert.Equal(StatePlayer.Flying, player.statePlayer);
        Assert.True(Vector3.Distance(item.transform.position, at) < 0.5f);
        UnityHost.Wait(3.1f);
        Assert.True(item == null);

        // A rock after she recovers gives Dead_2, which sends the game back to MainScene.
        Spawn("girlspace_rock", player.modelTrans.position);
        Frames(2);
        Assert.Equal(StatePlayer.Dead_2, player.statePlayer);
        RunUntil(() => UnityHost.activeSceneName == "MainScene");
    }

    [Fact]
    public void T1_HitCheckFileWrittenBySetSphereIsReadBackByInit()
    {
        Transform body = new GameObject("Bip01").transform;
        Transform head = new GameObject("Bip01 Head").transform;
        head.SetParent(body);
        Transform sphere = new GameObject("Sphere_head").transform;
        sphere.SetParent(head);
        // Scale 0.3 must give len 0.15, half the scale, and localPosition y 0.1 must give vs.y
        // 0.1, as asserted below.
        sphere.localScale = Vector3.one * 0.3f;
        sphere.localPosition = new Vector3(0, 0.1f, 0);

        TBodyHit writer = new GameObject("writer").AddComponent<TBodyHit>();
        writer.spherelist = new List<THitSphere>();
        // SetSphere writes G_Assets/_DAT/hitcheck/t1.hitcheck relative to the working folder. The
        // copy puts it under Resources/HitCheck beside the test binaries, where Init reads it.
        writer.SetSphere(body, "t1");
        string target = Path.Combine(System.AppContext.BaseDirectory, "Resources", "HitCheck", "t1.hitcheck");
        File.Copy("G_Assets/_DAT/hitcheck/t1.hitcheck", target, true);
        try
        {
            TBodyHit reader = new GameObject("reader").AddComponent<TBodyHit>();
            reader.Init("t1", body, true);
            THitSphere hit = Assert.Single(reader.spherelist);
            Assert.Same(head, hit.t);
            Assert.Equal(0.15f, hit.len, 3);
            Assert.Equal(0.1f, hit.vs.y, 3);
        }
        finally
        {
            // Both files are removed in finally, so a failed assertion leaves neither behind.
            File.Delete(target);
            Directory.Delete("G_Assets", true);
        }
    }
}
