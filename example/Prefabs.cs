// The prefabs that the scripts load by name: popups, icon bars, the tick, the particle, the block
// layer and the loading screen. Their buttons store their calls as a prefab does, so each copy
// calls its own popup.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Stage;

/// <summary>
/// Registers a factory with the engine for each prefab name, so every load builds a new object tree
/// from code. Popups go through one builder that adds the controller to a full-screen root before
/// the content callback runs, so the callback can fill that controller's fields and bind its
/// buttons to it. The icon-bar prefabs reuse Scenes.IconBar, one per bar kind and letter.
/// </summary>
static class Prefabs
{
    public static void Register()
    {
        Engine.RegisterPrefab("Loading", () =>
        {
            var root = Rect("Loading", null, 0, 0, Screen.width, Screen.height);
            root.localScale = Vector3.one * 0.01f;
            root.gameObject.AddComponent<Canvas>().sortingOrder = 100;
            root.gameObject.AddComponent<Loading>();
            // Large enough to cover the screen wherever the camera has moved.
            Img("Cover", root, 0, 0, 100000, 100000);
            return root.gameObject;
        });
        Engine.RegisterPrefab("BlockLayer2", () =>
        {
            var layer = Img("BlockLayer2", null, 0, 0, Screen.width, Screen.height);
            layer.gameObject.AddComponent<BlockLayer>();
            return layer.gameObject;
        });
        Engine.RegisterPrefab("ToolFinishTick", () =>
        {
            var tick = Img("ToolFinishTick", null, 40, -40, 40, 40, false);
            tick.gameObject.AddComponent<ToolFinishTickController>();
            return tick.gameObject;
        });
        Engine.RegisterPrefab("IconParticle", () => Particle("IconParticle", null).gameObject);

        Popup<HairStylePopupController>("HairStylePopup", (popup, t) =>
        {
            // Eighteen style buttons named 1 to 18 in rows of six: button i takes column (i-1)%6
            // and row (i-1)/6, so button 7 sits at x -250, y 0, and each passes its own number to
            // OnItemClick.
            for (int i = 1; i <= 18; i++)
                Btn(i.ToString(), t, -250 + 100 * ((i - 1) % 6), 100 - 100 * ((i - 1) / 6), popup, "OnItemClick", i);
        });
        Popup<HairColorPopupController>("HairColorPopup", (popup, t) =>
        {
            // Colour buttons count from 0 in rows of nine: button 10 is column 1, row 1, at x
            // -300, y 50, and passes 10.
            for (int i = 0; i <= 35; i++)
                Btn(i.ToString(), t, -400 + 100 * (i % 9), 150 - 100 * (i / 9), popup, "OnItemClick", i);
        });
        Popup<GradePopupController>("GradePopup", (popup, t) =>
        {
            popup.m_design = Ui<RawImage>("Design", t, 0, 50, 300, 400);
            var stars = Rect("Stars", t, 0, 280);
            // Three stars, 80 apart around the middle: i = 1, 2, 3 give x -80, 0 and 80; all start
            // inactive.
            popup.m_stars = Enumerable.Range(1, 3).Select(i => Img(i.ToString(), stars, 80 * i - 160, 0, 60, 60, false).gameObject).ToArray();
            foreach (var star in popup.m_stars) star.SetActive(false);
            Btn("Ok", t, 0, -250, popup, "OnClickOk");
        }, false);
        // One builder serves two popups: Popup infers its type from this delegate, so
        // LeavePagePopup also gets a ResetDesignPopupController, with Yes passing 0 and No passing
        // 1.
        Action<ResetDesignPopupController, Transform> yesNo = (popup, t) =>
        {
            popup.m_text = Img("Text", t, 0, 100, 400, 100, false);
            Btn("Yes", t, -150, -100, popup, "OnItemClick", 0);
            Btn("No", t, 150, -100, popup, "OnItemClick", 1);
        };
        Popup("LeavePagePopup", yesNo, false);
        Popup("ResetDesignPopup", yesNo, false);
        Popup<BackToMapPopupController>("BackToMapPopup", (popup, t) =>
        {
            popup.bg = Img("Bg", t, 0, 0, 500, 400, false);
            popup.btnYes = Btn("Yes", t, -150, -100, popup, "OnClickRight");
            popup.btnNo = Btn("No", t, 150, -100, popup, "OnClickError");
        }, false);
        Popup<PhotoPopUp>("PhotoPopUp", (popup, t) => popup.m_photo = Ui<RawImage>("Photo", t, 0, 0, 500, 600));
        Popup<RateUsPopUp>("RateUsPopUp", (popup, t) => { });
        Popup<IapPopup>("IapPopup", (popup, t) =>
        {
            Btn("Buy", t, 0, 0, popup, "OnClickBuy");
            popup.m_btnVideo = Btn("Video", t, 0, -100, popup, "OnClickVideo").gameObject;
            popup.m_btnVideo.SetActive(false);
        });

        // Fifteen prefabs, five bars for each of three letters; foreach variables are new on each
        // pass, so each factory keeps its own name. Each bar has six icons, no handler and no
        // tint, and its last icon is locked.
        foreach (var letter in new[] { "H", "S", "C" })
            foreach (var bar in new[] { "HairDecorationIcons_", "BrowIcons_", "EyelashIcons_", "EyeshadowIcons_", "FacepaintIcons_" })
                Engine.RegisterPrefab(bar + letter, () => Scenes.IconBar(bar + letter, null, 6, null, false, 1).gameObject);
    }

    /// <summary>A popup: a full-screen backdrop that takes the pointer, its content and a close
    /// button unless the popup closes through its own buttons.</summary>
    static void Popup<T>(string name, Action<T, Transform> content, bool closeButton = true) where T : BasePopUp
    {
        Engine.RegisterPrefab(name, () =>
        {
            var root = Img(name, null, 0, 0, Screen.width, Screen.height);
            var popup = root.gameObject.AddComponent<T>();
            content(popup, root.transform);
            // The close button sits at (400, 300) and calls the popup's Close by name.
            if (closeButton) Btn("Close", root.transform, 400, 300, popup, "Close");
            return root.gameObject;
        });
    }
}
