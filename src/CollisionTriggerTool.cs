using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A salon tool dragged over the model. While it is dragged, an arrow shows on each of its targets;
/// over one of its colliders it raises the hover event once per entry, with currentCollider set.
/// The drag ends when the pointer lets go, and the tool goes back, or when its action takes it
/// over (SetDragEnable(false)), and the action sends it back.
/// </summary>
public class CollisionTriggerTool : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [System.Serializable]
    public class ToolEvent : UnityEvent<CollisionTriggerTool> { }

    public Collider2D[] colliders = new Collider2D[0];
    public Transform[] draggingTips = new Transform[0];
    public UGUIDrag drager;
    public Collider2D currentCollider;

    public ToolEvent onDragStart = new ToolEvent();
    public ToolEvent onHover = new ToolEvent();
    public ToolEvent onDragEnd = new ToolEvent();
    /// <summary>
    /// Raised when the tool's action has changed the look: a hair tool's action on its target is
    /// done, or a makeup tool has painted its canvas.
    /// </summary>
    public ToolEvent onActionDone = new ToolEvent();

    bool m_dragging;
    Collider2D m_over;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!enabled || !drager.enabled)
        {
            return;
        }
        m_dragging = true;
        m_over = null;
        currentCollider = null;
        ShowTips(true);
        onDragStart.Invoke(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_dragging)
        {
            return;
        }
        Collider2D over = null;
        foreach (Collider2D collider in colliders)
        {
            if (collider != null && collider.enabled && collider.gameObject.activeInHierarchy && collider.OverlapPoint(drager.dragTarget.position))
            {
                over = collider;
                break;
            }
        }
        if (over != null && over != m_over)
        {
            currentCollider = over;
            m_over = over;
            onHover.Invoke(this);
        }
        else if (over == null)
        {
            m_over = null;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (EndDrag())
        {
            BackPosition();
        }
    }

    bool EndDrag()
    {
        if (!m_dragging)
        {
            return false;
        }
        m_dragging = false;
        ShowTips(false);
        onDragEnd.Invoke(this);
        return true;
    }

    public void SetDragEnable(bool enable)
    {
        if (!enable)
        {
            EndDrag();
        }
        drager.enabled = enable;
    }

    public void BackPosition()
    {
        drager.BackPosition();
    }

    void ShowTips(bool show)
    {
        foreach (Transform tip in draggingTips)
        {
            if (tip != null)
            {
                tip.gameObject.SetActive(show);
            }
        }
    }
}
