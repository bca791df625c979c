/*
 * Shows a yes/no popup for returning to the map. Yes calls any OnClickRightAction listeners,
 * schedules the Map load one second later and closes the popup. No calls any OnClickErrorAction
 * listeners and only closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BackToMapPopupController : BasePopUp
{
    public static BackToMapPopupController Instance;

    [SpaceAttribute]
    public Image bg;

    [SpaceAttribute]
    public Image btnYes;
    [SpaceAttribute]
    public Image btnNo;

    public event System.Action OnClickRightAction;
    public event System.Action OnClickErrorAction;

    void Awake()
    {
        Instance = this;
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnShow()
    {
        base.OnShow();

        // Init only waits 0.3 seconds and then ends, so showing the popup starts no further work.
        StartCoroutine( Init());
    }

    IEnumerator Init()
    {
        yield return new WaitForSeconds(0.3f);
    }

    public void OnClickRight()
    {
        if (null != this.OnClickRightAction)
        {
            this.OnClickRightAction();
        }

        // The coroutine is started before Close, so the one-second delay before the Map load is
        // already running when the popup closes.
        this.StartCoroutine(this.OnClickRightAnim());

        this.Close();
    }

    public void OnClickError()
    {
        if (null != this.OnClickErrorAction)
        {
            this.OnClickErrorAction();
        }

        this.Close();
    }

    IEnumerator OnClickRightAnim()
    {
        yield return new WaitForSeconds(1f);
        Loading.Create("Map", 0f);
    }

}
