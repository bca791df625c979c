// The hair and makeup salon scenes: the model with the child paths the views look up, the tool
// benches with their tools, the side bars of icons, and the tool events wired to the views' and
// UIs' handlers. A tool whose action changed the look marks its item finished and ticks it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Stage;

static partial class Scenes
{
    /// <summary>The model, in world units around the view: hair, bangs, decorations, paint
    /// canvases and the zones the eyeshadow and lip tools walk through.</summary>
    static Transform Model(Transform view)
    {
        // Builds the chain Dressup/Makeup/HairModel/Content/ModelSkin and returns its top,
        // Dressup; Makeup() below looks up Makeup/MakeupEx from that return value, so these names
        // must stay in step.
        var dressup = Go("Dressup", view).transform;
        var makeup = Go("Makeup", dressup).transform;
        var model = Go("HairModel", makeup).transform;
        var content = Go("Content", model).transform;
        var skin = Go("ModelSkin", content).transform;
        Spr("body", skin, 0, 0, 1);
        Spr("Top", Go("dressup", skin).transform, 0, -2);
        var paint = Go("makeup", skin).transform;
        Canvas("EyeBrowPaintCanvas", paint, 0, 1.2f, 1.4f, 0.3f);
        Canvas("EyeLashPaintCanvas", paint, 0, 1f, 1.4f, 0.3f);
        Spr("eye", Go("eye", skin).transform, 0, 1);
        var hairs = Go("Hairs", content).transform;
        var hair = Go("Hair", hairs).transform;
        // Both hair sides are built alike, mirrored about x 0: a sprite at x ±1.2 with a
        // three-node iTweenPath from the top (y 1.6) to the bottom (y 0), swinging 0.3 each way,
        // and a hidden Arrow child.
        foreach (var (side, x) in new[] { ("Left", -1.2f), ("Right", 1.2f) })
        {
            var sr = Spr(side, hair, x, 0.8f, -0.1f);
            var path = sr.gameObject.AddComponent<iTweenPath>();
            path.nodes.AddRange(new[] { new Vector3(x, 1.6f, 0), new Vector3(x - 0.3f, 0.8f, 0), new Vector3(x + 0.3f, 0f, 0) });
            // nodeCount is set from the list after the nodes are added, here 3.
            path.nodeCount = path.nodes.Count;
            Go("Arrow", sr.transform).SetActive(false);
        }
        var colliders = Go("collider", hair).transform;
        // Each side's collider shares its sprite's centre, x ±1.2 and y 0.8, and is 1 wide and 2
        // tall, so Host.ScreenPoint aims a drag at that centre.
        Box("leftCollider", colliders, -1.2f, 0.8f, 1, 2);
        Box("rightCollider", colliders, 1.2f, 0.8f, 1, 2);
        var front = Go("HairFront", hairs).transform;
        // The bangs renderer starts off, which Show reports as hidden; the front collider beside
        // it is active from the start.
        Spr("Front", front, 0, 2, -0.2f).enabled = false;
        var frontCollider = Box("frontCollider", front, 0, 2.2f, 1.6f, 0.6f);
        Go("Arrow", frontCollider.transform).SetActive(false);
        var decoration = Go("Decoration", hairs).transform;
        Spr("left", Go("Mask_l", decoration, -1.2f, 0.8f).transform);
        Spr("right", Go("Mask_r", decoration, 1.2f, 0.8f).transform);
        // Decoration holders start inactive; Host.Find still returns them when no active object of
        // that name exists.
        decoration.gameObject.SetActive(false);
        var frontDecoration = Go("FrontDecoration", hairs).transform;
        Spr("front", Go("Mask", frontDecoration, 0, 2.2f).transform);
        frontDecoration.gameObject.SetActive(false);
        Points("SaveImageZone", model, -2.5f, 3, 2.5f, -3);
        var ex = Go("MakeupEx", makeup).transform;
        Canvas("EyeShadowPaintCanvas", ex, 0, 0.9f, 1.4f, 0.4f);
        Canvas("BlushPaintCanvas", ex, 0, 0.4f, 1.8f, 0.4f);
        Canvas("FacePaintCanvas", ex, 0, 0.6f, 2, 1);
        Canvas("lipPaintCanvas", ex, 0, 0, 0.6f, 0.3f);
        // Each zone matches its paint canvas: the eyeshadow zone at y 0.9, 1.4 by 0.4, and the lip
        // zone at y 0, 0.6 by 0.3.
        Zone("EyeshadowZone", ex, 0.9f, 1.4f, 0.4f);
        Zone("LipZone", ex, 0, 0.6f, 0.3f);
        // Same name and corners as the zone under HairModel; Host.Find searches all descendants,
        // so Makeup/SaveImageZone matches both, while HairModel/SaveImageZone matches only the
        // inner one.
        Points("SaveImageZone", makeup, -2.5f, 3, 2.5f, -3);
        return dressup;
    }

    /// <summary>A zone collider with four points across it that a tool walks through.</summary>
    static void Zone(string name, Transform parent, float y, float w, float h)
    {
        var zone = Box(name, parent, 0, y, w, h).transform;
        // Four points over the middle 80% of the width, at the zone's centre height: for w 1.4, p1
        // to p4 sit at x -0.56, -0.19, 0.19 and 0.56.
        for (int i = 0; i < 4; i++) Go("p" + (i + 1), zone, w * (i / 3f - 0.5f) * 0.8f, 0);
    }

    static void Canvas(string name, Transform parent, float x, float y, float w, float h) =>
        Add<RenderTexturePainter>(name, parent, x, y).size = new Vector2(w, h);

    /// <summary>A drag tool on a bench: its image, and the image it drags (Target or Image).</summary>
    static CollisionTriggerTool Tool(string name, Transform page, float y, string dragName, Action<CollisionTriggerTool> onStart,
        Action<CollisionTriggerTool> onHover, Action<CollisionTriggerTool> onEnd, params Collider2D[] colliders)
    {
        // A 120-square root holds a 110-square child named by dragName; UGUIDrag moves that child,
        // and the tool reaches the drag through drager.
        var root = Img(name, page, 0, y, 120, 120);
        var target = Img(dragName, root.transform, 0, 0, 110, 110);
        var drag = root.gameObject.AddComponent<UGUIDrag>();
        drag.dragTarget = target.transform;
        var tool = root.gameObject.AddComponent<CollisionTriggerTool>();
        tool.drager = drag;
        // These are the zones the tool reacts to; a call that gives none passes an empty params
        // array.
        tool.colliders = colliders;
        // Each handler is attached only when given, wrapped so that the event's tool is passed
        // through.
        if (onStart != null) tool.onDragStart.AddListener(t => onStart(t));
        if (onHover != null) tool.onHover.AddListener(t => onHover(t));
        if (onEnd != null) tool.onDragEnd.AddListener(t => onEnd(t));
        return tool;
    }

    /// <summary>Hands on the tool's action done (the look changed) to the handler.</summary>
    static Transform Done(CollisionTriggerTool tool, Action<CollisionTriggerTool> onDone)
    {
        tool.onActionDone.AddListener(t => onDone(t));
        return tool.transform;
    }

    /// <summary>The paged tool bench at the left; its arrows turn the pages, and only the current
    /// page shows, as the view's mask would.</summary>
    static (ToolBench bench, Transform[] pages) Bench(string name, Transform parent, int pageCount, Action<PageView> onChangePage)
    {
        // The bench root sits at x -440 on the UI; pages lie 200 apart inside Items, with page i
        // at x 200(i-1).
        var root = Rect(name + "Root", parent, -440, 0);
        var bench = Img(name, root, 0, 0, 200, 740);
        var toolBench = bench.gameObject.AddComponent<ToolBench>();
        var view = bench.gameObject.AddComponent<PageView>();
        var content = Rect("Items", bench.transform, 0, 0);
        var pages = Enumerable.Range(1, pageCount).Select(i => Rect("Page" + i, content, 200 * (i - 1), 0)).Cast<Transform>().ToArray();
        view.content = (RectTransform)content;
        // All pages but the first start inactive, so page 1 is the first one shown.
        for (int i = 1; i < pageCount; i++) pages[i].gameObject.SetActive(false);
        view.OnPageChanged.AddListener(pv =>
        {
            // currentPage counts from 1: currentPage 2 activates pages[1] and deactivates the
            // rest.
            for (int i = 0; i < pages.Length; i++) pages[i].gameObject.SetActive(i == pv.currentPage - 1);
        });
        view.OnPageChanged.AddListener(pv => onChangePage(pv));
        // Prev and Next go on the bench's parent, at x -440 and -380 near the bottom, outside the
        // bench itself.
        Btn(name + "Prev", parent, -440, -350, view.PrevPage, 60, 40);
        Btn(name + "Next", parent, -380, -350, view.NextPage, 60, 40);
        return (toolBench, pages);
    }

    /// <summary>The side bar at the right that the icon bars slide into.</summary>
    static (Transform bar, RectTransform content) SecondBar(Transform parent)
    {
        var root = Rect("SecondBarRoot", parent, 400, 0);
        // The bar sits at x 103 within a root at x 400; the salons store the bar and its Content
        // in m_secondBar and secondContent.
        var bar = Rect("SecondBar", root, 103, 0, 140, 740);
        return (bar, Rect("Content", bar, 0, 0, 140, 740));
    }

    /// <summary>A bar of icons named 0..count-1, parked off screen until a side bar shows it.</summary>
    internal static RectTransform IconBar(string name, Transform parent, int count, Action<Transform> onClick, bool tinted = false, int locked = 0)
    {
        // Parked at (2000, 2000), so Host.OnScreen refuses presses on its icons until the bar is
        // moved; the height is 110 per icon.
        var bar = Rect(name, parent, 2000, 2000, 120, 110 * count);
        for (int i = 0; i < count; i++)
        {
            // Icons are stacked 110 apart around the bar's centre: for count 6, icon 0 is at y 275
            // and icon 5 at y -275.
            var icon = Img(i.ToString(), bar, 0, 55 * (count - 1) - 110 * i, 100, 100).transform;
            var button = icon.gameObject.AddComponent<ToolIconButton>();
            // icon is declared in the loop body, so each handler receives its own icon.
            if (onClick != null) button.onClickEvent.AddListener(() => onClick(icon));
            // Tinted bars give every icon but icon 0 an Icon and a Select image.
            if (tinted && i > 0)
            {
                Img("Icon", icon, 0, 0, 90, 90, false);
                Img("Select", icon, 0, 0, 100, 100, false);
            }
            // The last locked icons are locked: count 6 with locked 1 locks only icon 5, and
            // locked 0 locks none.
            if (i >= count - locked)
            {
                button.m_locked = true;
                button.m_lock = Img("Lock", icon, 30, -30, 30, 30, false).gameObject;
            }
        }
        return bar;
    }

    static void SalonParticles(GamePageManager page)
    {
        page.quanpingParticle = Particle("QuanpingParticle", page.transform);
        page.quanpingsmallParticle = Particle("QuanpingSmallParticle", page.transform);
        page.levelfinishParticle = Particle("LevelFinishParticle", page.transform);
    }

    static void Hair()
    {
        var canvas = CameraAndCanvas();
        var view = View<HairViewController>("HairView", null);
        var subjectBg = Spr("Subject_bg", Go("Bg", view.transform).transform, 0, 0, 5);
        Model(view.transform);
        view.m_decoration_left_mat = new Material();
        view.m_decoration_right_mat = new Material();
        view.m_front_decoration_right_mat = new Material();
        view.m_starBlinkParticle = Particle("StarBlink", view.transform);
        view.m_straightenToolAnim = Spr("StraightenToolAnim", view.transform, 0, 0, -1).transform;
        view.m_straightenToolAnim.gameObject.SetActive(false);
        view.m_straightenToolAnimPos = Go("StraightenPos", view.transform).transform;
        view.m_curlerToolAnimPos = Go("CurlerPos", view.transform).transform;
        view.m_colorToolAnimPos = Go("ColorPos", view.transform).transform;
        // The three tool anchors each get a left and a right pair running down a hair side, x ±1.2
        // from y 1.6 to 0, the same span as the hair paths.
        foreach (var pos in new[] { view.m_straightenToolAnimPos, view.m_curlerToolAnimPos, view.m_colorToolAnimPos })
        {
            Points("left", pos, -1.2f, 1.6f, -1.2f, 0);
            Points("right", pos, 1.2f, 1.6f, 1.2f, 0);
        }
        // Only the colour anchor also gets a front pair across the bangs, x -0.6 to 0.6 at y 2.2,
        // the height of frontCollider.
        Points("front", view.m_colorToolAnimPos, -0.6f, 2.2f, 0.6f, 2.2f);

        var ui = Ui<HairUIController>("HairUI", canvas, 0, 0);
        // One flag per finish index used below: 0 scissors, 1 straightener, 2 curler, 3 colour, 4
        // bangs.
        ui.m_itemFinishs = new bool[5];
        var (bench, pages) = Bench("Bench", ui.transform, 2, ui.OnChangePage);
        ui.m_bench = bench.transform;
        ui.m_toolBench = bench;
        // Finish(item) builds a handler that marks the item finished and puts the tick on the tool
        // that raised the event.
        Action<CollisionTriggerTool> Finish(int item) => t => { ui.MarkItemFinish(item); ui.ShowToolFinishTick(t.transform); };
        ui.m_scissorTool = Done(Tool("Scissors", pages[0], 200, "Target", null, view.OnHairStyleToolHover, view.OnHairStyleToolEnd), Finish(0));
        ui.m_scissorTool.Find("Target").gameObject.AddComponent<Animator>();
        // Straightener and curler call the view's start handler without the tool; scissors and
        // colour have no start handler.
        ui.m_straightenTool = Done(Tool("Straightener", pages[0], 0, "Target", t => view.OnStraightenToolStart(), view.OnStraightenToolHover,
            view.OnStraightenToolEnd), Finish(1));
        ui.m_curlerTool = Done(Tool("Curler", pages[0], -200, "Target", t => view.OnCurlerToolStart(), view.OnCurlerToolHover,
            view.OnCurlerToolEnd), Finish(2));
        ui.m_colorTool = Done(Tool("Color", pages[1], 200, "Target", null, view.OnHairColorToolHover, view.OnHairColorToolEnd), Finish(3));
        // Bangs is a plain button, not a drag tool, so its finish comes from onBangs below.
        var bangs = Btn("Bangs", pages[1], 0, 0, view.OnHairFrontToolClick, 120, 120).transform;
        Btn("Decorations", pages[1], 0, -200, ui.OnDecorationIconsShow, 120, 120);
        // The bench's list holds the four drag tools and the bangs button, page 1 first.
        bench.m_toolTransforms = new[] { ui.m_scissorTool, ui.m_straightenTool, ui.m_curlerTool, ui.m_colorTool, bangs };
        (ui.m_secondBar, ui.secondContent) = SecondBar(ui.transform);
        // Either bangs bar applies the icon, marks item 4 and ticks the Bangs button rather than
        // the icon.
        Action<Transform> onBangs = tf => { ui.OnHairFrontIconClick(tf); ui.MarkItemFinish(4); ui.ShowToolFinishTick(bangs); };
        // Both bars share the handler; only the first is tinted, and neither has locked icons.
        ui.m_hairFrontIcons = IconBar("HairFrontIcons", ui.transform, 6, onBangs, true);
        ui.m_hairFrontColorfulIcons = IconBar("HairFrontColorfulIcons", ui.transform, 6, onBangs);
        // No back handler here, so the menu's back button only calls OnClickButton.
        ui.m_menuList = MenuList(canvas, ui.OnFinish, ui.OnNextBtnClick, null);

        var page = Page<HairManager>("HairManager");
        page.viewController = view;
        page.uiController = ui;
        SalonParticles(page);
    }

    static void Makeup()
    {
        var canvas = CameraAndCanvas();
        var view = View<MakeupViewController>("MakeupView", null);
        Spr("Subject_bg", Go("Bg", view.transform).transform, 0, 0, 5);
        var model = Model(view.transform);
        view.m_starBlinkParticle = Particle("StarBlink", view.transform);
        // The zones are looked up through the path Model builds, so they must exist before the
        // tools that take them.
        var ex = model.Find("Makeup/MakeupEx");
        var eyeshadowZone = ex.Find("EyeshadowZone").GetComponent<Collider2D>();
        var lipZone = ex.Find("LipZone").GetComponent<Collider2D>();

        var ui = Ui<MakeupUIController>("MakeupUI", canvas, 0, 0);
        // Five flags for tools 1 to 5; tools 6 and 7 and button 8 are not wrapped in Done and mark
        // none.
        ui.m_itemFinishs = new bool[5];
        var (bench, pages) = Bench("MakeupBench", ui.transform, 2, ui.OnChangePage);
        ui.m_bench = bench.transform;
        ui.m_toolBench = bench;
        Action<CollisionTriggerTool> Finish(int item) => t => { ui.MarkItemFinish(item); ui.ShowToolFinishTick(t.transform); };
        CollisionTriggerTool PaintTool(string name, Transform page, float y, string dragName, Action<CollisionTriggerTool> onStart,
            Action<CollisionTriggerTool> onHover, Action<CollisionTriggerTool> onEnd, params Collider2D[] zones)
        {
            var tool = Tool(name, page, y, dragName, onStart, onHover, onEnd, zones);
            tool.gameObject.AddComponent<MakeupTool>();
            return tool;
        }
        // Tools are named by digit, 140 apart from y 280 down each page. Only the eyeshadow and
        // lip tools get a zone and the view's hover and end handlers; the rest only report their
        // start to the UI.
        ui.m_browTool = Done(PaintTool("1", pages[0], 280, "Target", t => ui.OnBrowToolStart(), null, null), Finish(0));
        ui.m_eyeshadowTool = Done(PaintTool("2", pages[0], 140, "Target", t => { view.OnEyeshadowToolStart(t); ui.OnEyeShadowToolStart(); },
            view.OnHoverEyeshadowZone, view.OnEyeshadowToolEnd, eyeshadowZone), Finish(1));
        ui.m_blushTool = Done(PaintTool("3", pages[0], 0, "Target", t => ui.OnBlushToolStart(), null, null), Finish(2));
        // Lip tools drag their Image child instead of Target.
        ui.m_lipTool = Done(PaintTool("4", pages[0], -140, "Image", t => { view.OnLipToolStart(t); ui.OnLipToolStart(); },
            view.OnHoverLipZone, view.OnLipToolEnd, lipZone), Finish(3));
        ui.m_facepaintTool = Done(PaintTool("5", pages[0], -280, "Target", t => ui.OnFacepaintToolStart(), null, null), Finish(4));
        ui.m_eyelashTool = PaintTool("6", pages[1], 280, "Image", t => ui.OnEyeLashToolStart(), null, null).transform;
        ui.m_lipColorfulTool = PaintTool("7", pages[1], 140, "Image", t => { view.OnLipToolStart(t); ui.OnLipColorfulToolStart(); },
            view.OnHoverLipZone, view.OnLipToolEnd, lipZone).transform;
        Btn("8", pages[1], 0, 0, ui.OnEyeToolStart, 120, 120);
        // Seven tools in bench order, 1 to 7; button 8 is not in the list.
        bench.m_toolTransforms = new[] { ui.m_browTool, ui.m_eyeshadowTool, ui.m_blushTool, ui.m_lipTool, ui.m_facepaintTool, ui.m_eyelashTool, ui.m_lipColorfulTool };
        (ui.m_secondBar, ui.secondContent) = SecondBar(ui.transform);
        // Four plain bars of six icons, none tinted or locked, each handing the picked icon to its
        // UI handler.
        ui.m_eyeIcons = IconBar("EyeIcons", ui.transform, 6, tf => ui.OnEyeClick(tf));
        ui.m_blushIcons = IconBar("BlushIcons", ui.transform, 6, tf => ui.OnBlushClick(tf));
        ui.m_lipIcons = IconBar("LipIcons", ui.transform, 6, tf => ui.OnLipClick(tf));
        ui.m_lipColorfulIcons = IconBar("LipColorfulIcons", ui.transform, 6, tf => ui.OnLipColorfulClick(tf));
        // Back here also calls OnPreBtnClick, after OnClickButton.
        ui.m_menuList = MenuList(canvas, ui.OnFinish, ui.OnNextBtnClick, ui.OnPreBtnClick);

        var page = Page<MakeupManager>("MakeupManager");
        page.viewController = view;
        page.uiController = ui;
        SalonParticles(page);
    }
}
