// Stand-in for the ads and billing plug-in: there is no store and no ad network here. A purchase
// answers unpaid unless a test's own call sets purchaseAnswer; the products it answered paid are
// owned until the program ends. A rewarded video plays to its end.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginManager
{
    public static readonly PluginManager Instance = new PluginManager();

    /// <summary>What the store answers; only a test sets it.</summary>
    public bool purchaseAnswer;

    readonly HashSet<string> m_owned = new HashSet<string>();

    public void RemoveAllAds() => Engine.Log("ads removed");

    public void Purchase(string productId, Action<bool> onResult)
    {
        Engine.Log("purchase " + productId + (purchaseAnswer ? ": paid" : ": unpaid"));
        if (purchaseAnswer)
        {
            m_owned.Add(productId);
        }
        onResult(purchaseAnswer);
    }

    /// <summary>Whether the store answered this product paid.</summary>
    public bool IsOwned(string productId) => m_owned.Contains(productId);

    public void ShowRewardedVideo(string placement, Action<bool> onResult)
    {
        Engine.Log("video " + placement + " watched to its end");
        onResult(true);
    }
}
