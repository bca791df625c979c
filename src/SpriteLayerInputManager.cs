using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns a tap on a 2D collider into a TouchEvent sent, by message, to the OnClick handlers of the
/// tapped object and the objects above it. No tap goes through while the pointer is over a UI
/// graphic.
/// </summary>
public class SpriteLayerInputManager : MonoBehaviour
{
    public class TouchEvent
    {
        public GameObject pointerOnObject;
    }

    /// <summary>
    /// A press that moves farther than this, in pixels, is a drag and not a tap.
    /// </summary>
    const float TapDistance = 10;

    Vector3 m_downPosition;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_downPosition = Input.mousePosition;
        }
        if (!Input.GetMouseButtonUp(0) || (Input.mousePosition - m_downPosition).magnitude > TapDistance)
        {
            return;
        }
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        if (hit != null)
        {
            TouchEvent evt = new TouchEvent();
            evt.pointerOnObject = hit.gameObject;
            hit.gameObject.SendMessageUpwards("OnClick", evt, SendMessageOptions.DontRequireReceiver);
        }
    }
}
