/*
 * Drives the in-game menu list, the story screen's menu, the popups, and the TestEntry and MapTest
 * scenes with clicks by object path. It checks scenes, PlayerPrefs, log lines and GameState. Popup
 * buttons are reached as children of their popup, as in "IapPopup/Buy". The BackToMap and
 * ResetDesign popups are opened in code through BasePopUp.Show, so the test can hook their
 * callbacks before clicking.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The menus and popups, and the test entry screens.</summary>
public class MenuTests
{
    [Fact]
    public void MenuListOpensClosesMutesAndLeadsOn() => Fresh.Run(() =>
    {
        Start("Hair", 2);
        Click("ButtonList", 1);
        Assert.True(Find("ButtonHome").activeSelf);
        Assert.Equal("UI/btn_list_close.png", Get<Image>("ButtonList").sprite.name);
        // Muting is checked in two places: the saved audio pref and AudioListener.volume both drop
        // to 0. The popup sound that follows is logged with "(muted)".
        Click("ButtonAudio", 1);
        Assert.Equal(0, PlayerPrefs.GetInt("audio", 1));
        Assert.Equal(0, AudioListener.volume);
        Click("ButtonRateus", 1);
        Assert.True(Logged("popup RateUsPopUp"));
        Assert.True(Logged("sound Sound/popup_open (muted)"));
        Click("RateUsPopUp/Close", 1);
        Click("ButtonCamera", 1);
        Assert.Equal("Design HairModel", Get<RawImage>("PhotoPopUp/Photo").texture.name);
        Click("PhotoPopUp/Close", 1);
        Click("ButtonIAP", 1);
        // PluginManager's purchaseAnswer is left at its default here. The purchase is expected to
        // log as unpaid and to leave the full version locked.
        Click("IapPopup/Buy", 1);
        Assert.True(Logged("purchase " + GameConfig.gp_full_version + ": unpaid"));
        Click("IapPopup/Close", 1);
        Assert.False(UnlockManager.instance.GetUnlockFullVersion());
        Assert.True(Find("ButtonIAP").activeSelf);
        Click("ButtonList", 1);
        Assert.False(Find("ButtonHome").activeSelf);
        Click("ButtonMap", 2);
        Assert.Equal("SelectMode", Scene);

        Start("Map", 4);
        Click("ButtonList", 1);
        // ButtonHome loads the Home scene, which the host only logs as having no scripts.
        Click("ButtonHome", 2);
        Assert.True(Logged("scene Home has no scripts here"));
    });

    [Fact]
    public void StoryMenuLeavesThroughThePopupAndFinishes() => Fresh.Run(() =>
    {
        Start("Story", 1);
        Click("Btn_camera", 1);
        Assert.True(Logged("popup PhotoPopUp"));
        Click("PhotoPopUp/Close", 1);
        Click("Btn_map", 1);
        Click("LeavePagePopup/No", 2);
        Assert.Equal("Story", Scene);
        Click("Btn_map", 1);
        Click("LeavePagePopup/Yes", 2);
        Assert.Equal("Map", Scene);

        Start("Story", 1);
        var menu = Get<MenuController>("Menu");
        // Called directly on the Menu's MenuController, not through a click. Afterwards Btn_home
        // is hidden and Btn_finish leads to Map.
        menu.ShowFinishButton();
        Assert.False(Find("Btn_home").activeSelf);
        Click("Btn_finish", 2);
        Assert.Equal("Map", Scene);

        Start("Story", 1);
        Click("Btn_home", 2);
        Assert.Equal("SelectMode", Scene);
    });

    [Fact]
    public void BackToMapAndResetPopupsRunTheirCallbacks() => Fresh.Run(() =>
    {
        Start("Story", 1);
        // said collects each callback's word in order. The expected string shows three things: No
        // on BackToMapPopup ran only the error action, Yes ran the right action, and No on
        // ResetDesignPopup ran the callback set with SetRightClickCallback, never the left one.
        string said = "";
        var back = BasePopUp.Show<BackToMapPopupController>("BackToMapPopup", null);
        back.OnClickErrorAction += () => said += "error ";
        Click("BackToMapPopup/No", 2);
        Assert.Equal("Story", Scene);
        back = BasePopUp.Show<BackToMapPopupController>("BackToMapPopup", null);
        back.OnClickRightAction += () => said += "right ";
        Click("BackToMapPopup/Yes", 2);
        Assert.Equal("Map", Scene);

        var reset = BasePopUp.Show<ResetDesignPopupController>("ResetDesignPopup", null);
        reset.SetLeftClickCallback(() => said += "left ");
        reset.SetRightClickCallback(() => said += "rightside ");
        Click("ResetDesignPopup/No", 2);
        Assert.Equal("error right rightside ", said);
        // The popup is expected to be gone once No has closed it.
        Assert.True(reset == null);
    });

    [Fact]
    public void TestEntryButtonsSetTheStateAndOpenHair() => Fresh.Run(() =>
    {
        Start("TestEntry", 1);
        Click("C2S", 1);
        Assert.Equal("Hair", Scene);
        Assert.Equal((GameState.Mode.Free, GameState.Subject.Soft, 2), (State.GetMode(), State.GetSubject(), State.GetCharaterIndex()));
        Assert.Equal((2, 2), (State.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject), State.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject)));

        Start("TestEntry", 1);
        Click("Lv14", 1);
        Assert.Equal((GameState.Mode.Level, GameState.Subject.Cotton, GameState.Level.Level14), (State.GetMode(), State.GetSubject(), State.GetLevel()));
        Assert.Equal(2, State.GetCharaterIndex());

        // MapTest is expected to pass on to Map within its 1.5 seconds.
        Start("MapTest", 1.5f);
        Assert.Equal("Map", Scene);
    });
}
