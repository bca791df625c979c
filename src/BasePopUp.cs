using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the popups: Show opens a popup prefab on the canvas, Close fires onCloseEvent and takes
/// it away.
/// </summary>
public class BasePopUp : MonoBehaviour
{
    /// <summary>
    /// How long a closed popup stays, hidden, before it is destroyed: its own coroutines run on
    /// until then (BackToMapPopupController loads the map 1 s after it closes).
    /// </summary>
    const float RemoveDelay = 1.5f;

    public UnityEvent onCloseEvent = new UnityEvent();

    public static T Show<T>(string prefab, Transform from) where T : BasePopUp
    {
        T popup = Instantiate(Resources.Load<T>(prefab));
        popup.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        popup.transform.localPosition = Vector3.zero;
        popup.transform.localScale = Vector3.one;
        Debug.Log("popup " + prefab);
        GameAudio.Instance.PlayPopupOpen();
        popup.OnStart();
        popup.OnShow();
        return popup;
    }

    public static T ShowGameCanvas<T>(string prefab, Transform from) where T : BasePopUp
    {
        return Show<T>(prefab, from);
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnShow()
    {
    }

    public virtual void Close()
    {
        GameAudio.Instance.PlayPopupClose();
        onCloseEvent.Invoke();
        // Scaled to nothing, the popup no longer takes the pointer.
        transform.localScale = Vector3.zero;
        Destroy(gameObject, RemoveDelay);
    }
}
