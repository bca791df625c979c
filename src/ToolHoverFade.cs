/*
 * Drives a sprite's alpha from how long it has been hovered, for a caller that calls OnHover once
 * per frame while hovering. Time adds up across calls until it passes m_keepTime, and after that
 * OnHover does nothing until Reset. Progress runs from 0 to 1 in both directions. It is stored,
 * reported through m_progressUpdateAction, and checked against m_finishProgress to fire
 * m_progressFinishAction once.
 */
using UnityEngine;

public class ToolHoverFade
{   
    public SpriteRenderer m_target;
    public float m_keepTime = 4;
    public float m_finishProgress = 0.1f;
    public bool m_isFade = true;
    public System.Action<float> m_progressUpdateAction;
    public System.Action m_progressFinishAction;
    public bool m_isFinish;
    public float m_progress;

    private float m_deltaTimeCount;

    public void Reset()
    {
        // This clears the time and the finish flag, but the sprite's alpha and m_progress keep
        // their values until the next OnHover.
        m_isFinish = false;
        m_deltaTimeCount = 0;
    }

    public void OnHover()
    {
        // Once the accumulated time exceeds m_keepTime, further calls leave the sprite and
        // progress untouched.
        if(m_deltaTimeCount > m_keepTime)
        {
            return;
        }
        
        m_deltaTimeCount += Time.deltaTime;
        Color tempColor = m_target.color;
    
        if(m_isFade)
        {
            // With the default 4 seconds, 1 second of hover gives alpha 0.75 when fading and 0.25
            // when fading in. Progress is 0.25 either way.
            tempColor.a = (m_keepTime - m_deltaTimeCount) / m_keepTime;
        }
        else
        {
            tempColor.a = m_deltaTimeCount / m_keepTime;
        }
        m_target.color = tempColor;

        if(m_isFade)
        {
            m_progress = 1 - tempColor.a;
        }
        else
        {
            m_progress = tempColor.a;
        }


        if(m_progressUpdateAction != null)
        {
            if(m_isFade)
            {
                m_progressUpdateAction(1 - tempColor.a);
            }
            else
            {
                m_progressUpdateAction(tempColor.a);
            }
        }

        bool isFinish = false;
        if(m_isFade)
        {
            // The threshold is the alpha left to go. With the default 0.1, fading finishes below
            // 0.1 alpha and fading in above 0.9.
            isFinish = (tempColor.a < m_finishProgress);
        }
        else
        {
            isFinish = (tempColor.a > 1 - m_finishProgress);
        }

        // m_isFinish limits the finish action to one call until Reset clears it. The flag is set
        // only when an action exists, so an action assigned later can still fire.
        if(isFinish && m_progressFinishAction != null && !m_isFinish)
        {
            m_progressFinishAction();
            m_isFinish = true;
        }
    }
}
