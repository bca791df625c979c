/*
 * Handles the character selection screen. A click on items 1 to 4 stores that character and its
 * match starting indexes in GameState, plays a voice line, then marks the map entry flags and
 * loads the Map scene. UnlockLevels removes the purchase lock from every Full_Level item under the
 * Charaters child.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SelectCharaterUIController : BaseView
{
    public void Init()
    {

    }

    public void OnClickItem(int index)
    {
        GameAudio.Instance.PlayCommonButton();

        // An index outside 1 to 4 matches no case, so GameState keeps its old character, but the
        // Map flags and load below still run.
        switch (index)
        {
            case 1:
                GameState.Instance.SetCharater(GameState.Charater.Charater1);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater1);
                GameAudio.Instance.PlayVO(18);
                break;
            case 2:
                GameState.Instance.SetCharater(GameState.Charater.Charater2);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater2);
                GameAudio.Instance.PlayVO(19);
                break;
            case 3:
                GameState.Instance.SetCharater(GameState.Charater.Charater3);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater3);
                GameAudio.Instance.PlayVO(20);
                break;
            case 4:
                GameState.Instance.SetCharater(GameState.Charater.Charater4);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater4);
                GameAudio.Instance.PlayVO(21);
                break;
        }

        MapManager.isHomeEnter = true;
        MapManager.isModeOrCharaterEnter = true;
        Loading.Create("Map", 1f);
    }

    public void UnlockLevels()
    {
        var tsItems = TransformKit.findChild(transform, "Charaters");
        // Passing true also collects locks on inactive children, so hidden items are unlocked too.
        var touchLocks = tsItems.GetComponentsInChildren<UITouchLock3>(true);
        foreach (var ts in touchLocks)
        {
            if (ts.iapShopType == IapPopup.IapShopType.Full_Level)
            {
                ts.Unlock();
            }
        }

    }
}
