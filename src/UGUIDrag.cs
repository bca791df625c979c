using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags dragTarget with the pointer; BackPosition sends it back to where the drag began. Nothing
/// is dragged while the component is not enabled.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform dragTarget;

    /// <summary>
    /// Raised when the target is back where the drag began.
    /// </summary>
    public event Action<UGUIDrag> OnTweenOverAction;

    Vector3 m_startPosition;
    bool m_dragging;

    void Awake()
    {
        m_startPosition = dragTarget.position;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // A return still running is finished first, so the drag begins from home.
        dragTarget.DOKill(true);
        m_startPosition = dragTarget.position;
        m_dragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_dragging)
        {
            return;
        }
        Vector3 world = Camera.main.ScreenToWorldPoint(eventData.position);
        dragTarget.position = new Vector3(world.x, world.y, dragTarget.position.z);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_dragging = false;
    }

    void OnDisable()
    {
        m_dragging = false;
    }

    public void BackPosition()
    {
        dragTarget.DOKill();
        dragTarget.DOMove(m_startPosition, 0.3f).OnComplete(() =>
        {
            if (OnTweenOverAction != null)
            {
                OnTweenOverAction(this);
            }
        });
    }
}
