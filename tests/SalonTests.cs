/*
 * Plays through the hair salon, the makeup salon and the grade that ends a level, checking stored
 * custom indexes, sprite and texture names, painted shares and finish ticks. Sprite and Custom are
 * shortcuts for reading a renderer's sprite name and a part's custom index. Each fact starts a
 * scene with Start, then uses Drag to move a tool onto a target and Click to pick options. The
 * last fact sets up level 6 through the TestEntry scene before grading, so score, stars and
 * progress can be checked together.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The hair and makeup salons, and the grading that ends a level.</summary>
public class SalonTests
{
    static string Sprite(string path) => Get<SpriteRenderer>(path).sprite.name;
    static int Custom(GameState.MatchType type) => State.GetMatchCustomIndex(type);

    [Fact]
    public void HairToolsStyleTheModelAndNextCarriesItToMakeup() => Fresh.Run(() =>
    {
        Start("Hair", 2);
        // Dropped on nothing, and grabbed again on its way home, the tool goes home and counts for nothing.
        var home = Find("Scissors/Target").transform.position;
        Drag("Scissors", "Top");
        Drag("Scissors", "Top");
        // Dropping the tool on the bench's next button also counts as no use, like the two drops
        // on Top.
        Drag("Scissors", "BenchNext", 2);
        Assert.Equal(home, Find("Scissors/Target").transform.position);
        Assert.Null(Find("Scissors").transform.Find("FinishTick"));
        Drag("Scissors", "leftCollider", 1);
        // Picking style option 5 after a left-side scissors drop is expected to set both left
        // style and left type to 2.
        Click("HairStylePopup/5", 7);
        Assert.Equal((2, 2), (Custom(GameState.MatchType.Hair_left_style), Custom(GameState.MatchType.Hair_left_type)));
        Assert.Equal("Hair/Hair/Hard/white/left/H2x_2.png", Sprite("Left"));
        Assert.Equal(home, Find("Scissors/Target").transform.position);
        // The finish tick appears only after a real use, unlike after the earlier drops.
        Assert.NotNull(Find("Scissors").transform.Find("FinishTick"));

        Drag("Straightener", "leftCollider", 6);
        Assert.Equal(1, Custom(GameState.MatchType.Hair_left_type));
        Assert.Equal("Hair/Hair/Hard/white/left/H2x_1.png", Sprite("Left"));
        Drag("Curler", "rightCollider", 6);
        Assert.Equal(2, Custom(GameState.MatchType.Hair_right_type));
        Assert.Equal("Hair/Hair/Hard/white/right/H1y_2.png", Sprite("Right"));

        Click("BenchNext", 1);
        Drag("Color", "leftCollider", 1);
        Click("HairColorPopup/0", 6);
        // Colour option 0 stores colorfulIndex, swaps to the sprite from the colour folder and
        // leaves the renderer untinted white.
        Assert.Equal(GameState.colorfulIndex, Custom(GameState.MatchType.Hair_left_color));
        Assert.Equal("Hair/Hair/Hard/color/left/H2x_1.png", Sprite("Left"));
        Assert.Equal(Color.white, Get<SpriteRenderer>("Left").color);
        Drag("Color", "leftCollider", 1);
        Click("HairColorPopup/5", 6);
        // Any other colour returns to the white sprite and tints it with the configured hair
        // colour at that index.
        Assert.Equal(ConfigGameColor.Instance.GetHairColor(5), Get<SpriteRenderer>("Left").color);
        Assert.Equal("Hair/Hair/Hard/white/left/H2x_1.png", Sprite("Left"));

        Click("Bangs", 2);
        Click("HairFrontIcons/2", 1);
        Assert.Equal(2, Custom(GameState.MatchType.Hair_front_style));
        Assert.Equal("Hair/HairFront/white/2.png", Sprite("Front"));
        Click("Decorations", 2);
        Click("FacepaintIcons/3", 1);
        Assert.Equal(3, Custom(GameState.MatchType.Hair_decoration));
        // The decoration sprite is read from the renderer under Decoration/Mask_r.
        Assert.Equal("Hair/Decoration/Hard/left/3.png", Sprite("Decoration/Mask_r/right"));

        Assert.True(Find("ButtonNext").activeSelf);
        Click("ButtonNext", 2);
        Assert.Equal("Makeup", Scene);
        // After Next the makeup scene's copy of the model must show the left-hair sprite set in
        // the hair salon.
        Assert.Equal("Hair/Hair/Hard/white/left/H2x_1.png", Sprite("MakeupView/Dressup/Left"));
    });

    [Fact]
    public void MakeupToolsPaintTheModelAndFinishOpensTheGrade() => Fresh.Run(() =>
    {
        // Level mode is set because free mode is not graded and would open no grade popup.
        State.SetMode(GameState.Mode.Level);
        Start("Makeup", 2);
        Drag("MakeupBench/1", "EyeBrowPaintCanvas", 1);
        Click("BrowIcons/2", 1);
        // In these checks the stored makeup index is one more than the tapped icon's position:
        // brow icon 2 gives 3, eyeshadow icon 1 gives 2, lip icon 4 gives 5.
        Assert.Equal(3, Custom(GameState.MatchType.Makeup_eyebrow));
        Assert.Equal("Makeup/eyebrow/Hard/3.png", Get<MakeupTool>("MakeupBench/1").sourceTex.name);
        Drag("MakeupBench/1", "EyeBrowPaintCanvas", 1);
        // The first drag only opens the colour picker; painting comes from the second drag, which
        // must cover more than 30 percent of the canvas.
        Assert.True(Get<RenderTexturePainter>("EyeBrowPaintCanvas").m_paintedShare > 0.3f);

        Drag("MakeupBench/2", "EyeshadowZone", 3);
        Click("EyeshadowIcons/1", 1);
        Drag("MakeupBench/2", "EyeshadowZone", 3);
        Assert.Equal(2, Custom(GameState.MatchType.Makeup_eyeshadow));
        Assert.Equal(1f, Get<RenderTexturePainter>("EyeShadowPaintCanvas").m_paintedShare);
        Assert.NotNull(Find("MakeupBench/2/FinishTick"));

        Drag("MakeupBench/4", "LipZone", 3);
        Click("LipIcons/4", 1);
        Drag("MakeupBench/4", "LipZone", 3);
        // Picking a plain lip colour leaves the colourful-lip index at -1.
        Assert.Equal((5, -1), (Custom(GameState.MatchType.Makeup_lip), Custom(GameState.MatchType.Makeup_lipcolorful)));
        Click("MakeupBenchNext", 1);
        Click("MakeupBench/8", 3);
        Click("EyeIcons/0", 1);
        Assert.Equal("Makeup/eye/1.png", Sprite("eye/eye"));
        Click("MakeupBenchPrev", 1);
        // A tool that paints nothing (no colour picked yet, or dropped off its canvas) does not count.
        Drag("MakeupBench/3", "BlushPaintCanvas", 1);
        Click("BlushIcons/1", 1);
        Drag("MakeupBench/3", "MakeupBenchNext", 1);
        // The finish button stays hidden while the blush tool has no finish tick.
        Assert.False(Find("ButtonFinish").activeSelf);
        Assert.Null(Find("MakeupBench/3").transform.Find("FinishTick"));
        Drag("MakeupBench/3", "BlushPaintCanvas", 1);
        Drag("MakeupBench/5", "FacePaintCanvas", 1);
        Click("FacepaintIcons/1", 1);
        Drag("MakeupBench/5", "FacePaintCanvas", 1);

        Click("ButtonFinish", 1);
        Assert.True(Logged("popup GradePopup"));
        // The grade popup shows the design as a texture named "Design Makeup".
        Assert.Equal("Design Makeup", Get<UnityEngine.UI.RawImage>("GradePopup/Design").texture.name);
    });

    [Fact]
    public void BackToHairKeepsTheStyledModel() => Fresh.Run(() =>
    {
        Start("Makeup", 2);
        Drag("MakeupBench/3", "BlushPaintCanvas", 1);
        Click("BlushIcons/1", 1);
        Drag("MakeupBench/3", "BlushPaintCanvas", 1);
        float share = Get<RenderTexturePainter>("BlushPaintCanvas").m_paintedShare;
        Click("ButtonBack", 2);
        Assert.Equal("Hair", Scene);
        // Going back to the hair scene must keep the same blush painted share on the hair view's
        // canvas, and that share must be above zero.
        Assert.Equal(share, Get<RenderTexturePainter>("HairView/Dressup/BlushPaintCanvas").m_paintedShare);
        Assert.True(share > 0);
    });

    [Fact]
    public void GradeSavesScoreAndProgressAndOpensTheNextLevel() => Fresh.Run(() =>
    {
        Start("TestEntry", 1);
        Click("Lv6", 1);
        // The level 6 click has already set the targets, so copying every target into the custom
        // indexes makes every part match before the lip is changed.
        foreach (var type in System.Enum.GetValues<GameState.MatchType>())
            State.SetMatchCustomIndex(type, State.GetTargetIndex(type));
        State.SetMatchCustomIndex(GameState.MatchType.Makeup_lip, 1);
        Start("Makeup", 2);
        // Marking the first five bench items finished makes the finish step reachable without
        // dragging each tool.
        for (int i = 0; i < 5; i++) MakeupManager.Instance.uiController.MarkItemFinish(i);
        Click("ButtonFinish", 1);
        // With only the lip changed, the expected score is 11/12 to three decimal places, which
        // still earns three stars.
        Assert.Equal(11f / 12, PlayerPrefs.GetFloat("Level_score_6"), 3);
        Assert.True(Logged("sound VO/27-three stars"));
        Assert.Equal(6, UnlockManager.GetHardLevelDone());
        Assert.Equal(1, UnlockManager.GetMapDone());
        Click("GradePopup/Ok", 2);
        Assert.Equal("SelectLevel", Scene);
        Assert.True(Find("Level6/Star/3").activeSelf);
        // Back on the level picker, level 6 shows its third star and still takes taps.
        Assert.True(Get<UnityEngine.UI.Image>("Level6").raycastTarget);
    });
}
