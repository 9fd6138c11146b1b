// The scenes, built in code as Unity would load them: objects, the game's components and their
// serialized fields. UI is laid out in screen pixels (1280x720); the screen centre stays free so
// that drags there reach the camera.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GamePlay;
using GirlSpace;
using Manager;
using Waifu.CodeGame;

public static class Scenes
{
    public static void Register()
    {
        // Maps each scene name to the method that builds it. The two GirlSpace names share one
        // builder that differs only in the title word.
        UnityHost.RegisterScene("Launcher", Launcher);
        UnityHost.RegisterScene("MainScene", MainScene);
        UnityHost.RegisterScene("GirlSpace_VR", () => GirlSpaceGame("VR"));
        UnityHost.RegisterScene("GirlSpace_NonVR", () => GirlSpaceGame("Normal"));
        UnityHost.RegisterScene("ChooseChar", ChooseChar);
    }

    static void Launcher()
    {
        // Every builder calls Cam once, so each scene gets one tagged camera and one EventSystem.
        Cam(Vector3.zero, Vector3.zero);
        GameObject root = new GameObject("Launcher");
        Transform c = NewCanvas(root.transform).transform;
        NewText(c, "Title", 640, 640, 600, 60, "Waifu 3D VR");
        GameObject main = NewButton(c, "ButtonStart", 640, 140, "Start");
        NewButton(c, "ButtonMode", 1100, 660, "Real-time Clothing");
        // The update panel and its two buttons start hidden.
        GameObject panel = UI(c, "PanelNewVersion", 640, 470, 700, 300, typeof(Image));
        NewButton(panel.transform, "ButtonDownload", 500, 360, "Download now");
        NewButton(panel.transform, "ButtonNotNow", 780, 360, "Not now");
        panel.SetActive(false);
        // Expects a LaucherUI on root once Laucher has been added; GetComponent returns null if
        // there is none.
        LaucherUI ui = root.AddComponent<Laucher>().GetComponent<LaucherUI>();
        // Arguments alternate between a field name and its value; Set assigns them in pairs. The
        // button's label is its child Text, found through Label.
        Set(ui, "_mainButton", main.GetComponent<Button>(), "_textInButton", Label(main),
            "_textData", NewText(c, "TextData", 640, 230, 1000, 40, ""), "_textNote", NewText(c, "TextNote", 640, 40, 1200, 40, ""),
            "_panelNewVersion", panel, "_image", UI(panel.transform, "Image", 640, 520, 200, 150, typeof(Image)).GetComponent<Image>(),
            "_textInfoVersion", NewText(panel.transform, "TextInfo", 640, 430, 600, 40, ""));
        // Only the Loader's GameObject is given to Laucher; LoadLevel is built but no reference to
        // it is kept here.
        Set(root.GetComponent<Laucher>(), "_loaderObjectManager", Progress(c, "Loader", typeof(LoadProgressUI)).gameObject);
        Progress(c, "LoadLevel", typeof(LoadLevelUI));
    }

    static void MainScene()
    {
        // An empty object at 1.2 height that the camera looks at.
        Transform stage = new GameObject("Stage").transform;
        stage.position = new Vector3(0, 1.2f, 0);
        // The camera stands 2.5 in front of the origin and is turned 180 degrees to face back
        // toward the stage.
        Set(Cam(new Vector3(0, 1.5f, 2.5f), new Vector3(0, 180, 0)).gameObject.AddComponent<CameraCharacter>(),
            "_lookAtTarget", stage, "_offset", new Vector3(0, 0.3f, 2.5f),
            "_isAlowRotate", true, "_isAlowZoom", true, "_autoResetFolowCharAfter2s", true);
        Maid(PathGame.NAME_FREE_MAID);

        // The root carries ManagerUI and the sound manager; Sounds fills the sound manager's clip
        // list.
        GameObject root = new GameObject("MainScene", typeof(ManagerUI), typeof(GirlSpace_SoundManager));
        Sounds(root);
        Canvas canvas = NewCanvas(root.transform);
        Transform c = canvas.transform;
        NewText(c, "Title", 640, 30, 400, 30, "Waifu 3D VR").gameObject.AddComponent<Ulti.FontFixed>();
        GameObject notice = NewText(c, "Notice", 640, 520, 800, 40, "").gameObject;
        notice.SetActive(false);
        GameObject quit = UI(c, "PanelQuit", 640, 560, 500, 160, typeof(Image));
        NewButton(quit.transform, "ButtonQuit", 540, 540, "Quit");
        NewButton(quit.transform, "ButtonCancel", 740, 540, "Cancel");
        quit.SetActive(false);

        Transform menu = UI(c, "Menu", 110, 420, 200, 440, typeof(UIMovingEffect)).transform;
        Set(menu.GetComponent<UIMovingEffect>(), "_isLeft", true);
        string[] names = { "Dance", "Pose", "Feelings", "LookAtMe", "Photo", "Characters", "ChooseChar", "Quit" };
        string[] labels = { "Hip Hop", "Pose", "Feelings", "Look at me", "Photo", "Characters", "Choose", "Quit" };
        Text[] t = new Text[names.Length];
        // The buttons stack down the left column from y 620 in steps of 56: Dance sits at 620 and
        // Quit (i=7) at 228.
        for (int i = 0; i < names.Length; i++)
            t[i] = Label(NewButton(menu, "Button" + names[i], 110, 620 - i * 56, labels[i]));
        // ManagerUI gets the notice, the quit panel and the labels of the first three buttons (Hip
        // Hop, Pose, Feelings).
        Set(root.GetComponent<ManagerUI>(), "_canvas", canvas.gameObject, "thongbaoText", notice, "_panelQuit", quit,
            "_textMua", t[0], "_textDang", t[1], "_textFelling", t[2]);

        Transform lobby = UI(c, "Lobby", 1170, 420, 200, 400, typeof(UIMovingEffect), typeof(GirlSpace_UILobby)).transform;
        GameObject vr = NewButton(lobby, "ButtonVR", 1170, 540, "VR");
        NewButton(lobby, "ButtonPlay", 1170, 480, "Play");
        // _checkICon index 0 is the sprite named vr_off and index 1 is vr_on. Loading and Note are
        // passed as GameObjects that start hidden.
        Set(lobby.GetComponent<GirlSpace_UILobby>(), "_textGold", NewText(lobby, "TextGold", 1170, 600, 180, 40, ""),
            "_imageStateVR", vr.GetComponent<Image>(), "_textStateVR", Label(vr), "_checkICon", new[] { Sprite1("vr_off"), Sprite1("vr_on") },
            "_textNoteSys", NewText(lobby, "TextNoteSys", 1170, 260, 200, 40, ""),
            "loading", Inactive(NewText(lobby, "Loading", 1170, 420, 180, 40, "Loading ...")),
            "objectNote", Inactive(NewText(lobby, "Note", 1170, 370, 180, 40, "Unlock her first")));

        Transform info = UI(c, "Info", 640, 640, 660, 140, typeof(UIMovingEffect), typeof(GirlSpace_UIMainInfoLobby), typeof(Animator)).transform;
        Set(info.GetComponent<UIMovingEffect>(), "_isUp", true);
        NewButton(info, "ButtonPrev", 340, 640, "<");
        NewButton(info, "ButtonNext", 940, 640, ">");
        Image avatar = UI(info, "Avatar", 430, 640, 100, 100, typeof(Image)).GetComponent<Image>();
        // The gold panel is built before the info panel's fields are set, because each holds a
        // reference to the other.
        GameObject gold = UI(c, "PanelUseGold", 640, 200, 520, 200, typeof(Image), typeof(GirlSpace_UIPanelUseGold));
        NewButton(gold.transform, "ButtonUseGold", 540, 140, "Use gold");
        NewButton(gold.transform, "ButtonWatchAds", 740, 140, "Watch ad");
        Set(gold.GetComponent<GirlSpace_UIPanelUseGold>(), "_avatar", UI(gold.transform, "Avatar", 460, 220, 100, 100, typeof(Image)).GetComponent<Image>(),
            "_textCost", NewText(gold.transform, "TextCost", 660, 240, 240, 40, ""),
            "_mainInfo", info.GetComponent<GirlSpace_UIMainInfoLobby>());
        // Hidden only after its fields are assigned.
        gold.SetActive(false);
        Set(info.GetComponent<GirlSpace_UIMainInfoLobby>(), "_avatar", avatar, "cover", UI(info, "Cover", 430, 640, 100, 100, typeof(Image)),
            "_textName", NewText(info, "TextName", 620, 670, 240, 40, ""), "_textData", NewText(info, "TextData", 620, 615, 240, 60, ""),
            "_TextCost", Label(NewButton(info, "ButtonSummon", 820, 640, "")), "panelUseGold", gold);

        // Context, Viewport and Content form the scroll hierarchy. The single Tile under Content
        // is what _buttonPrefabs receives.
        Transform list = UI(c, "CharChoose", 660, 110, 800, 180, typeof(GirlSpace_UIFullCharChoose)).transform;
        GameObject context = UI(list, "Context", 660, 110, 800, 180);
        Transform content = UI(UI(context.transform, "Viewport", 660, 110, 800, 180).transform, "Content", 660, 110, 800, 180).transform;
        GameObject tile = UI(content, "Tile", 340, 110, 160, 160, typeof(Image), typeof(GirlSpace_TileChooseChar));
        Set(tile.GetComponent<GirlSpace_TileChooseChar>(), "avatar", UI(tile.transform, "Avatar", 340, 110, 140, 140, typeof(Image)).GetComponent<Image>(),
            "cover", UI(tile.transform, "Cover", 340, 110, 160, 160, typeof(Image)));
        GameObject exits = UI(list, "PanelExits", 640, 560, 500, 160, typeof(Image));
        NewButton(exits.transform, "ButtonQuit", 540, 540, "Quit");
        NewButton(exits.transform, "ButtonReturn", 740, 540, "Return");
        Set(list.GetComponent<GirlSpace_UIFullCharChoose>(), "context", context, "_buttonPrefabs", tile, "_panelExits", exits);

        Transform shop = UI(c, "Shop", 1170, 120, 200, 200, typeof(GirlSpace_UIShop)).transform;
        string[] products = { "yumi", "lina", "ayane", "noads" };
        for (int i = 0; i < products.Length; i++)
            NewButton(shop, "Button_" + products[i], 1170, 190 - i * 46, "Buy " + products[i]);

        // The joystick sits in the lower-left corner, with its knob as a child and the canvas for
        // coordinates.
        GameObject joy = UI(c, "Joystick", 110, 110, 160, 160, typeof(Image), typeof(CircleCollider2D), typeof(Joytick));
        Set(joy.GetComponent<Joytick>(), "_childObject", UI(joy.transform, "Knob", 110, 110, 60, 60, typeof(Image)).transform, "_mainCanvas", canvas);
    }

    static void GirlSpaceGame(string mode)
    {
        Transform start = new GameObject("Start").transform;
        // The camera is 40 units behind and 5 above an empty Start object, with the same offset
        // for following.
        Set(Cam(new Vector3(0, 5, -40), Vector3.zero).gameObject.AddComponent<CameraCharacter>(),
            "_lookAtTarget", start, "_offset", new Vector3(0, 5, -40));
        // A canvas with no parent becomes a root object.
        NewText(NewCanvas(null).transform, "Title", 640, 690, 400, 40, "GirlSpace " + mode);
        GirlSpace_CloneRock rocks = new GameObject("CloneRock").AddComponent<GirlSpace_CloneRock>();
        // _listUnit must hold at least one prefab, or Init leaves canClone false.
        Set(rocks, "_listUnit", new List<GameObject> { Resources.Load<GameObject>("girlspace_rock") });
        GirlSpace_CloneMapUnit items = new GameObject("CloneMapUnit").AddComponent<GirlSpace_CloneMapUnit>();
        Set(items, "_listUnit", new List<GameObject> { Resources.Load<GameObject>("girlspace_item") },
            "_rangeUpDown", new Vector2(0, 2), "_rangeRightLeft", new Vector2(0, 2));
        GameObject game = new GameObject("Game", typeof(GirlSpace_StartGame), typeof(GirlSpace_SoundManager));
        // Both spawners go into _clones, which GirlSpace_StartGame starts once the maid is loaded.
        Set(game.GetComponent<GirlSpace_StartGame>(), "_clones", new List<GirlSpace_CloneBase> { rocks, items });
        Sounds(game);
    }

    static void ChooseChar()
    {
        Cam(new Vector3(0, 1.4f, 3), new Vector3(0, 180, 0));
        NewText(NewCanvas(null).transform, "Title", 640, 690, 400, 40, "Choose your maid");
        Maid(PathGame.NAME_MAIN_MAID);
        new GameObject("ChooseChar", typeof(Waifu_ChooseCharSceneManager));
    }

    // the stage maid from her pack (loaded by the launcher, so the callback comes at once)
    static void Maid(string name)
    {
        // name.pk is given for both bundle arguments. If loading fails, nothing is created.
        AssetBundleManager.manager.LoadItemWithName<GameObject>(name, name + ".pk", name + ".pk", (ok, prefab) =>
        {
            // The instance is renamed to the plain maid name, so paths can address it by that
            // name.
            if (ok) UnityEngine.Object.Instantiate(prefab).name = name;
        });
    }

    // the camera tagged MainCamera, and the EventSystem every scene has
    static Camera Cam(Vector3 position, Vector3 euler)
    {
        Camera cam = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
        cam.tag = "MainCamera";
        // Every scene camera starts with a 40 degree field of view.
        cam.fieldOfView = 40;
        cam.transform.position = position;
        cam.transform.eulerAngles = euler;
        new GameObject("EventSystem", typeof(EventSystem));
        return cam;
    }

    static Canvas NewCanvas(Transform parent)
    {
        return UI(parent, "Canvas", 640, 360, 1280, 720, typeof(Canvas)).GetComponent<Canvas>();
    }

    static GameObject UI(Transform parent, string name, float x, float y, float w, float h, params Type[] types)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // Parenting happens before the position is set, and position is in world space. So x and y
        // are absolute screen pixels, which is why children repeat their parent's coordinates.
        if (parent != null) go.transform.SetParent(parent);
        foreach (Type type in types) go.AddComponent(type);
        RectTransform rt = (RectTransform)go.transform;
        rt.position = new Vector3(x, y, 0);
        rt.sizeDelta = new Vector2(w, h);
        return go;
    }

    static Text NewText(Transform parent, string name, float x, float y, float w, float h, string text)
    {
        Text t = UI(parent, name, x, y, w, h, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject NewButton(Transform parent, string name, float x, float y, string label)
    {
        // All buttons are 180x50, with their Text created as the first child.
        GameObject go = UI(parent, name, x, y, 180, 50, typeof(Image), typeof(Button));
        NewText(go.transform, "Text", x, y, 180, 50, label);
        return go;
    }

    static Text Label(GameObject button)
    {
        // Relies on the label being child 0, as NewButton creates it.
        return button.transform.GetChild(0).GetComponent<Text>();
    }

    static GameObject Inactive(Component c)
    {
        c.gameObject.SetActive(false);
        // Returns the GameObject because the fields it fills hold GameObjects.
        return c.gameObject;
    }

    // loader with its Content (Slider, Percent, Progress); LoadProgressUI and LoadLevelUI name them alike
    static Component Progress(Transform parent, string name, Type type)
    {
        GameObject go = UI(parent, name, 640, 300, 800, 80, type);
        GameObject content = UI(go.transform, "Content", 640, 300, 800, 80);
        Component ui = go.GetComponent(type);
        Set(ui, "_content", content, "_slider", UI(content.transform, "Slider", 640, 310, 600, 20, typeof(Slider)).GetComponent<Slider>(),
            "_percent", NewText(content.transform, "Percent", 980, 310, 80, 30, ""), "_progressInProgress", NewText(content.transform, "Progress", 640, 280, 200, 30, ""));
        // The Content group starts hidden.
        content.SetActive(false);
        return ui;
    }

    static Sprite Sprite1(string name)
    {
        // A 1x1 texture with its pivot at the centre; only the name tells the sprites apart.
        Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    static void Sounds(GameObject go)
    {
        List<AudioClip> clips = new List<AudioClip>();
        // One clip per ESoundMainScene name, each 1 sample long, mono, at 44100 Hz, in declaration
        // order. List index i holds the clip named after the i-th enum name.
        foreach (string name in Enum.GetNames(typeof(ESoundMainScene)))
            clips.Add(AudioClip.Create(name, 1, 1, 44100, false));
        Set(go.GetComponent<GirlSpace_SoundManager>(), "clipsAudio", clips);
    }

    static void Set(object target, params object[] fieldValues)
    {
        // Reads name/value pairs; an odd-length list throws on the last name, which has no value.
        for (int i = 0; i < fieldValues.Length; i += 2)
            UnityHost.SetField(target, (string)fieldValues[i], fieldValues[i + 1]);
    }
}
