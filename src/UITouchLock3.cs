/*
 * Covers a Button with a lock image and makes it non-interactable when the store does not own
 * iapShopType at start. While the image exists, a click opens the shop for that product; Unlock
 * removes the image and turns the Button back on. A Button on the same object is required.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The UI twin of MapTouchLock: a lock over a button that opens the shop for iapShopType while that
/// product is not purchased.
/// </summary>
[DisallowMultipleComponent]
public class UITouchLock3 : MonoBehaviour, IPointerClickHandler
{
    public IapPopup.IapShopType iapShopType = IapPopup.IapShopType.Full_Level;
    public Sprite lockSprite;

    Image m_lockImg;

    void Start()
    {
        if (!UnlockManager.instance.IsPurchased(iapShopType))
        {
            SetLocked();
        }
    }

    void SetLocked()
    {
        GameObject go = new GameObject("lockImg", typeof(RectTransform));
        go.transform.SetParent(transform, false);
        m_lockImg = go.AddComponent<Image>();
        m_lockImg.sprite = lockSprite;
        GetComponent<Button>().interactable = false;
    }

    public void Unlock()
    {
        if (m_lockImg != null)
        {
            Destroy(m_lockImg.gameObject);
            m_lockImg = null;
        }
        GetComponent<Button>().interactable = true;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The lock image doubles as the locked flag, so after Unlock a click does nothing here.
        if (m_lockImg != null)
        {
            GameAudio.Instance.PlayCommonButton();
            IapPopup popup = BasePopUp.Show<IapPopup>("IapPopup", transform);
            popup.shopType = iapShopType;
        }
    }
}
