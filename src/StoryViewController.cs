/*
 * Plays a two-page story on a timer. After about seven seconds it shows skip and sets the menu's
 * pauseDialog flag, then waits until a skip click clears it. It then swaps background 1 for 2,
 * repeats the same pause after six seconds, and finally loads Map.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class StoryViewController : BaseView
{
    // Use this for initialization

    public void Init()
    {
    }

    public void StartGame()
    {
        StartCoroutine(this.StartAnim());
    }

    IEnumerator StartAnim()
    {
        yield return new WaitForSeconds(0.15f);
        yield return new WaitForSeconds(7f);

        // 显示skip
        ShowSkip();

        // pause
        PauseDialog();

        // wait dialog
        while (DialogWaiting())
        {
            // Yielding 0 waits one frame, so the loop checks the flag once per frame until the
            // skip handler clears it.
            yield return 0;
        }


        TransformKit.findChild(transform, "Bg->1").gameObject.SetActive(false);
        TransformKit.findChild(transform, "Bg->2").gameObject.SetActive(true);

        yield return new WaitForSeconds(6f);

        // 显示skip
        ShowSkip();

        // pause
        PauseDialog();

        // wait dialog
        while (DialogWaiting())
        {
            yield return 0;
        }


        Loading.Create("Map", 0f);
    }

    public bool DialogWaiting()
    {
        return StoryManager.Instance.uiController.m_menu.pauseDialog;
    }
    public void PauseDialog()
    {
        StoryManager.Instance.uiController.m_menu.pauseDialog = true;
    }

    public void ResumeDialog()
    {
        StoryManager.Instance.uiController.m_menu.pauseDialog = false;
    }

    public void ShowSkip()
    {
        StoryManager.Instance.uiController.m_menu.ShowSkip(0f);
    }
}
