/*
 * Runs an expandable list menu: the list button toggles secondary buttons that fly out from its
 * position to their authored positions and fly back to it. Start records the authored positions
 * and then collapses everything instantly. Clicks arrive by name through OnClickButton, which is
 * locked for 0.35s after each toggle. The back button only moves between its position and a spot
 * below the list button. Game mode picks map or finish, and the audio toggle is saved in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class MenuListController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to whichever instance woke last.
	/// </summary>
	public static MenuListController Instance;
	public Image m_btnList;
	public Image m_btnAudio;
	public Image m_btnRateus;
	public Image m_btnHome;
	public Image m_btnShop;
	public Image m_btnMoregame;
	public Image m_btnCamera;
	public Image m_btnReset;
	public Image m_btnMap;
	public Image m_btnFinish;
	public Image m_btnNext;
	public Image m_btnBack;
	public Sprite btnCloseSprite;
	public Sprite btnOpenSprite;
	private Vector2 m_btnListPos;
	private Vector2 m_btnAudioPos;
	private Vector2 m_btnRateusPos;
	private Vector2 m_btnHomePos;
	private Vector2 m_btnShopPos;
	private Vector2 m_btnMoregamePos;
	private Vector2 m_btnCameraPos;
	private Vector2 m_btnResetPos;
	private Vector2 m_btnMapPos;
	private Vector2 m_btnFinishPos;
	private Vector2 m_btnNextPos;
	private Vector2 m_btnBackPos;
	/// <summary>
	/// Set in Start to (0, -110): where the back button parks below the list button.
	/// </summary>
	private Vector2 m_staticOffset;
	private Vector3 m_btnNextLocalPos;
	private bool m_listOpened = false;
	public bool m_inMapScene = false;
	private bool m_clickEnable = true;
	/// <summary>
	/// Set once the full version is unlocked; keeps the shop button out of the show and hide
	/// animations.
	/// </summary>
	private bool m_hideShop;

	private void Awake()
	{
		Instance = this;
	}
	// Start is called before the first frame update
	void Start()
	{
		// These must be read before SetButtonHideInit moves the buttons onto the list button, or
		// the authored positions are lost.
		m_btnListPos = m_btnList.rectTransform.anchoredPosition;
		m_btnAudioPos = m_btnAudio.rectTransform.anchoredPosition;
		m_btnRateusPos = m_btnRateus.rectTransform.anchoredPosition;
		m_btnHomePos = m_btnHome.rectTransform.anchoredPosition;
		m_btnShopPos = m_btnShop.rectTransform.anchoredPosition;
		m_btnCameraPos = m_btnCamera.rectTransform.anchoredPosition;
		m_btnMapPos = m_btnMap.rectTransform.anchoredPosition;
		m_btnFinishPos = m_btnFinish.rectTransform.anchoredPosition;
		m_btnNextPos = m_btnNext.rectTransform.anchoredPosition;
		m_btnBackPos = m_btnBack.rectTransform.anchoredPosition;
		m_staticOffset = new Vector2(0, -110.0f);

		// Defaults to 1, so audio is on if nothing was saved. isOn is set before the listener is
		// added, so this first value doesn't call OnAudioButtonChange.
		int value = PlayerPrefs.GetInt("audio", 1);
		m_btnAudio.GetComponent<Toggle>().isOn = value == 1;

		m_btnAudio.GetComponent<Toggle>().onValueChanged.AddListener(OnAudioButtonChange);
		SetButtonHideInit();
	}

	void SetButtonHideInit()
	{
		HideButtonsAnim(m_btnAudio, false);
		HideButtonsAnim(m_btnRateus, false);
		HideButtonsAnim(m_btnCamera, false);
		HideButtonsAnim(m_btnHome, false);
		HideButtonsAnim(m_btnShop, false);
		HideStaticButtonsAnim(m_btnBack, false);
		m_btnList.sprite = btnOpenSprite;
		m_listOpened = false;

		if (UnlockManager.instance.GetUnlockFullVersion())
		{
			m_hideShop = true;
			m_btnShop.gameObject.SetActive(false);
		}
		// In the map scene the mode-based map or finish choice and the next button setup are
		// skipped.
		if (m_inMapScene == true)
		{
			return;
		}

		switch (GameState.Instance.GetMode())
		{
			case GameState.Mode.Free:
				m_btnMap.gameObject.SetActive(true);
				m_btnFinish.gameObject.SetActive(false);
				break;
			case GameState.Mode.Level:
				m_btnMap.gameObject.SetActive(false);
				m_btnFinish.gameObject.SetActive(true);
				break;
		}
		ShowNextBtn(false);
	}

	/// <summary>
	/// If neither map nor finish is active, next takes map's slot, otherwise its own.
	/// </summary>
	public void ShowNextBtn(bool show = true)
	{
		if (!m_btnMap.gameObject.activeSelf && !m_btnFinish.gameObject.activeSelf)
		{
			m_btnNext.rectTransform.anchoredPosition = m_btnMapPos;
		}
		else
		{
			m_btnNext.rectTransform.anchoredPosition = m_btnNextPos;
		}

		m_btnNext.gameObject.SetActive(show);

		// The anchored position is reset above, then the old loop is killed so it can't drag the
		// button away; the new loop jumps from that base (power -10, 2 jumps per 2s, looping
		// forever via -1).
		m_btnNext.transform.DOKill();
		m_btnNextLocalPos = m_btnNext.transform.localPosition;
		if (show)
		{
			m_btnNext.transform.DOLocalJump(m_btnNextLocalPos, -10, 2, 2.0f).SetEase(Ease.Linear).SetLoops(-1);
		}
	}

	public void ShowBackBtn(bool show = true)
	{
		m_btnBack.gameObject.SetActive(show);
	}

	public void ShowFinishBtn(bool show = true)
	{
		switch (GameState.Instance.GetMode())
		{
			case GameState.Mode.Free:
				m_btnMap.gameObject.SetActive(show);
				m_btnFinish.gameObject.SetActive(false);
				break;
			case GameState.Mode.Level:
				m_btnMap.gameObject.SetActive(false);
				m_btnFinish.gameObject.SetActive(show);
				break;
		}
	}

	/// <summary>
	/// Clicks unlock through the string-named Invoke after 0.35s, just past the 0.3s tweens, so a
	/// toggle can't start mid-animation.
	/// </summary>
	public void ShowButtons()
	{
		m_clickEnable = false;
		Invoke("SetEnableClick", 0.35f);

		ShowButtonsAnim(m_btnAudio, m_btnAudioPos);
		ShowButtonsAnim(m_btnRateus, m_btnRateusPos);
		ShowButtonsAnim(m_btnHome, m_btnHomePos);
		if (!m_hideShop)
		{
			ShowButtonsAnim(m_btnShop, m_btnShopPos);
		}
		ShowButtonsAnim(m_btnCamera, m_btnCameraPos);
		ShowStaticButtonsAnim(m_btnBack, m_btnBackPos);

		m_btnList.sprite = btnCloseSprite;

		m_listOpened = true;
	}

	private void ShowButtonsAnim(Image image, Vector2 pos)
	{
		if (image)
		{
			image.gameObject.SetActive(true);
			image.rectTransform.DOAnchorPos(pos, 0.3f).SetEase(Ease.OutBack);
		}
	}

	/// <summary>
	/// Unlike ShowButtonsAnim, the active state is left unchanged.
	/// </summary>
	private void ShowStaticButtonsAnim(Image image, Vector2 pos)
	{
		if (image)
		{
			image.rectTransform.DOAnchorPos(pos, 0.3f).SetEase(Ease.OutBack);
		}
	}

	public void HideButtons()
	{
		m_clickEnable = false;
		Invoke("SetEnableClick", 0.35f);

		HideButtonsAnim(m_btnAudio);
		HideButtonsAnim(m_btnRateus);
		HideButtonsAnim(m_btnHome);
		if (!m_hideShop)
		{
			HideButtonsAnim(m_btnShop);
		}
		HideButtonsAnim(m_btnMoregame);
		HideButtonsAnim(m_btnCamera);
		HideStaticButtonsAnim(m_btnBack);

		m_btnList.sprite = btnOpenSprite;
		m_listOpened = false;
	}

	/// <summary>
	/// Animated hides tween to the list button with InBack and deactivate only on completion;
	/// otherwise the button snaps there and deactivates at once.
	/// </summary>
	private void HideButtonsAnim(Image image, bool anim = true)
	{
		if (image)
		{
			if (anim)
			{
				image.rectTransform.DOAnchorPos(m_btnListPos, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
				{
					image.gameObject.SetActive(false);
				});
			}
			else
			{
				image.rectTransform.anchoredPosition = m_btnListPos;
				image.gameObject.SetActive(false);
			}
		}
	}

	private void HideStaticButtonsAnim(Image image, bool anim = true)
	{
		if (image)
		{
			// For example, a list button at (50, -60) parks the back button at (50, -170).
			Vector2 pos = m_btnListPos + m_staticOffset;
			if (anim)
			{
				image.rectTransform.DOAnchorPos(pos, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
				{
				});
			}
			else
			{
				image.rectTransform.anchoredPosition = pos;
			}
		}
	}

	void SetEnableClick()
	{
		m_clickEnable = true;
	}

	/// <summary>
	/// Ignored during the post-toggle lock or while the component is disabled; unmatched names do
	/// nothing.
	/// </summary>
	public void OnClickButton(string btnName)
	{
		if (m_clickEnable == false)
		{
			return;
		}
		if (!enabled)
		{
			return;
		}
		switch (btnName)
		{
			case "ButtonList":
				if (m_listOpened)
				{
					GameAudio.Instance.PlayCloseButton();
					HideButtons();
				}
				else
				{
					GameAudio.Instance.PlayToggleButton();
					ShowButtons();
				}
				break;
			case "ButtonRateus":
				GameAudio.Instance.PlayCommonButton();
				RateUsPopUp.ShowGameCanvas<RateUsPopUp>("RateUsPopUp",m_btnRateus.transform);
				break;
			case "ButtonHome":
				GameAudio.Instance.PlayCommonButton();
				OnHomeClick();
				break;
			case "ButtonReset":
				break;
			case "ButtonCamera":
				GameAudio.Instance.PlayCameraButton();
				OnCameraClick();
				break;
			case "ButtonIAP":
				GameAudio.Instance.PlayCommonButton();
				IapPopup iapPopup = IapPopup.ShowGameCanvas<IapPopup>("IapPopup", m_btnShop.transform);
				// When the shop popup closes, the unlock is checked again.
				iapPopup.onCloseEvent.AddListener(() => OnShopCloseCallBack());
				break;
			case "ButtonMap":
				GameAudio.Instance.PlayCommonButton();
				OnMapClick();
				break;
			case "ButtonBack":
				GameAudio.Instance.PlayCommonButton();
				break;
		}
	}
	/// <summary>
	/// After a full unlock the shop button is hidden for good, and the banner and all ads are
	/// removed.
	/// </summary>
	void OnShopCloseCallBack()
	{
		if (UnlockManager.instance.GetUnlockFullVersion())
		{
			m_btnShop.gameObject.SetActive(false);
			m_hideShop = true;
			BannetTestController.Instance.hide();
			PluginManager.Instance.RemoveAllAds();
		}
	}
	void ResetGame()
	{
	}
	/// <summary>
	/// Setting isOn to the value it already has doesn't raise onValueChanged again. Volume 0 mutes
	/// every sound through AudioListener, and Save writes the choice to storage straight away.
	/// </summary>
	public void OnAudioButtonChange(bool flag)
	{
		GameAudio.Instance.PlayCommonButton();
		m_btnAudio.GetComponent<Toggle>().isOn = flag;
		PlayerPrefs.SetInt("audio", flag ? 1 : 0);
		AudioListener.volume = flag ? 1 : 0;
		PlayerPrefs.Save();
	}
	void OnHomeClick()
	{
		Loading.Create("Home", 1f);
	}
	void OnCameraClick()
	{
		PhotoPopUp.Show<PhotoPopUp>("PhotoPopUp", m_btnCamera.transform);
	}
	/// <summary>
	/// Loads SelectMode, while the home button loads Home.
	/// </summary>
	void OnMapClick()
	{

		Loading.Create("SelectMode", 1f);
	}
}
