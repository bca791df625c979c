/*
 * Drives the hair-styling screen's UI: it sets the menu buttons for the game mode, loads and wires
 * a decoration icon panel, and slides bench tools in and out with DOTween. It also runs one
 * sliding second bar that shows a single icon panel at a time. Icon clicks go to HairManager's
 * view controller. Panels are moved under secondContent when shown and parked back under this
 * transform when replaced. m_curBarShowing is the state shared by the show and hide paths.
 * Completion flags in m_itemFinishs trigger the level-done call once the first five are all set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HairUIController : BaseView
{
    #region Public members
    public MenuListController m_menuList;
    public Transform m_bench;
    public Transform m_makeupBench;
    public Transform m_secondBar;
    public RectTransform secondContent;
    public RectTransform m_Lv4BrowIcons;
    public RectTransform m_eyeIcons;
    public RectTransform m_eyelashIcons;
    public RectTransform m_Lv4BlushIcons;
    public RectTransform m_Lv4FacePaintIcons;
    RectTransform m_hairDecorationIcons;
    public RectTransform m_hairFrontIcons;
    public RectTransform m_hairFrontColorfulIcons;
    #endregion

    #region Tool
    [Header ("Tool")]     
    public Transform    m_scissorTool;
    public Transform    m_straightenTool;
    public Transform    m_curlerTool;
    public Transform    m_colorTool;
    public ToolBench    m_toolBench;
    #endregion

    #region Member
    /// <summary>
    /// MarkItemFinish reads entries 0 to 4 directly, so this array needs at least five entries.
    /// </summary>
    public bool[] m_itemFinishs;         // All items marked to finish destory this level
    #endregion


    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init()
    {
        // Any other mode leaves the back and finish buttons as they are.
        switch (GameState.Instance.GetMode()) 
        {
            case GameState.Mode.Free:
                m_menuList.ShowBackBtn(false);
                m_menuList.ShowFinishBtn(true);
                break;

            case GameState.Mode.Level:
                m_menuList.ShowBackBtn(false);
                m_menuList.ShowFinishBtn(false);
                break;
        }

        // ============================== Shared Materials ==============================
        var resPath = StringKit.CombineString
               (
                   new string[]
            {
                "HairDecorationIcons_", GameState.Instance.GetSubjectChar()
            }
               );
        // The resource name is "HairDecorationIcons_" followed by the subject character, so each
        // subject loads its own decoration panel.
        var prefab = UnityEngine.Object.Instantiate(Resources.Load<RectTransform>(resPath));
        if (prefab)
        {
            prefab.SetParent(transform);
            // An x of 1270 keeps the panel off to the side until ShowSecondBar moves it into
            // secondContent.
            prefab.localPosition = new Vector3(1270, 0, 0);
            prefab.localScale = Vector3.one;
            prefab.name = "FacepaintIcons";

            // This is the only place the field is assigned, so OnDecorationIconsShow and
            // UnlockContents depend on Init having run and the load having succeeded.
            m_hairDecorationIcons = prefab;
            var toolBtns = m_hairDecorationIcons.GetComponentsInChildren<ToolIconButton>();
            for (int i = 0; i < toolBtns.Length; i++)
            {
                ToolIconButton iBtn = toolBtns[i];
                // iBtn is declared inside the loop, so each lambda captures its own button and not
                // the last one.
                iBtn.onClickEvent.AddListener(() => { OnDecorationClick(iBtn.transform); });
            }
        }
    }

    /// <summary>
    /// Shows the menu.
    /// </summary>
    public void ShowMenu()
    {
        
    }


    public void OnFinish ()
	{
		// Do Nothing;
	}

	public void OnNextBtnClick ()
	{
		GameAudio.Instance.PlayNextButton ();
		// The current look is saved before loading "Makeup" starts, so the next scene can pick it
		// up.
		HairManager.Instance.viewController.Save ();
        Loading.Create("Makeup", 0.5f);
    }



    public void OnChangePage(UnityEngine.UI.PageView pageView)
    {
        GameAudio.Instance.PlayBenchChangePage();
        HideSecondBar();

        // The next button appears only on the last page, when currentPage equals totalPage.
        if (pageView.currentPage == pageView.totalPage)
        {
            m_menuList.ShowNextBtn(true);
        }
        else
        {
            m_menuList.ShowNextBtn(false);
        }
    }


    #region List Functions
    /// <summary>
    /// Marks the item finish.
    /// </summary>
    /// <returns>The item finish.</returns>
    /// <param name="index">Index.</param>
    public void MarkItemFinish(int index)
    {
        if (index < 0 || index >= m_itemFinishs.Length)
        {
            return;
        }

        m_itemFinishs[index] = true;

        // Once all five flags are true, every later call runs the callback again. Marking an index
        // twice is harmless.
        if (m_itemFinishs[0] &&
            m_itemFinishs[1] &&
            m_itemFinishs[2] &&
            m_itemFinishs[3] &&
            m_itemFinishs[4])
        {
            MarkItemFinishCallBack();
        }

    }

    /// <summary>
    /// This flag keeps the particle to a single play for the component's lifetime, even though
    /// MarkLevelDone runs on each qualifying mark.
    /// </summary>
    bool m_hadPlayLevelParticleDone = false;
    private void MarkItemFinishCallBack()
    {
        HairManager.Instance.MarkLevelDone();
        // On Level Done
        if (!m_hadPlayLevelParticleDone)
        {
            HairManager.Instance.levelfinishParticle.Play();
            m_hadPlayLevelParticleDone = true;
        }
    }
    #endregion

    public void ShowBenchToolAndHideOther(string showToolName, string hideToolName)
    {
        var showTool = TransformKit.findChild(m_bench, showToolName);
        var hideTool = TransformKit.findChild(m_bench, hideToolName);
        
        if (hideTool)
        {
            hideTool.gameObject.SetActive(false);
        }

        if (showTool) 
        {
            showTool.gameObject.SetActive(true);

            var startPosY = showTool.localPosition.y;
            // The tool drops 220 units below its resting y and then tweens back up over 0.4s, for
            // example from y=0 to -220 and back to 0.
            TransformKit.SetLocalPosY(showTool, startPosY - 220);
            showTool.DOLocalMoveY(startPosY, 0.4f);
        }
    }

    public void HideBenchTool(string hideToolName)
    {
        var hideTool = TransformKit.findChild(m_bench, hideToolName);
        if (hideTool)
        {
            // The tool is activated and pushed 500 units right over 1s but is not deactivated.
            // Each call measures from the current x, so repeated calls push it further.
            hideTool.gameObject.SetActive(true);
            var start = hideTool.localPosition.x;
            hideTool.DOLocalMoveX(start + 500, 1f);
        }
    }

    public void ShowSpaBenchRightTool(string showToolName, bool isShow)
    {
        var showTool = TransformKit.findChild(m_bench, showToolName);

        // Killing any running tween first stops an earlier show or hide from fighting the new one.
        showTool.DOKill();

        // 220 is the on-screen x and 1000 the off-screen x. Ease.InBack pulls slightly back before
        // moving.
        var targetPosX = isShow ? 220f : 1000f;

        showTool.DOLocalMoveX(targetPosX, 0.6f)
                    .SetEase(Ease.InBack);
    }

    public void ShowToolFinishTick(Transform tf)
    {
        m_toolBench.ShowToolFinishTick(tf);
        CheckAllToolFinish();
    }

    private void CheckAllToolFinish()
    {
    }


    public void ShowSpaBenchTool(string showToolName, string hideToolName)
    {
        var showTool = TransformKit.findChild(m_bench, showToolName);
        var hideTool = TransformKit.findChild(m_bench, hideToolName);

        if (hideTool)
        {
            hideTool.gameObject.SetActive(false);
        }
        // Unlike ShowBenchToolAndHideOther, this method needs the show tool to exist.
        showTool.gameObject.SetActive(true);

        var startPosY = showTool.localPosition.y;
        TransformKit.SetLocalPosY(showTool, startPosY - 220);
        showTool.DOLocalMoveY(startPosY, 0.4f);
    }

    /// <summary>
    /// This runs as a coroutine. After 0.6s the old bench sinks to y=-200 and is destroyed. The
    /// makeup bench then starts at -200 and rises to 100.
    /// </summary>
    public IEnumerator SwitchMakeup()
    {
        yield return new WaitForSeconds(0.6f);
        var bench = TransformKit.findChild(transform, "Bench");
        var makeupBench = TransformKit.findChild(transform, "MakeupBench");

        // From down to up
        yield return bench.GetComponent<RectTransform>().DOAnchorPosY(-200, 0.4f).WaitForCompletion();
        DestroyImmediate(bench.gameObject);
        makeupBench.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -200);
        makeupBench.gameObject.SetActive(true);
        yield return makeupBench.GetComponent<RectTransform>().DOAnchorPosY(100, 0.4f).SetEase(Ease.InBack).WaitForCompletion();
    }

    public void OnMakeupBenchItemClick(Transform tf)
    {
        // Item names must parse as integers. Cases 2 and 4 do nothing.
        switch (int.Parse(tf.name))
        {
            case 1:
                ShowSecondBar(m_Lv4BrowIcons);
                break;
            case 2:
                break;
            case 3:
                ShowSecondBar(m_Lv4BlushIcons);
                // Only the flags are set here; no voice is played in this method.
                if (!m_hadPlayBlushVoice)
                {
                    m_hadPlayBlushVoice = true;
                }
                break;
            case 4:
                break;
            case 5:
                ShowSecondBar(m_Lv4FacePaintIcons);
                if (!m_hadPlayFacePaintVoice)
                {
                    m_hadPlayFacePaintVoice = true;
                }
                break;
            default:
                break;
        }
    }



    /// <summary>
    /// This holds the panel shown or being shown. ShowSecondBar compares against it to ignore
    /// repeat requests.
    /// </summary>
    RectTransform m_curBarShowing;     // current bar showing on second bar
    bool m_hadPlayBlushVoice;
    bool m_hadPlayFacePaintVoice;

    public void ShowSecondBar(RectTransform bar)
    {
        // The guard only works once the field has been set, which happens after the 0.15s delay.
        // Two quick clicks within that window can start two show coroutines.
        if (m_curBarShowing == bar)
        {
            return;
        }

        StartCoroutine(ShowSecondBarAnim(bar));
    }

    IEnumerator ShowSecondBarAnim(RectTransform bar)
    {
        yield return new WaitForSeconds(0.15f);

        // Switching panels first runs the full hide (0.15s wait plus a 0.4s slide) before the new
        // panel appears.
        if (m_curBarShowing != bar)
        {
            yield return StartCoroutine(HideSecondBarAnim());
        }

        GameAudio.Instance.PlaySidebar();

        m_curBarShowing = bar;

        m_secondBar.DOKill();
        m_secondBar.gameObject.SetActive(true);

        // The previous panel is parked before the new one is placed under secondContent.
        ClearSecondBarContent();

        bar.gameObject.SetActive(true);
        bar.SetParent(secondContent);
        bar.localScale = Vector3.one;
        // The panel starts 30% of its height above its rest position and later bounces down to
        // y=0. For a height of 400 it starts at y=120.
        bar.anchoredPosition = new Vector2(0, bar.sizeDelta.y * 0.3f);

        // Resize secondContent to fit bar
        secondContent.sizeDelta = new Vector2(secondContent.sizeDelta.x, bar.sizeDelta.y);
        secondContent.anchoredPosition = Vector2.zero;

        // x=-100 is the visible position; HideSecondBarAnim slides it to 103.
        yield return m_secondBar.GetComponent<RectTransform>().DOAnchorPosX(-100f, 0.4f).WaitForCompletion();

        bar.DOKill();
        bar.DOAnchorPosY(0, 1).SetDelay(0.1f).SetEase(Ease.OutBack);
    }

    private void ClearSecondBarContent()
    {
        // Only the first child is moved, because the bar holds one panel at a time. Parking it at
        // (2000, 2000) and deactivating it keeps it for reuse.
        if (secondContent.childCount > 0)
        {
            var content = secondContent.GetChild(0) as RectTransform;
            content.SetParent(transform);
            content.anchoredPosition = new Vector2(2000, 2000);
            content.gameObject.SetActive(false);
        }
    }

    public void HideSecondBar()
    {
        // The field is cleared at once so a following ShowSecondBar for the same panel is not
        // ignored.
        m_curBarShowing = null;
        StartCoroutine(HideSecondBarAnim());
    }

    IEnumerator HideSecondBarAnim()
    {
        yield return new WaitForSeconds(0.15f);
        m_secondBar.DOKill();
        yield return m_secondBar.GetComponent<RectTransform>().DOAnchorPosX(103f, 0.4f).WaitForCompletion();
        m_secondBar.gameObject.SetActive(false);
    }

    public void OnHairFrontIconsShow()
    {
        // When the front hair color is the colorful index, the colorful panel is shown as it is.
        // Otherwise the plain panel is shown and tinted with the chosen hair color.
        if (GameState.colorfulIndex == GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_front_color))
        {
            ShowSecondBar(m_hairFrontColorfulIcons);
        }
        else
        {
            ShowSecondBar(m_hairFrontIcons);
            
            // Sync color to icons
            int colorIndex = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_front_color);
            Color color = ConfigGameColor.Instance.GetHairColor(colorIndex);
            
            HairFrontListSetColor(color);
        }
    }

    public void OnHairFrontIconClick(Transform tf)
    {
        GameAudio.Instance.PlayRandomSound ();
        HairManager.Instance.viewController.OnHairFrontIconClick(tf);
    }

    public void HairFrontListSetColor(Color color)
    {
        // Enumerating a Transform walks its direct children. The child named "0" is skipped and
        // keeps its own colors. Every other child needs "Icon" and "Select" children with Image
        // components.
        foreach (var item in m_hairFrontIcons)
        {
            if ((item as Transform).name != "0")
            {
                var img = (item as Transform).FindChild("Icon").GetComponent<Image>();
                var select = (item as Transform).FindChild("Select").GetComponent<Image>();

                img.color = color;
                select.color = color;
            }
        }
    }

    public void OnDecorationIconsShow()
    {
        GameAudio.Instance.PlayToolPickup();
        ShowSecondBar(m_hairDecorationIcons);

        GameAudio.Instance.PlayVO(7);
    }

    public void OnDecorationClick(Transform tf)
    {
		GameAudio.Instance.PlayRandomSound ();
        // The button's name is parsed as the decoration index passed to the view controller.
        int index = int.Parse(tf.name);
        HairManager.Instance.viewController.OnDecorationClick(index);
    }


    #region Unlock Functions
    public void UnlockLevels()
    {
        
    }

    public void UnlockContents()
    {
        UnlockToolIcons(m_hairDecorationIcons);
        UnlockToolIcons(m_hairFrontIcons);
        UnlockToolIcons(m_hairFrontColorfulIcons);
    }


    private void UnlockToolIcons(Transform icons)
    {
        // The null check covers the decoration panel when Init did not load it.
        if (icons)
        {
            // Passing true includes inactive children, so parked panels are unlocked too.
            var menuIcons = icons.GetComponentsInChildren<ToolIconButton>(true);
            foreach (var item in menuIcons)
            {
                item.Unlock(false);
            }

        }
    }
    #endregion
}
