using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

public class MenuController : BaseView
{
	[SerializeField]
	public RawImage btnCamera;
	[SerializeField]
	public RawImage btnMap;
	[SerializeField]
	public RawImage btnSwitch;
	[SerializeField]
	public RawImage btnFinish;
	[SerializeField]
	public Transform btnSkip;

	/// <summary>
	/// Rest positions recorded by Init; the instant-hide branches put the buttons back here.
	/// </summary>
	Vector3 skipPos;
	Vector3 cameraPos;
	Vector3 mapPos;
	Vector3 switchPos;

	public bool pauseDialog = false;

	public event Action OnClickSkipAction;
	public event Action OnClickCameraAction;
	public event Action OnClickMapAction;

	/// <summary>
	/// When false, OnClickSkip drops the click without raising OnClickSkipAction.
	/// </summary>
	public bool skipValid = true;

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Each position is read only if its button reference is assigned; an unassigned button leaves
	/// its field at Vector3.zero.
	/// </summary>
	public void Init()
	{
		if (btnSkip)
		{
			skipPos = btnSkip.transform.localPosition;
		}
		if (btnCamera)
		{
			cameraPos = btnCamera.transform.localPosition;
		}
		if (btnMap)
		{
			mapPos = btnMap.transform.localPosition;
		}
		if (btnSwitch)
		{
			switchPos = btnSwitch.transform.localPosition;
		}
	}

	public void ShowSkip(float delay = 0)
	{
		StartCoroutine(ShowSkipAnim(delay));
	}

	/// <summary>
	/// After the delay, the button is activated, slid to anchored X -97 over 0.3s with an OutBack
	/// overshoot, and the Animator on its "Img" child is switched back on.
	/// </summary>
	IEnumerator ShowSkipAnim(float delay)
	{
		yield return new WaitForSeconds(delay);
		btnSkip.gameObject.SetActive(true);
		btnSkip.GetComponent<RectTransform>().DOAnchorPosX(-97, 0.3f).SetEase(Ease.OutBack); 
		btnSkip.Find("Img").GetComponent<Animator>().enabled = true;
	}

	public void ChangeSkipImage()
	{
	}

	public void HideSkip(float delay = 0)
	{
		StartCoroutine(HideSkipAnim(delay));
	}

	IEnumerator HideSkipAnim(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Kills tweens still running on the button, such as a show slide in progress, so they
		// don't fight the hide slide.
		btnSkip.DOKill();
		btnSkip.Find("Img").GetComponent<Animator>().enabled = false;
		// Waits for the slide to X 521 to finish so the button is deactivated only once it is off
		// screen.
		yield return btnSkip.GetComponent<RectTransform>().DOAnchorPosX(521, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
		btnSkip.gameObject.SetActive(false);
	}

	public void SetSkipActive(bool show)
	{
		if (show)
		{
			btnSkip.gameObject.SetActive(true);
			btnSkip.Find("Img").GetComponent<Animator>().enabled = true;

			// Snaps to x 280 with the recorded y, not to the -97 that ShowSkipAnim slides to.
			btnSkip.transform.localPosition = new Vector3(280, skipPos.y, 1);
		}
		else
		{
			btnSkip.DOKill();
			btnSkip.Find("Img").GetComponent<Animator>().enabled = false;
			btnSkip.gameObject.SetActive(false);
			btnSkip.transform.localPosition = skipPos;
		}
	}

	public void ShowNormalMenu(float delay = 0)
	{
		StartCoroutine(ShowNormalMenuAnim(delay));
	}

	/// <summary>
	/// Camera slides in over 0.3s and map over 0.35s, so map lands slightly later. Free mode then
	/// keeps map and hides finish, Level hides map and shows finish, and any other mode leaves map
	/// active as set above.
	/// </summary>
	IEnumerator ShowNormalMenuAnim(float delay)
	{
		yield return new WaitForSeconds(delay);
		btnCamera.gameObject.SetActive(true);
		btnMap.gameObject.SetActive(true);
		btnCamera.GetComponent<RectTransform>().DOAnchorPosY(-49, 0.3f).SetEase(Ease.OutBack);
		btnMap.GetComponent<RectTransform>().DOAnchorPosY(-49, 0.35f).SetEase(Ease.OutBack);

		AudioManager.Instance.PlaySoundEffect("Sound/swish3", 1f, 0.2f);
		switch (GameState.Instance.GetMode())
		{
			case GameState.Mode.Free:
				btnMap.gameObject.SetActive(true);
				btnFinish.gameObject.SetActive(false);
				break;
			case GameState.Mode.Level:
				btnMap.gameObject.SetActive(false);
				btnFinish.gameObject.SetActive(true);
				break;
		}
	}

	public void HideNormalMenu(float delay = 0)
	{
		StartCoroutine(HideNormalMenuAnim(delay));
	}

	IEnumerator HideNormalMenuAnim(float delay)
	{
		yield return new WaitForSeconds(delay);
		btnCamera.GetComponent<RectTransform>().DOAnchorPosY(60, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
		// Only the map tween is awaited; both buttons are deactivated after it ends and the swish
		// plays.
		yield return btnMap.GetComponent<RectTransform>().DOAnchorPosY(60, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
		btnCamera.gameObject.SetActive(false);
		btnMap.gameObject.SetActive(false);
		AudioManager.Instance.PlaySoundEffect("Sound/swish3", 1f, 0.2f);
	}

	/// <summary>
	/// Showing sets anchoredPosition using the recorded x and Y -49, while hiding restores the
	/// recorded localPosition, so Init must have run.
	/// </summary>
	public void SetNormalMenuActive(bool show)
	{
		if (show)
		{
			btnCamera.gameObject.SetActive(true);
			btnMap.gameObject.SetActive(true);
			btnCamera.GetComponent<RectTransform>().anchoredPosition = new Vector3(cameraPos.x, -49, 1);
			btnMap.GetComponent<RectTransform>().anchoredPosition = new Vector3(mapPos.x, -49, 1);
		}
		else
		{
			btnCamera.gameObject.SetActive(false);
			btnMap.gameObject.SetActive(false);
			btnCamera.transform.localPosition = cameraPos;
			btnMap.transform.localPosition = mapPos;
		}
	}

	public void SetSwitchMenuActive(bool show)
	{
		btnSwitch.gameObject.SetActive(false);
		btnSwitch.transform.localPosition = switchPos;
	}

	public void ShowSwitchMenu(float delay = 0)
	{
		StartCoroutine(ShowSwitchMenuAnim(delay));
	}

	IEnumerator ShowSwitchMenuAnim(float delay)
	{
		yield return new WaitForSeconds(delay);
		btnSwitch.gameObject.SetActive(true);
		btnSwitch.GetComponent<RectTransform>().DOAnchorPosX(-50, 0.3f).SetEase(Ease.OutBack);
	}

	public void OnClickSkip()
	{
		if (skipValid == false)
		{
			return;
		}
		if (OnClickSkipAction != null)
		{
			OnClickSkipAction();
		}
	}

	/// <summary>
	/// Subscribers are notified before the photo popup opens from the camera button.
	/// </summary>
	public void OnClickCamera()
	{
		if (OnClickCameraAction != null)
		{
			OnClickCameraAction();
		}

		PhotoPopUp.Show<PhotoPopUp>("PhotoPopUp", btnCamera.transform);
	}

	public void OnClickFinish()
	{
		Loading.Create("Map", 1f);
	}

	/// <summary>
	/// With the TestEntry test setting, the TestEntry scene loads directly; otherwise a leave-page
	/// popup opens and its left button loads the Map scene.
	/// </summary>
	public void OnClickMap()
	{
		if (GameConfig.sceneStepTest == GameConfig.SceneStepTest.TestEntry)
		{
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("TestEntry");
		}
		else
		{
			ResetDesignPopupController leavePopup = ResetDesignPopupController.Show<ResetDesignPopupController>("LeavePagePopup",null);
			leavePopup.SetLeftClickCallback(() => Loading.Create("Map", 1f));
		}
	}

	public void OnClickToHome()
	{
		Loading.Create("SelectMode", 1f);
	}


	public void OnClickToCityScene()
	{
	}

	/// <summary>
	/// Finds "Btn_finish" by name. Only while it is inactive does it activate it, play the unlock
	/// sound, attach a particle destroyed after 3s, and jump it in place (height 20, 2 jumps, 1s).
	/// "Btn_home" is hidden on every call.
	/// </summary>
	public void ShowFinishButton()
	{
		Transform finishBtn = TransformKit.findChild(transform, "Btn_finish");
		if (finishBtn)
		{
			if (!finishBtn.gameObject.activeSelf)
			{
				finishBtn.gameObject.SetActive(true);
				AudioManager.Instance.PlaySoundEffect("UI/key_unlock", 1f);

				Transform particle = Transform.Instantiate(Resources.Load<Transform>("IconParticle"));
				particle.transform.SetParent(finishBtn);
				particle.transform.localScale = Vector3.one;
				particle.transform.localPosition = Vector3.zero;
				Destroy(particle.gameObject, 3.0f);

				finishBtn.DOLocalJump(finishBtn.localPosition, 20, 2, 1.0f).SetEase(Ease.Linear);
			}
		}

		Transform homeBtn = TransformKit.findChild(transform, "Btn_home");
		if (homeBtn)
		{
			homeBtn.gameObject.SetActive(false);
		}
	}

	public void HideFinishButton()
	{
		Transform finishBtn = TransformKit.findChild(transform, "Btn_finish");
		if (finishBtn)
		{
			finishBtn.gameObject.SetActive(false);
		}
	}
}
