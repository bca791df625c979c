using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// An icon in a salon side bar. A click fires onClickEvent; a locked icon opens the shop for the
/// contents instead, until a purchase unlocks it.
/// </summary>
public class ToolIconButton : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent onClickEvent = new UnityEvent();
    public bool m_locked;
    public GameObject m_lock;

    void Start()
    {
        if (m_locked && (UnlockManager.instance.IsPurchased(IapPopup.IapShopType.All_Content) || UnlockManager.instance.GetUnlockFullVersion()))
        {
            Unlock(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_locked)
        {
            GameAudio.Instance.PlayCommonButton();
            IapPopup popup = BasePopUp.Show<IapPopup>("IapPopup", transform);
            popup.shopType = IapPopup.IapShopType.All_Content;
            return;
        }
        onClickEvent.Invoke();
    }

    public void Unlock(bool showEffect)
    {
        m_locked = false;
        if (m_lock != null)
        {
            m_lock.SetActive(false);
        }
        if (showEffect)
        {
            AudioManager.Instance.PlaySoundEffect("UI/KeyUnlock");
        }
    }
}
