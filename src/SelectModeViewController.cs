using UnityEngine;
using DG.Tweening;

/// <summary>
/// Holds no logic yet; Init exists so the manager can call it after preload.
/// </summary>
public class SelectModeViewController : BaseView
{
    // Use this for initialization

    public void Init()
    {
    }
}
