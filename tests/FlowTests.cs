/*
 * Plays the menu flow the way a player would, through Play's helpers. Each test starts a scene,
 * clicks objects by their path with a stretch of play after each click, and then checks the scene
 * name, GameState and the engine's log. Values a scene depends on, such as the mode, the subject
 * or PlayerPrefs keys, are written before Start, ahead of the scene's loading. Every body runs
 * inside Fresh.Run, so prefs and statics never carry from one test into the next. Start calls
 * within one test do share them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The menu screens: mode, character, map, level and story.</summary>
public class FlowTests
{
    [Fact]
    public void LevelModeOpensMapAndFreeModeOpensCharacters() => Fresh.Run(() =>
    {
        Start("SelectMode", 1);
        Click("BtnLevel", 2);
        Assert.Equal("Map", Scene);
        Assert.Equal(GameState.Mode.Level, State.GetMode());
        Assert.True(Logged("sound VO/map/08-Pick your favorite"));

        // The same GameState carries over from the first Start, because Fresh.Run resets it only
        // between tests. The mode checked next comes from the button each time.
        Start("SelectMode", 1);
        Click("BtnFree", 2);
        Assert.Equal("SelectCharater", Scene);
        Assert.Equal(GameState.Mode.Free, State.GetMode());
    });

    [Fact]
    public void PickedCharacterSetsItsLookAndOpensMap() => Fresh.Run(() =>
    {
        Start("SelectCharater", 1);
        Click("Charater3", 2);
        Assert.Equal("Map", Scene);
        Assert.Equal(3, State.GetCharaterIndex());
        Assert.Equal(3, State.GetMatchInitIndex(GameState.MatchType.Hair_left_style));
        Assert.Equal(7, State.GetMatchInitIndex(GameState.MatchType.Hair_right_color));
        Assert.True(Logged("sound VO/characters/06-Jossie"));
    });

    [Fact]
    public void LockedCharacterOpensTheShopUntilBought() => Fresh.Run(() =>
    {
        PlayerPrefs.SetInt("Unlocked_ui_Charater4", 1);
        Start("SelectCharater", 1);
        Click("Charater4", 1);
        Assert.Equal("SelectCharater", Scene);
        Assert.True(Logged("popup IapPopup"));
        // Set before Buy so the purchase goes through. MenuTests leaves it at its default and
        // expects the purchase to be unpaid.
        PluginManager.Instance.purchaseAnswer = true;
        Click("IapPopup/Buy", 1);
        Assert.True(UnlockManager.instance.GetUnlockFullVersion());
        // Once the full version is bought, the lockImg child is gone, and the next tap on the same
        // character goes on to Map.
        Assert.Null(Find("Charater4").transform.Find("lockImg"));
        Click("Charater4", 2);
        Assert.Equal(4, State.GetCharaterIndex());
        Assert.Equal("Map", Scene);
    });

    [Fact]
    public void MapLandOpensLevelsInLevelModeAndHairInFreeMode() => Fresh.Run(() =>
    {
        // The mode is written to GameState before Start, so it is already in place when the map
        // loads.
        State.SetMode(GameState.Mode.Level);
        Start("Map", 4);
        Click("Click_1", 6);
        Assert.Equal("SelectLevel", Scene);
        Assert.Equal(GameState.Subject.Hard, State.GetSubject());
        Assert.Equal(1, UnlockManager.currentMap);

        // LandsNotReachedAreGreyAndCannotBeTapped sets no MapDone and finds Click_3's collider off
        // in Level mode. This run sets MapDone to 2 first and reaches Hair through Click_3 in Free
        // mode.
        PlayerPrefs.SetInt("MapDone", 2);
        State.SetMode(GameState.Mode.Free);
        Start("Map", 8);
        Assert.True(Find("BtnCharacter").activeSelf);
        Click("Click_3", 6);
        Assert.Equal("Hair", Scene);
        Assert.Equal(GameState.Subject.Cotton, State.GetSubject());
        Assert.Equal(3, State.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject));
    });

    [Fact]
    public void LandsNotReachedAreGreyAndCannotBeTapped() => Fresh.Run(() =>
    {
        State.SetMode(GameState.Mode.Level);
        Start("Map", 8);
        Assert.Equal(Color.white, Get<SpriteRenderer>("Star1").color);
        Assert.NotEqual(Color.white, Get<SpriteRenderer>("Star3").color);
        // With the collider off, the tap lands on nothing that acts, so the scene stays Map.
        Assert.False(Get<BoxCollider2D>("Click_3").enabled);
        Click("Click_3", 6);
        Assert.Equal("Map", Scene);
    });

    [Fact]
    public void MapCharacterButtonOpensCharacters() => Fresh.Run(() =>
    {
        State.SetMode(GameState.Mode.Free);
        Start("Map", 4);
        Click("BtnCharacter", 1);
        Assert.Equal("SelectCharater", Scene);
    });

    [Fact]
    public void VideoLockOpensTheLandAfterTheVideo() => Fresh.Run(() =>
    {
        PlayerPrefs.SetInt("MapDone", 1);
        State.SetMode(GameState.Mode.Level);
        Start("Map", 4);
        Assert.NotNull(Find("Click_2/lockImg"));
        // The first tap on a video-locked land opens IapPopup in place of loading SelectLevel.
        // Only after the video does the same tap lead on.
        Click("Click_2", 1);
        Assert.Equal("Map", Scene);
        Click("IapPopup/Video", 1);
        Assert.True(Logged("video map_soft watched to its end"));
        Assert.True(UnlockManager.instance.GetMapSceneUnlockStatus("map_soft"));
        Assert.Null(Find("Click_2").transform.Find("lockImg"));
        Click("Click_2", 6);
        Assert.Equal("SelectLevel", Scene);
        Assert.Equal(GameState.Subject.Soft, State.GetSubject());
    });

    [Fact]
    public void PickedLevelSetsItsCharacterAndTargetAndOpensHair() => Fresh.Run(() =>
    {
        State.SetMode(GameState.Mode.Level);
        State.SetSubject(GameState.Subject.Soft);
        PlayerPrefs.SetInt("LevelDone_2", 1);
        PlayerPrefs.SetFloat("Level_score_7", 0.77f);
        Start("SelectLevel", 1);
        // Level_score_7 at 0.77 is expected to light two stars on Level1 but not three. Level3
        // takes no taps while Level2 does.
        Assert.True(Find("Level1/Star/2").activeSelf);
        Assert.False(Find("Level1/Star/3").activeSelf);
        Assert.False(Get<Image>("Level3").raycastTarget);
        Click("Level3", 1);
        Assert.Equal("SelectLevel", Scene);
        Click("Level2", 2);
        Assert.Equal("Hair", Scene);
        Assert.Equal(GameState.Level.Level8, State.GetLevel());
        Assert.Equal(3, State.GetCharaterIndex());
        Assert.Equal(2, State.GetTargetIndex(GameState.MatchType.Hair_left_style));
        Assert.Equal(2, State.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject));
    });

    [Fact]
    public void StoryPlaysBothPagesWithSkipThenOpensMap() => Fresh.Run(() =>
    {
        // The second skip comes 7.5 + 1 + 6.5 = 15 s after loading. By then page 2 has run long
        // enough for the skip to leave for Map.
        Start("Story", 7.5f);
        Assert.True(Find("Btn_skip").activeSelf);
        Assert.True(Find("Bg/1").activeSelf);
        Click("Btn_skip", 1);
        Assert.True(Find("Bg/2").activeSelf);
        Assert.False(Find("Bg/1").activeSelf);
        Wait(6.5f);
        Click("Btn_skip", 1);
        Assert.Equal("Map", Scene);
    });
}
