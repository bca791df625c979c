// Stand-in for the ads and billing plug-in: there is no store and no ad network here. A purchase
// answers unpaid unless a test's own call sets purchaseAnswer; a rewarded video plays to its end.
using System;
using UnityEngine;

public class PluginManager
{
    public static readonly PluginManager Instance = new PluginManager();

    /// <summary>What the store answers; only a test sets it.</summary>
    public bool purchaseAnswer;

    public void RemoveAllAds() => Engine.Log("ads removed");

    public void Purchase(string productId, Action<bool> onResult)
    {
        Engine.Log("purchase " + productId + (purchaseAnswer ? ": paid" : ": unpaid"));
        onResult(purchaseAnswer);
    }

    public void ShowRewardedVideo(string placement, Action<bool> onResult)
    {
        Engine.Log("video " + placement + " watched to its end");
        onResult(true);
    }
}
