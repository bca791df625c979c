/*
 * Routes the two mode buttons. Item 1 sets level mode, sets both MapManager entry flags and loads
 * Map; item 2 sets free mode and loads character selection; any other index only plays the button
 * sound.
 */
using UnityEngine;

public class SelectModeUIController : BaseView
{
    // Use this for initialization
    public void Init()
    {

    }

    public void OnClickItem(int index)
    {
        GameAudio.Instance.PlayCommonButton();
        switch (index)
        {
            case 1:
                MapManager.isHomeEnter = true;
                GameState.Instance.SetMode(GameState.Mode.Level);
                GameAudio.Instance.PlayVO(27);
                MapManager.isModeOrCharaterEnter = true;
                Loading.Create("Map", 1f);
                break;
            case 2:
                GameState.Instance.SetMode(GameState.Mode.Free);
                GameAudio.Instance.PlayVO(28);
                Loading.Create("SelectCharater", 1f);
                break;
        }
    }
}
