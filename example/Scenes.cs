// The menu scenes: what each scene file holds for its scripts (objects, components, field links,
// child paths, preloaded sprites) and the buttons wired to the handlers the scripts expose. Each
// page manager is made last, so the other scripts have started when its Init runs.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Stage;

static partial class Scenes
{
    public static void Register()
    {
        // Scenes are registered under the names Host.Start and Program pass; SelectMode is the one
        // Program opens by default.
        Engine.RegisterScene("SelectMode", SelectMode);
        Engine.RegisterScene("SelectCharater", SelectCharater);
        Engine.RegisterScene("Map", Map);
        Engine.RegisterScene("SelectLevel", SelectLevel);
        Engine.RegisterScene("Story", Story);
        Engine.RegisterScene("Hair", Hair);
        Engine.RegisterScene("Makeup", Makeup);
        Engine.RegisterScene("TestEntry", TestEntry);
        Engine.RegisterScene("MapTest", MapTest);
        // Prefabs are registered here too, so Host.Setup's one call readies both.
        Prefabs.Register();
    }

    /// <summary>
    /// A view is an object carrying T; with a null parent, as every call here passes, it is a root.
    /// </summary>
    static T View<T>(string name, Transform parent) where T : Component => Add<T>(name, parent);

    static void SelectMode()
    {
        var canvas = CameraAndCanvas();
        var view = View<SelectModeViewController>("View", null);
        var ui = Ui<SelectModeUIController>("UI", canvas, 0, 0);
        var bg = Spr("Bg", view.transform, 0, 0, 5);
        // The mode buttons report 1 for level and 2 for free to OnClickItem.
        var level = Btn("BtnLevel", ui.transform, -200, -100, () => ui.OnClickItem(1), 260, 120);
        var free = Btn("BtnFree", ui.transform, 200, -100, () => ui.OnClickItem(2), 260, 120);
        var page = Page<SelectModeManager>("SelectModeManager");
        page.viewController = view;
        page.uiController = ui;
        // The page keeps the background and both buttons as direct fields.
        page.m_bg = bg;
        page.m_btn1 = level;
        page.m_btn2 = free;
        page.m_preloadSpritePaths.AddRange(new[] { "SelectMode/bg_cunse.png", "SelectMode/btn_level.png", "SelectMode/btn_free_mode.png" });
    }

    static void SelectCharater()
    {
        var canvas = CameraAndCanvas();
        var view = View<SelectCharaterViewController>("View", null);
        var ui = Ui<SelectCharaterUIController>("UI", canvas, 0, 0);
        var items = Rect("Charaters", ui.transform, 0, 0);
        var buttons = new Image[4];
        var covers = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            // index is copied on each pass because all the lambdas share the for variable i;
            // without the copy every button would pass 5.
            int index = i + 1;
            buttons[i] = Btn("Charater" + index, items, -360 + 240 * i, 0, () => ui.OnClickItem(index), 200, 300);
            // Each button gets a same-size Cover; both arrays keep button order for the page's
            // numbered fields.
            covers[i] = Img("Cover", buttons[i].transform, 0, 0, 200, 300, false);
        }
        // The last character is tied to the full-version purchase.
        var charaterLock = buttons[3].gameObject.AddComponent<UITouchLock3>();
        charaterLock.lockSprite = Resources.Load<Sprite>("UI/lock.png");
        var page = Page<SelectCharaterManager>("SelectCharaterManager");
        page.viewController = view;
        page.uiController = ui;
        // The background is made after the page manager and handed straight to it.
        page.m_bg = Spr("Bg", view.transform, 0, 0, 5);
        (page.m_btn1, page.m_btn2, page.m_btn3, page.m_btn4) = (buttons[0], buttons[1], buttons[2], buttons[3]);
        (page.m_itemCover1, page.m_itemCover2, page.m_itemCover3, page.m_itemCover4) = (covers[0], covers[1], covers[2], covers[3]);
        page.m_preloadSpritePaths.AddRange(new[] { "SelectMode/bg_cunse.png", "SelectCharater/1.png", "SelectCharater/2.png",
            "SelectCharater/3.png", "SelectCharater/4.png", "SelectCharater/kuang.png" });
    }

    /// <summary>The in-game menu list: the list button opens the others around it.</summary>
    static MenuListController MenuList(Transform canvas, Action onFinish, Action onNext, Action onBack, bool inMap = false)
    {
        var menu = Ui<MenuListController>("MenuList", canvas, 0, 0);
        var t = menu.transform;
        menu.m_inMapScene = inMap;
        menu.btnOpenSprite = Resources.Load<Sprite>("UI/btn_list_open.png");
        menu.btnCloseSprite = Resources.Load<Sprite>("UI/btn_list_close.png");
        // Each top-row button reports its own object name to OnClickButton; the row runs right to
        // left, 100 apart from x 450.
        menu.m_btnList = Btn("ButtonList", t, 450, 320, () => menu.OnClickButton("ButtonList"), 80, 80);
        // Audio is an Image with a Toggle, not a Btn, so no click handler is wired here.
        menu.m_btnAudio = Img("ButtonAudio", t, 350, 320, 80, 80);
        menu.m_btnAudio.gameObject.AddComponent<Toggle>();
        menu.m_btnRateus = Btn("ButtonRateus", t, 250, 320, () => menu.OnClickButton("ButtonRateus"), 80, 80);
        menu.m_btnHome = Btn("ButtonHome", t, 150, 320, () => menu.OnClickButton("ButtonHome"), 80, 80);
        menu.m_btnShop = Btn("ButtonIAP", t, 50, 320, () => menu.OnClickButton("ButtonIAP"), 80, 80);
        menu.m_btnCamera = Btn("ButtonCamera", t, -50, 320, () => menu.OnClickButton("ButtonCamera"), 80, 80);
        // Back calls OnClickButton and then the optional scene handler; Finish and Next call only
        // theirs, and do nothing when it is null.
        menu.m_btnBack = Btn("ButtonBack", t, 450, 100, () => { menu.OnClickButton("ButtonBack"); onBack?.Invoke(); }, 80, 80);
        menu.m_btnMap = Btn("ButtonMap", t, 450, -220, () => menu.OnClickButton("ButtonMap"), 80, 80);
        menu.m_btnFinish = Btn("ButtonFinish", t, 450, -320, () => onFinish?.Invoke(), 80, 80);
        menu.m_btnNext = Btn("ButtonNext", t, 350, -320, () => onNext?.Invoke(), 80, 80);
        // On the map these four are hidden, and the map passes no handlers.
        if (inMap)
        {
            foreach (var image in new[] { menu.m_btnMap, menu.m_btnFinish, menu.m_btnNext, menu.m_btnBack })
                image.gameObject.SetActive(false);
        }
        return menu;
    }

    static void Map()
    {
        var canvas = CameraAndCanvas();
        var view = View<MapViewController>("MapView", null);
        // The container starts at x -5.12, one block to the left; blocks sit at 0, 5.12 and 10.24
        // inside it, so three blocks span the 15.36 scroll width.
        var container = Go("Container", view.transform, -5.12f, 0).transform;
        var ground = Go("Ground", container).transform;
        var scroll = ground.gameObject.AddComponent<GroundScroll>();
        scroll.m_container = container;
        scroll.canvas = canvas;
        scroll.m_scrollWidth = 15.36f;
        scroll.m_blocks = new GroundScrollBlock[3];
        for (int i = 0; i < 3; i++)
        {
            // Named so that a tap on the ground is no land's "Click_<n>" to MapViewController.OnClick.
            var block = Add<GroundScrollBlock>("Block_" + "ABC"[i], ground, 5.12f * i);
            // Layer 8 is the one Host.Setup names GroundScrollLayer.
            block.gameObject.layer = 8;
            block.m_blockIndex = i;
            // The block's image is offset by half a block, 2.56, so it is centred on the block.
            Spr("bg", block.transform, 2.56f);
            scroll.m_blocks[i] = block;
        }
        view.m_groundScroll = scroll;
        view.container = container;
        // Three entries each for stars, tap boxes and level anchors, one per land.
        view.m_stars = new Transform[3];
        view.m_clicks = new Transform[3];
        view.lvContainerPos = new Transform[3];
        scroll.m_scrollPosTFs = new Transform[3];
        // Each land's star and tap target ride on its block, so the strip of lands loops as the
        // blocks are reordered.
        for (int i = 0; i < 3; i++)
        {
            var block = scroll.m_blocks[i].transform;
            // Star and tap box sit at the block's centre, x 2.56; the box is 2 wide and 3 tall.
            view.m_stars[i] = Spr("Star" + (i + 1), block, 2.56f, 1, -1, "Map/star.png").transform;
            view.m_clicks[i] = Box("Click_" + (i + 1), block, 2.56f, 0, 2, 3).transform;
            view.m_clicks[i].localPosition += new Vector3(0, 0, -1);
            // The level anchors hang on the container, not on the blocks, at each block's starting
            // centre, 2.56, 7.68 and 12.8, so reordering blocks leaves them in place.
            view.lvContainerPos[i] = Go("LvPos" + (i + 1), container, 2.56f + 5.12f * i).transform;
            scroll.m_scrollPosTFs[i] = view.lvContainerPos[i];
        }
        // The soft candy land is opened by a rewarded video.
        var videoLock = view.m_clicks[1].gameObject.AddComponent<MapTouchLock>();
        // Index 1, the tap target Click_2, takes the video lock with id map_soft.
        videoLock.lockType = MapTouchLock.LockType.Video;
        videoLock.id = "map_soft";
        videoLock.adUnlockSprite = Resources.Load<Sprite>("Map/lock_video.png");
        view.roadLvs = Go("RoadLvs", container).transform;
        view.sign = Go("Sign", container).transform;
        view.bg = Spr("Bg", view.transform, 0, 0, 5);
        view.m_tapParticle = Particle("TapParticle", view.transform);
        view.activeParticle = Add<Particle2DSystem>("ActiveParticle", view.transform);
        // The lights root sits at (5, 2.5) in the container; its three lights are 3 apart at x -3,
        // 0 and 3.
        var lights = Add<MapLightController>("Lights", container, 5, 2.5f);
        for (int i = 0; i < 3; i++) Spr("Light" + (i + 1), lights.transform, 3 * i - 3, 0, -0.5f, "Map/light.png");
        // The sprite-layer input object is a root with no parent.
        Add<SpriteLayerInputManager>("SpriteLayerInput", null);

        var ui = Ui<MapUIController>("MapUI", canvas, 0, 0);
        ui.btn_music = Rect("BtnMusic", ui.transform, -450, 320);
        ui.m_btnCharater = Btn("BtnCharacter", ui.transform, -450, -320, ui.OnClickCharacterBtn, 80, 80).transform;
        ui.m_btnCharater.gameObject.SetActive(false);
        // The map's menu list is not kept; built with inMap true, it hides its map, finish, next
        // and back buttons.
        MenuList(canvas, null, null, null, true);

        var page = Page<MapManager>("MapManager");
        page.viewController = view;
        page.uiController = ui;
        page.togetherParticle = Particle("TogetherParticle", page.transform);
        // One list drives both the decor sprites and their preload paths; the tuple assignments
        // below go by index, so its order must match them.
        var names = new[] { "bg_f_1", "bg_f_2", "bg_f_3", "bg_m_1", "bg_m_2", "bg_m_3", "item_building1", "item_building2", "item_building3",
            "yun1", "yun2", "yun3", "yun4", "yun5", "lollipop_1", "lollipop_2", "lollipop_3", "lollipop_4" };
        // Every decor sprite sits at the container's origin.
        var decor = names.Select(n => Spr(n, container, 0, 0, 1)).ToArray();
        (page.m_bg_f1, page.m_bg_f2, page.m_bg_f3, page.m_bg_m1, page.m_bg_m2, page.m_bg_m3) = (decor[0], decor[1], decor[2], decor[3], decor[4], decor[5]);
        (page.m_item_building1, page.m_item_building2, page.m_item_building3) = (decor[6], decor[7], decor[8]);
        (page.m_yun1, page.m_yun2, page.m_yun3, page.m_yun4, page.m_yun5) = (decor[9], decor[10], decor[11], decor[12], decor[13]);
        (page.m_lollipop_1, page.m_lollipop_2, page.m_lollipop_3, page.m_lollipop_4) = (decor[14], decor[15], decor[16], decor[17]);
        // Paths take the form Map/<name>.png, such as Map/yun1.png.
        page.m_preloadSpritePaths.AddRange(names.Select(n => "Map/" + n + ".png"));
    }

    static void SelectLevel()
    {
        var canvas = CameraAndCanvas();
        var view = View<SelectLevelViewController>("View", null);
        var ui = Ui<SelectLevelUIController>("UI", canvas, 0, 0);
        ui.m_items = new Transform[6];
        var images = new Image[6];
        for (int i = 0; i < 6; i++)
        {
            int slot = i + 1;
            // Six slots in three columns and two rows: slot 5 (i 4) is column 1, row 1, at x 0, y
            // -150.
            var item = Btn("Level" + slot, ui.transform, -300 + 300 * (i % 3), 150 - 300 * (i / 3), () => ui.OnClickItem(slot), 240, 240);
            var content = Rect("Content", item.transform, 0, 0);
            Img("Bg", content, 0, 0, 240, 240, false);
            images[i] = Img("model", content, 0, 0, 200, 200, false);
            Img("cover", content, 0, 0, 240, 240, false);
            var stars = Rect("Star", item.transform, 0, -100);
            // Each slot's three stars start hidden, 40 apart at x -40, 0 and 40.
            for (int s = 1; s <= 3; s++) Img(s.ToString(), stars, 40 * s - 80, 0, 40, 40, false).gameObject.SetActive(false);
            ui.m_items[i] = item.transform;
        }
        Btn("BtnBack", ui.transform, -450, 320, ui.OnClickBackButton, 80, 80);
        var page = Page<SelectLevelManager>("SelectLevelManager");
        page.viewController = view;
        page.uiController = ui;
        // The page gets the model images in slot order.
        page.m_images = images;
    }

    /// <summary>The in-level menu: skip, camera, map (through the leave popup), finish and home.</summary>
    static MenuController Menu(Transform canvas)
    {
        var menu = Ui<MenuController>("Menu", canvas, 0, 0);
        var t = menu.transform;
        // The skip button starts hidden, with a disabled Animator on its Img child.
        menu.btnSkip = Btn("Btn_skip", t, 521, -300, menu.OnClickSkip, 120, 80).transform;
        Add<Animator>("Img", menu.btnSkip).enabled = false;
        menu.btnSkip.gameObject.SetActive(false);
        // Camera, map and finish are raw images given a Button; Btn_switch gets no click handler.
        menu.btnCamera = Ui<RawImage>("Btn_camera", t, -300, 60, 80, 80);
        menu.btnCamera.gameObject.AddComponent<Button>().onClick.AddListener(menu.OnClickCamera);
        menu.btnMap = Ui<RawImage>("Btn_map", t, -200, 60, 80, 80);
        menu.btnMap.gameObject.AddComponent<Button>().onClick.AddListener(menu.OnClickMap);
        menu.btnSwitch = Ui<RawImage>("Btn_switch", t, 600, 0, 80, 80);
        menu.btnFinish = Ui<RawImage>("Btn_finish", t, 300, -320, 80, 80);
        menu.btnFinish.gameObject.AddComponent<Button>().onClick.AddListener(menu.OnClickFinish);
        menu.btnFinish.gameObject.SetActive(false);
        Btn("Btn_home", t, 450, 320, menu.OnClickToHome, 80, 80);
        return menu;
    }

    static void Story()
    {
        var canvas = CameraAndCanvas();
        var view = View<StoryViewController>("View", null);
        var bg = Go("Bg", view.transform).transform;
        var page1 = Go("1", bg).transform;
        var page2 = Go("2", bg).transform;
        // The story has two pages under Bg; the second starts inactive.
        page2.gameObject.SetActive(false);
        var ui = Ui<StoryUIController>("UI", canvas, 0, 0);
        ui.m_menu = Menu(canvas);
        var page = Page<StoryManager>("StoryManager");
        page.viewController = view;
        page.uiController = ui;
        // Each story page has a background and a t sprite, both held by the manager.
        page.m_bg = Spr("story1", page1, 0, 0, 5);
        page.m_t = Spr("t1", page1, 0, 2);
        page.m_bg2 = Spr("story2", page2, 0, 0, 5);
        page.m_t2 = Spr("t2", page2, 0, 2);
        page.m_preloadSpritePaths.AddRange(new[] { "Story/story1.png", "Story/story2.png", "Story/t1.png", "Story/t2.png" });
    }

    static void TestEntry()
    {
        var canvas = CameraAndCanvas();
        // The manager is made before its buttons, since their handlers call its OnClick.
        var page = Page<TestEntryManager>("TestEntryManager");
        // Twelve codes, C1 to C4 for each of H, S and C (C1H to C4H first), then Lv1 to Lv18: 30
        // buttons.
        var names = new[] { "H", "S", "C" }.SelectMany(s => Enumerable.Range(1, 4).Select(c => "C" + c + s))
            .Concat(Enumerable.Range(1, 18).Select(l => "Lv" + l)).ToArray();
        for (int i = 0; i < names.Length; i++)
        {
            GameObject button = null;
            // button is declared before assignment so the lambda can hand the new button's object
            // to OnClick; it is assigned before any click. Rows hold seven: button 8 (i 7) is at x
            // -450, y 180.
            button = Btn(names[i], canvas, -450 + 150 * (i % 7), 300 - 120 * (i / 7), () => page.OnClick(button), 120, 80).gameObject;
        }
    }

    static void MapTest()
    {
        // MapTest holds only what CameraAndCanvas makes and its manager.
        CameraAndCanvas();
        Page<MapTestManager>("MapTestManager");
    }
}
