/*
 * Runs xUnit facts against the game's state tables, grading, saved progress, CSV decoding,
 * transform and number helpers, input blocking, shop locks and audio. Every fact runs inside
 * Fresh.Run and mostly drives screens through the statically imported Play helpers such as Start,
 * Click and Drag. It then reads GameState, PlayerPrefs, scene objects or the Engine log. Grade is
 * the shared helper for the grading facts: it sets level 9's targets, matches a chosen number of
 * them and opens the grade popup, so those facts differ only in the match count and the mode.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules the screens rest on: state tables, grading, progress, parsing, look-ups,
/// input blocking and tool rules.</summary>
public class RuleTests
{
    [Fact]
    public void SubjectsCharactersAndLooksFollowTheTables() => Fresh.Run(() =>
    {
        State.SetSubject(GameState.Subject.Cotton);
        // Cotton is expected to map to index 3, name "Cotton" and letter "C", and index 2 to
        // "Soft" and "S", so each subject is read both by value and by index.
        Assert.Equal((3, "Cotton", "C"), (State.GetSubjectIndex(), State.GetSubjectStr(), State.GetSubjectChar()));
        Assert.Equal(("Soft", "S"), (State.GetSubjectStrByIndex(2), State.GetSubjectCharByIndex(2)));
        State.SetMatchInitIndexs(GameState.Charater.Charater4);
        Assert.Equal((4, 3, 21), (State.GetMatchInitIndex(GameState.MatchType.Hair_right_style),
            State.GetMatchInitIndex(GameState.MatchType.Hair_right_type), State.GetMatchInitIndex(GameState.MatchType.Hair_front_color)));
        State.SetSubject(GameState.Subject.Hard);
        // The subject switches to Hard before initial indexes are copied into the custom ones, and
        // the expected left-hair subject of 1 comes after that switch.
        State.SetMatchCustomIndexsSameToInitIndexs();
        Assert.Equal(1, State.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject));
        Assert.Equal(GameState.None, State.GetMatchCustomIndex(GameState.MatchType.Hair_front_style));
        State.SetTargetIndexs(GameState.Level.Level18);
        Assert.Equal(23, State.GetTargetIndex(GameState.MatchType.Hair_left_color));
        Assert.Equal(5, State.GetTargetIndex(GameState.MatchType.Hair_decoration));
        // A part that level 18 does not ask for reads back as GameState.None, not as zero.
        Assert.Equal(GameState.None, State.GetTargetIndex(GameState.MatchType.Makeup_eyebrow));
    });

    /// <summary>
    /// Builds a graded run for level 9: each asked part gets its target index if it is among the
    /// first matched parts, and otherwise the target plus one, so it misses.
    /// </summary>
    static void Grade(int matched, GameState.Mode mode = GameState.Mode.Level)
    {
        State.SetMode(mode);
        State.SetLevel(GameState.Level.Level9);
        State.SetTargetIndexs(State.GetLevel());
        // Only parts whose target is not None count as asked; their order follows the MatchType
        // enum values, which decides which parts match.
        var asked = System.Enum.GetValues<GameState.MatchType>().Where(t => State.GetTargetIndex(t) != GameState.None).ToList();
        // With matched 5, the first five asked parts copy their target and every later one is off
        // by one; a count above the asked total, as in the free-mode fact, matches them all.
        for (int i = 0; i < asked.Count; i++) State.SetMatchCustomIndex(asked[i], State.GetTargetIndex(asked[i]) + (i < matched ? 0 : 1));
        BasePopUp.Show<GradePopupController>("GradePopup", null);
    }

    [Fact]
    public void GradeStarsFollowTheLevelPickerThresholds() => Fresh.Run(() =>
    {
        Start("Story");
        Grade(5);
        // Five matches are expected to fail and to leave soft-level progress at zero, while six
        // give one star and raise it to 3.
        Assert.Equal("sound VO/28-fail", Engine.log.Last());
        Assert.Equal(0, UnlockManager.GetSoftLevelDone());
        Grade(6);
        Assert.Equal("sound VO/25-one star", Engine.log.Last());
        Assert.Equal(3, UnlockManager.GetSoftLevelDone());
        Grade(9);
        Assert.Equal("sound VO/26-two stars", Engine.log.Last());
        Grade(7);
        // Level 9's saved score is read after the seven-match grade that follows the two-star one,
        // and map progress is still zero after all these grades.
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("Level_score_9"));
        Assert.Equal(0, UnlockManager.GetMapDone());
    });

    [Fact]
    public void FreeModeIsNotGraded() => Fresh.Run(() =>
    {
        Start("Story");
        // In free mode no score key is written, and the last logged sound is the popup opening
        // rather than a star or fail voice.
        Grade(12, GameState.Mode.Free);
        Assert.False(PlayerPrefs.HasKey("Level_score_9"));
        Assert.Equal("sound Sound/popup_open", Engine.log.Last());
    });

    [Fact]
    public void ProgressOnlyGrowsAndOnlyAPurchaseUnlocks() => Fresh.Run(() =>
    {
        UnlockManager.SaveLevelDone(1, 4);
        // The lower level count and lower map count saved second must not lower the earlier
        // values, so the readbacks stay 4 and 2.
        UnlockManager.SaveLevelDone(1, 2);
        UnlockManager.SaveMapDone(2);
        UnlockManager.SaveMapDone(1);
        Assert.Equal((4, 2), (UnlockManager.GetHardLevelDone(), UnlockManager.GetMapDone()));
        // Writing the purchase preference directly must not count as buying: neither the full
        // version nor the soft map scene unlocks.
        PlayerPrefs.SetInt("Purchased_Full_Level", 1);
        Assert.False(UnlockManager.instance.GetUnlockFullVersion());
        Assert.False(UnlockManager.instance.GetMapSceneUnlockStatus("map_soft"));
    });

    [Fact]
    public void CsvKeepsQuotedCommasQuotesAndLineBreaks() => Fresh.Run(() =>
    {
        // Mixes a CRLF and a bare LF record break, a quoted comma, doubled quotes, a quoted line
        // break and trailing empty fields, so all must survive decoding.
        var records = CSV.Decode("1,a,\"x, \"\"y\"\"\"\r\n2,b,\"two\nlines\"\n3,,");
        Assert.Equal(new[] { "1", "a", "x, \"y\"" }, records[0]);
        Assert.Equal(new[] { "2", "b", "two\nlines" }, records[1]);
        // Two trailing commas give two empty fields, and no extra record comes after the last
        // line.
        Assert.Equal(new[] { "3", "", "" }, records[2]);
        Assert.Equal(3, records.Count);
    });

    [Fact]
    public void KitsFindChildrenAndPickDistinctNumbers() => Fresh.Run(() =>
    {
        var root = new GameObject("Root").transform;
        var scene = new GameObject("Dressup").transform;
        scene.SetParent(root);
        var deep = new GameObject("Deep").transform;
        deep.SetParent(scene);
        new GameObject("Hair").transform.SetParent(deep);
        // A second child named "Dressup", added after the first, is the one findChild is expected
        // to return.
        var saved = new GameObject("Dressup").transform;
        saved.SetParent(root);
        Assert.Same(saved, root.findChild("Dressup"));
        // The "->" path starts at "Deep", which sits under the first Dressup, so the lookup must
        // search below direct children.
        Assert.Equal("Hair", TransformKit.findChild(root, "Deep->Hair").name);
        Assert.Null(TransformKit.findChild(root, "Dressup->Missing"));
        saved.SetLocalPosX(3);
        Assert.Equal(new Vector3(3, 0, 0), saved.localPosition);
        // Asking for four numbers from the range 2 to 5 must return all four values once each, so
        // the bounds are inclusive and picks are distinct.
        var picks = NumberKit.GetNRandomFromZone(4, 2, 5);
        Assert.Equal(new[] { 2, 3, 4, 5 }, picks.OrderBy(n => n));
        // Asking for nine numbers from a three-value range returns only three.
        Assert.Equal(3, NumberKit.GetNRandomFromZone(9, 1, 3).Count);
    });

    [Fact]
    public void BlockLayerStopsClicksAndTapsUntilRemoved() => Fresh.Run(() =>
    {
        Start("SelectMode", 1);
        BlockLayer.Show("BlockLayer2");
        Click("BtnFree", 2);
        // While the block layer is shown the click leaves the scene unchanged; after Remove the
        // same click reaches SelectCharater.
        Assert.Equal("SelectMode", Scene);
        BlockLayer.Remove();
        Click("BtnFree", 2);
        Assert.Equal("SelectCharater", Scene);

        State.SetMode(GameState.Mode.Level);
        Start("Map", 4);
        BlockLayer.Show("BlockLayer2");
        Click("Click_1", 6);
        Assert.Equal("Map", Scene);
        // On the map a blocked level tap must neither change scene nor create a Loading object.
        Assert.Null(Host.Find("Loading"));
    });

    [Fact]
    public void LockedIconsOpenTheShopAndDisabledToolsDoNotDrag() => Fresh.Run(() =>
    {
        Start("Hair", 2);
        Click("BenchNext", 1);
        Click("Decorations", 2);
        // Icon 5 is locked, so the tap opens the IAP popup and leaves the decoration index at
        // None.
        Click("FacepaintIcons/5", 1);
        Assert.True(Logged("popup IapPopup"));
        Assert.Equal(GameState.None, State.GetMatchCustomIndex(GameState.MatchType.Hair_decoration));
        Click("IapPopup/Close", 1);
        // Unlocking contents in code, with no purchase, is enough for the same tap to select
        // decoration 5.
        HairManager.Instance.uiController.UnlockContents();
        Click("FacepaintIcons/5", 1);
        Assert.Equal(5, State.GetMatchCustomIndex(GameState.MatchType.Hair_decoration));

        // The curler takes its tool over while it curls, and a second drag then changes nothing.
        Click("BenchPrev", 1);
        var home = Find("Curler/Target").transform.position;
        Drag("Curler", "rightCollider", 0.5f);
        Drag("Curler", "leftCollider", 8);
        Assert.Equal(home, Find("Curler/Target").transform.position);
        // Only the first, short curl counts: the left side keeps type 1 and the right side gets
        // type 2.
        Assert.Equal((1, 2), (State.GetMatchCustomIndex(GameState.MatchType.Hair_left_type), State.GetMatchCustomIndex(GameState.MatchType.Hair_right_type)));
    });

    [Fact]
    public void PaidShopUnlocksContentsAndHidesItself() => Fresh.Run(() =>
    {
        Start("Makeup", 2);
        Assert.True(Get<ToolIconButton>("BrowIcons/5").m_locked);
        Click("ButtonList", 1);
        Click("ButtonIAP", 1);
        // The plugin is set to answer yes before Buy, so the purchase succeeds.
        PluginManager.Instance.purchaseAnswer = true;
        Click("IapPopup/Buy", 1);
        Assert.True(Logged("ads removed"));
        Assert.False(Find("ButtonIAP").activeSelf);
        // After one purchase the makeup icon unlocks at once, the hair decoration icon is unlocked
        // on a later visit, and the lock image is gone from Charater4.
        Assert.False(Get<ToolIconButton>("BrowIcons/5").m_locked);
        Start("Hair", 2);
        Click("BenchNext", 1);
        Click("Decorations", 2);
        Assert.False(Get<ToolIconButton>("FacepaintIcons/5").m_locked);
        Start("SelectCharater", 1);
        Assert.Null(Find("Charater4").transform.Find("lockImg"));
    });

    [Fact]
    public void NextShowsOnTheBenchesLastPageOnly() => Fresh.Run(() =>
    {
        Start("Hair", 2);
        // ButtonNext is shown only while the bench is on its second page and hides again when
        // paging back.
        Assert.False(Find("ButtonNext").activeSelf);
        Click("BenchNext", 1);
        Assert.True(Find("ButtonNext").activeSelf);
        Click("BenchPrev", 1);
        Assert.False(Find("ButtonNext").activeSelf);
    });

    [Fact]
    public void MusicStopsByItsIdAndEffectsWaitTheirDelay() => Fresh.Run(() =>
    {
        // With the audio preference at zero the listener volume is zero, yet the music source
        // still plays and loops.
        PlayerPrefs.SetInt("audio", 0);
        string id = AudioManager.Instance.PlayMusic("Sound/curl", 1, true, false);
        Assert.Equal(0, AudioListener.volume);
        // The music source is taken as the last AudioSource on the manager, which the stop by
        // returned id must halt.
        var source = AudioManager.Instance.GetComponents<AudioSource>().Last();
        Assert.True(source.isPlaying && source.loop);
        AudioManager.Instance.StopMusicByGUID(id);
        Assert.False(source.isPlaying);
        AudioManager.Instance.PlaySoundEffect("Sound/swish3", 1, 0.5f);
        // A 0.5-second delay keeps the effect out of the log until the engine has run that long.
        Assert.False(Logged("sound Sound/swish3 (muted)"));
        Engine.Run(0.5f);
        Assert.True(Logged("sound Sound/swish3 (muted)"));
    });
}
