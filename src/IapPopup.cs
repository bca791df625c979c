/*
 * Sells the product that shopType maps to, through the store plugin, and closes only on a paid
 * answer. OnPurchased then removes ads for Full_Level and No_Ads and calls the open page's Unlock:
 * with true for Full_Level and All_Level, with false for Full_Level and All_Content, so Full_Level
 * gets both. SetVideoUnlockCallback is a second way out: it keeps the video id and callback and
 * shows the video button, and a watched video runs the callback and closes.
 */
using System;
using UnityEngine;

/// <summary>
/// The shop: buys the product of shopType from the store, or, for a map lock, unlocks it after a
/// rewarded video. A paid purchase reaches the open page's unlock hooks.
/// </summary>
public class IapPopup : BasePopUp
{
    public enum IapShopType
    {
        Full_Level,
        All_Content,
        All_Level,
        No_Ads
    }

    public IapShopType shopType = IapShopType.Full_Level;
    public GameObject m_btnVideo;

    string m_videoId;
    Action m_videoUnlockCallback;

    public void SetVideoUnlockCallback(string id, Action callback)
    {
        m_videoId = id;
        m_videoUnlockCallback = callback;
        m_btnVideo.SetActive(true);
    }

    /// <summary>
    /// Full_Level and any unlisted value fall to the full-version product;
    /// UnlockManager.IsPurchased reads ownership through this same map.
    /// </summary>
    public static string GetProductId(IapShopType type)
    {
        switch (type)
        {
            case IapShopType.All_Content:
                return GameConfig.gp_all_content;
            case IapShopType.All_Level:
                return GameConfig.gp_all_level;
            case IapShopType.No_Ads:
                return GameConfig.gp_no_ads;
            default:
                return GameConfig.gp_full_version;
        }
    }

    public void OnClickBuy()
    {
        GameAudio.Instance.PlayCommonButton();
        // Copied before the call, so the answer is handled for the type asked for even if shopType
        // changes meanwhile.
        IapShopType type = shopType;
        PluginManager.Instance.Purchase(GetProductId(type), (paid) =>
        {
            if (paid)
            {
                OnPurchased(type);
                Close();
            }
        });
    }

    void OnPurchased(IapShopType type)
    {
        if (type == IapShopType.Full_Level || type == IapShopType.No_Ads)
        {
            PluginManager.Instance.RemoveAllAds();
        }
        GamePageManager page = GamePageManager.currentPage;
        if (page == null)
        {
            return;
        }
        if (type == IapShopType.Full_Level || type == IapShopType.All_Level)
        {
            page.Unlock(true);
        }
        if (type == IapShopType.Full_Level || type == IapShopType.All_Content)
        {
            page.Unlock(false);
        }
    }

    public void OnClickVideo()
    {
        GameAudio.Instance.PlayCommonButton();
        PluginManager.Instance.ShowRewardedVideo(m_videoId, (watched) =>
        {
            if (watched && m_videoUnlockCallback != null)
            {
                m_videoUnlockCallback();
                Close();
            }
        });
    }
}
