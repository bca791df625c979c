/*
 * A two-button popup that runs a caller-set action for the left or right button and then closes.
 * Awake points the static Instance at the most recently awakened popup.
 */
using System;
using UnityEngine;

public class ResetDesignPopupController : BasePopUp
{
    public static ResetDesignPopupController Instance;

    public Action leftClickCallBack;
    public Action rightClickCallBack;

    public UnityEngine.UI.Image m_text;

    public int m_popType = 0;
    private void Awake()
    {
        Instance=this;
    }

    public void SetLeftClickCallback(Action callback)
    {
        leftClickCallBack = callback;
    }

    public void SetRightClickCallback(Action callback)
    {
        rightClickCallBack = callback;
    }
    
    /// <summary>
    /// Index 0 runs the left callback and any other index runs the right one. Close runs in every
    /// case, even when no callback is set.
    /// </summary>
    public void OnItemClick(int index)
    {
        if (index == 0)
        {
            if (leftClickCallBack != null)
            {
                leftClickCallBack();
            }
        }else
        {
            if(rightClickCallBack != null)
            {
                rightClickCallBack();
            }
        }
        Close();
    }
}
