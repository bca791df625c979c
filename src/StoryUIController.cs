/*
 * Wires the story menu: once preloaded it runs the menu's Init, and a skip click hides the skip
 * button and clears the dialog pause that StoryViewController waits on.
 */
using UnityEngine;

public class StoryUIController : BaseView
{
    public MenuController m_menu;


    public void Init()
    {
        this.InitMenu();
    }

    void InitMenu()
    {
        this.m_menu.OnPreloaded += () =>
        {
            this.m_menu.Init();
        };

        this.m_menu.OnClickSkipAction += () =>
        {
            // 重置状态
            this.m_menu.SetSkipActive(false);
            StoryManager.Instance.viewController.ResumeDialog();
        };

        this.m_menu.StartPreLoad();
    }
}
