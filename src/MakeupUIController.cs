using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MakeupUIController : BaseView
{
	public MenuListController m_menuList;

	public Transform m_bench;

	public Transform m_secondBar;

	public RectTransform secondContent;

	private RectTransform m_browIcons;

	public RectTransform m_eyeIcons;

	private RectTransform m_eyelashIcons;

	private RectTransform m_eyeshadowIcons;

	public RectTransform m_blushIcons;

	private RectTransform m_facepaintIcons;

	public RectTransform m_lipIcons;

	public RectTransform m_lipColorfulIcons;

	public RectTransform m_Lv4BlushIcons;

	public RectTransform m_Lv4FacePaintIcons;

	[Header("Tool")]
	public Transform m_browTool;

	public Transform m_eyelashTool;

	public Transform m_eyeshadowTool;

	public Transform m_blushTool;

	public Transform m_facepaintTool;

	public Transform m_posToolUsing;

	public Transform m_lipTool;

	public Transform m_lipColorfulTool;

	private Vector3 m_browToolOriginPos;

	private Vector3 m_blushToolOriginPos;

	private Vector3 m_facepaintToolOriginPos;

	public ToolBench m_toolBench;

	public bool[] m_itemFinishs;

	private bool m_hadPlayLevelParticleDone;

	private bool m_hadPlayBlushVoice;

	private bool m_hadPlayFacePaintVoice;

	private RectTransform m_curBarShowing;

	private bool m_browToolPlayVo;

	private bool m_eyelashToolPlayVo;

	private bool m_blushToolPlayVo;

	private bool m_facepaintToolPlayVo;

	private bool m_lipColorfulToolPlayVo;

	private void Start()
	{
		m_browToolOriginPos = m_browTool.localPosition;
		m_blushToolOriginPos = m_blushTool.localPosition;
		m_facepaintToolOriginPos = m_facepaintTool.localPosition;
	}

	public void Init()
	{
		switch (GameState.Instance.GetMode())
		{
		case GameState.Mode.Free:
			m_menuList.ShowFinishBtn(show: true);
			break;
		case GameState.Mode.Level:
			m_menuList.ShowBackBtn(show: true);
			m_menuList.ShowFinishBtn(show: false);
			break;
		}
		// Eyebrow and eyelash start on texture 1 and record index 1, so a match has a value before
		// the child picks anything.
		int browIndex = 1;
		string browUrl = "Makeup/eyebrow/" + GameState.Instance.GetSubjectStr() + "/" + browIndex + ".png";
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_eyebrow, browIndex);
		StartCoroutine(LoadTexture(browUrl, delegate(Texture2D obj)
		{
			m_browTool.GetComponent<MakeupTool>().sourceTex = obj;
		}));
		int eyelashIndex = 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_eyelash, eyelashIndex);
		string url = "Makeup/eyelash/" + GameState.Instance.GetSubjectStr() + "/" + eyelashIndex + ".png";
		StartCoroutine(LoadTexture(url, delegate(Texture2D obj)
		{
			m_eyelashTool.GetComponent<MakeupTool>().sourceTex = obj;
		}));
		string browIconsName = "BrowIcons_" + GameState.Instance.GetSubjectChar();
		// The prefab name ends in the subject character, so each character has its own icon set.
		// If the load returns null, Instantiate throws before the bool check is reached.
		RectTransform toolIconBar = UnityEngine.Object.Instantiate(Resources.Load<RectTransform>(browIconsName));
		if ((bool)toolIconBar)
		{
			toolIconBar.SetParent(base.transform);
			// X = 1270 parks the bar off-screen until ShowSecondBar moves it under secondContent.
			toolIconBar.localPosition = new Vector3(1270f, 0f, 0f);
			toolIconBar.localScale = Vector3.one;
			toolIconBar.name = "BrowIcons";
			m_browIcons = toolIconBar;
			ToolIconButton[] browButtons = m_browIcons.GetComponentsInChildren<ToolIconButton>();
			for (int m = 0; m < browButtons.Length; m++)
			{
				ToolIconButton iBtn = browButtons[m];
				// iBtn is declared inside the loop, so each listener captures its own button and
				// not the last one.
				iBtn.onClickEvent.AddListener(delegate
				{
					OnBrowClick(iBtn.transform);
				});
			}
		}
		string eyelashIconsName = "EyelashIcons_" + GameState.Instance.GetSubjectChar();
		RectTransform toolIconBar2 = UnityEngine.Object.Instantiate(Resources.Load<RectTransform>(eyelashIconsName));
		if ((bool)toolIconBar2)
		{
			toolIconBar2.SetParent(base.transform);
			toolIconBar2.localPosition = new Vector3(1270f, 0f, 0f);
			toolIconBar2.localScale = Vector3.one;
			toolIconBar2.name = "EyelashIcons";
			m_eyelashIcons = toolIconBar2;
			ToolIconButton[] eyelashButtons = m_eyelashIcons.GetComponentsInChildren<ToolIconButton>();
			for (int n = 0; n < eyelashButtons.Length; n++)
			{
				ToolIconButton iBtn = eyelashButtons[n];
				iBtn.onClickEvent.AddListener(delegate
				{
					OnEyeLashClick(iBtn.transform);
				});
			}
		}
		string eyeshadowIconsName = "EyeshadowIcons_" + GameState.Instance.GetSubjectChar();
		RectTransform toolIconBar3 = UnityEngine.Object.Instantiate(Resources.Load<RectTransform>(eyeshadowIconsName));
		if ((bool)toolIconBar3)
		{
			toolIconBar3.SetParent(base.transform);
			toolIconBar3.localPosition = new Vector3(1270f, 0f, 0f);
			toolIconBar3.localScale = Vector3.one;
			toolIconBar3.name = "EyeshadowIcons";
			m_eyeshadowIcons = toolIconBar3;
			ToolIconButton[] eyeshadowButtons = m_eyeshadowIcons.GetComponentsInChildren<ToolIconButton>();
			for (int k = 0; k < eyeshadowButtons.Length; k++)
			{
				ToolIconButton iBtn = eyeshadowButtons[k];
				iBtn.onClickEvent.AddListener(delegate
				{
					OnEyeShadowClick(iBtn.transform);
				});
			}
		}
		string facepaintIconsName = "FacepaintIcons_" + GameState.Instance.GetSubjectChar();
		RectTransform toolIconBar4 = UnityEngine.Object.Instantiate(Resources.Load<RectTransform>(facepaintIconsName));
		if ((bool)toolIconBar4)
		{
			toolIconBar4.SetParent(base.transform);
			toolIconBar4.localPosition = new Vector3(1270f, 0f, 0f);
			toolIconBar4.localScale = Vector3.one;
			toolIconBar4.name = "FacepaintIcons";
			m_facepaintIcons = toolIconBar4;
			ToolIconButton[] facepaintButtons = m_facepaintIcons.GetComponentsInChildren<ToolIconButton>();
			for (int l = 0; l < facepaintButtons.Length; l++)
			{
				ToolIconButton iBtn = facepaintButtons[l];
				iBtn.onClickEvent.AddListener(delegate
				{
					OnFacepaintClick(iBtn.transform);
				});
			}
		}
	}

	public void OnFinish()
	{
		GameAudio.Instance.PlayNextButton();
		Texture2D texture = MakeupManager.Instance.viewController.CaptureDesign();
		GradePopupController gradePopupController = BasePopUp.Show<GradePopupController>("GradePopup", null);
		gradePopupController.m_customTexture = texture;
	}

	public void OnNextBtnClick()
	{
		GameAudio.Instance.PlayNextButton();
		MakeupManager.Instance.viewController.Save();
		Loading.Create("Dressup", 0.5f);
	}

	public void OnPreBtnClick()
	{
		GameAudio.Instance.PlayNextButton();
		MakeupManager.Instance.viewController.Save();
		HairManager.isMakeupEnter = true;
		Loading.Create("Hair", 0.5f);
	}

	public void OnChangePage(PageView pageView)
	{
		GameAudio.Instance.PlayBenchChangePage();
		HideSecondBar();
		// The next button shows only on the last page of the bench.
		if (pageView.currentPage == pageView.totalPage)
		{
			m_menuList.ShowNextBtn(show: true);
		}
		else
		{
			m_menuList.ShowNextBtn(show: false);
		}
	}

	public void MarkItemFinish(int index)
	{
		// Indexes out of range are ignored and do not throw.
		if (index >= 0 && index < m_itemFinishs.Length)
		{
			m_itemFinishs[index] = true;
			// The level counts as done only when the first five entries are all true. The array
			// needs at least five elements or this line throws; entries after index 4 are stored
			// but not checked.
			if (m_itemFinishs[0] && m_itemFinishs[1] && m_itemFinishs[2] && m_itemFinishs[3] && m_itemFinishs[4])
			{
				MarkItemFinishCallBack();
			}
		}
	}

	/// <summary>
	/// MarkLevelDone runs on every call once all five items are finished. The particle effect plays
	/// only the first time.
	/// </summary>
	private void MarkItemFinishCallBack()
	{
		MakeupManager.Instance.MarkLevelDone();
		if (!m_hadPlayLevelParticleDone)
		{
			MakeupManager.Instance.levelfinishParticle.Play();
			m_hadPlayLevelParticleDone = true;
		}
	}

	public void ShowBenchToolAndHideOther(string showToolName, string hideToolName)
	{
		// The tool that comes in starts 220 units below its resting Y and rises back to it in 0.4
		// s.
		Transform transform = TransformKit.findChild(m_bench, showToolName);
		Transform transform2 = TransformKit.findChild(m_bench, hideToolName);
		if ((bool)transform2)
		{
			transform2.gameObject.SetActive(value: false);
		}
		if ((bool)transform)
		{
			transform.gameObject.SetActive(value: true);
			float y = transform.localPosition.y;
			TransformKit.SetLocalPosY(transform, y - 220f);
			transform.DOLocalMoveY(y, 0.4f);
		}
	}

	public void HideBenchTool(string hideToolName)
	{
		Transform transform = TransformKit.findChild(m_bench, hideToolName);
		if ((bool)transform)
		{
			transform.gameObject.SetActive(value: true);
			float x = transform.localPosition.x;
			transform.DOLocalMoveX(x + 500f, 1f);
		}
	}

	public void ShowSpaBenchRightTool(string showToolName, bool isShow)
	{
		Transform tfWithControl = TransformKit.findChild(m_bench, showToolName);
		// Ending any running tween keeps earlier show and hide moves from fighting over X. X = 220
		// is shown and X = 1000 is off to the side.
		tfWithControl.DOKill();
		float num = (isShow ? 220f : 1000f);
		tfWithControl.DOLocalMoveX(num, 0.6f).SetEase(Ease.InBack);
	}

	public void ShowToolFinishTick(Transform tf)
	{
		m_toolBench.ShowToolFinishTick(tf);
		CheckAllToolFinish();
	}

	private void CheckAllToolFinish()
	{
	}

	public void ShowSpaBenchTool(string showToolName, string hideToolName)
	{
		Transform transform = TransformKit.findChild(m_bench, showToolName);
		Transform transform2 = TransformKit.findChild(m_bench, hideToolName);
		if ((bool)transform2)
		{
			transform2.gameObject.SetActive(value: false);
		}
		// Unlike ShowBenchToolAndHideOther, this has no null check on the tool that is shown.
		transform.gameObject.SetActive(value: true);
		float y = transform.localPosition.y;
		TransformKit.SetLocalPosY(transform, y - 220f);
		transform.DOLocalMoveY(y, 0.4f);
	}

	public IEnumerator SwitchMakeup()
	{
		yield return new WaitForSeconds(0.6f);
		Transform benchTF = TransformKit.findChild(base.transform, "Bench");
		Transform makeupBenchTF = TransformKit.findChild(base.transform, "MakeupBench");
		// The old bench is removed only after its slide-down has finished. The makeup bench is
		// then placed at the same Y = -200 before it slides up.
		yield return benchTF.GetComponent<RectTransform>().DOAnchorPosY(-200f, 0.4f).WaitForCompletion();
		UnityEngine.Object.DestroyImmediate(benchTF.gameObject);
		makeupBenchTF.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -200f);
		makeupBenchTF.gameObject.SetActive(value: true);
		yield return makeupBenchTF.GetComponent<RectTransform>().DOAnchorPosY(100f, 0.4f).SetEase(Ease.InBack).WaitForCompletion();
	}

	public void OnMakeupBenchItemClick(Transform tf)
	{
		// Bench items are named "1" to "5". Items 2 and 4 have no side bar.
		switch (int.Parse(tf.name))
		{
		case 1:
			ShowSecondBar(m_browIcons);
			break;
		case 2:
			break;
		case 3:
			ShowSecondBar(m_Lv4BlushIcons);
			// The flag is set the first time, but no voice is played here.
			if (!m_hadPlayBlushVoice)
			{
				m_hadPlayBlushVoice = true;
			}
			break;
		case 4:
			break;
		case 5:
			ShowSecondBar(m_Lv4FacePaintIcons);
			if (!m_hadPlayFacePaintVoice)
			{
				m_hadPlayFacePaintVoice = true;
			}
			break;
		}
	}

	public void ShowSecondBar(RectTransform bar)
	{
		// Asking for the bar already showing does nothing, so clicking the same tool twice does
		// not replay the slide.
		if (m_curBarShowing == bar)
		{
			return;
		}
		StartCoroutine(ShowSecondBarAnim(bar));
	}

	private IEnumerator ShowSecondBarAnim(RectTransform bar)
	{
		yield return new WaitForSeconds(0.15f);
		// A bar different from the one showing is first slid out by HideSecondBarAnim before the
		// new one is put in.
		if (m_curBarShowing != bar)
		{
			yield return StartCoroutine(HideSecondBarAnim());
		}
		GameAudio.Instance.PlaySidebar();
		m_curBarShowing = bar;
		m_secondBar.DOKill();
		m_secondBar.gameObject.SetActive(value: true);
		// The second bar holds one icon set at a time. The old set is moved back under this view,
		// sent far off-screen and turned off, so the next ShowSecondBarAnim can reuse it.
		ClearSecondBarContent();
		bar.gameObject.SetActive(value: true);
		bar.SetParent(secondContent);
		bar.localScale = Vector3.one;
		// Starts the bar 30% of its own height above its resting place; the OutBack tween at the
		// end drops it to y = 0. A 400-high bar starts at y = 120.
		bar.anchoredPosition = new Vector2(0f, bar.sizeDelta.y * 0.3f);
		secondContent.sizeDelta = new Vector2(secondContent.sizeDelta.x, bar.sizeDelta.y);
		secondContent.anchoredPosition = Vector2.zero;
		yield return m_secondBar.GetComponent<RectTransform>().DOAnchorPosX(-100f, 0.4f).WaitForCompletion();
		bar.DOKill();
		bar.DOAnchorPosY(0f, 1f).SetDelay(0.1f).SetEase(Ease.OutBack);
	}

	private void ClearSecondBarContent()
	{
		if (secondContent.childCount > 0)
		{
			RectTransform rectTransform = secondContent.GetChild(0) as RectTransform;
			rectTransform.SetParent(base.transform);
			rectTransform.anchoredPosition = new Vector2(2000f, 2000f);
			rectTransform.gameObject.SetActive(value: false);
		}
	}

	public void HideSecondBar()
	{
		// The current bar is cleared at once, not after the animation, so a ShowSecondBar call
		// made while the slide-out is running is not ignored as a repeat.
		m_curBarShowing = null;
		StartCoroutine(HideSecondBarAnim());
	}

	private IEnumerator HideSecondBarAnim()
	{
		yield return new WaitForSeconds(0.15f);
		m_secondBar.DOKill();
		// X = 103 is the hidden position and X = -100 in ShowSecondBarAnim is the shown one.
		yield return m_secondBar.GetComponent<RectTransform>().DOAnchorPosX(103f, 0.4f).WaitForCompletion();
		m_secondBar.gameObject.SetActive(value: false);
	}

	private void JumpTool(Transform toolTF)
	{
		toolTF.DOKill();
		// The tool hops twice back to its local origin in 0.75 s, to show that a new style was
		// loaded.
		toolTF.DOLocalJump(new Vector3(0f, 0f, 0f), 30f, 2, 0.75f).SetEase(Ease.Linear);
	}

	public void OnBrowToolStart()
	{
		ShowSecondBar(m_browIcons);
		// Each tool plays its voice hint only once while this view exists.
		if (!m_browToolPlayVo)
		{
			GameAudio.Instance.PlayVO(8);
			m_browToolPlayVo = true;
		}
	}

	public void OnBrowClick(Transform tf)
	{
		GameAudio.Instance.PlayRandomSound();
		JumpTool(TransformKit.findChild(m_browTool, "Target"));
		// Icon objects are named by a zero-based number, and the texture files start at 1, so icon
		// "0" loads 1.png. If int.Parse returns -1, num is 0 and the per-character original brow
		// is loaded.
		int num = int.Parse(tf.name) + 1;
		string url = null;
		url = ((num != 0) ? ("Makeup/eyebrow/" + GameState.Instance.GetSubjectStr() + "/" + num + ".png") : ("Makeup/eyebrow/original" + GameState.Instance.GetCharaterIndex() + ".png"));
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_eyebrow, num);
		StartCoroutine(LoadTexture(url, delegate(Texture2D obj)
		{
			// The original brow is painted onto the canvas straight away, not left for the child
			// to scribble on.
			if (num != 0)
			{
				m_browTool.GetComponent<MakeupTool>().sourceTex = obj;
			}
			else
			{
				RenderTexturePainter painterCanvas = m_browTool.GetComponent<MakeupTool>().painterCanvas;
				painterCanvas.sourceTexture = obj;
				painterCanvas.ShowScribbleComplete();
				m_browTool.GetComponent<MakeupTool>().sourceTex = obj;
			}
		}));
	}

	public void OnEyeToolStart()
	{
		ShowSecondBar(m_eyeIcons);
	}

	public void OnEyeClick(Transform tf)
	{
		GameAudio.Instance.PlayRandomSound();
		MakeupManager.Instance.viewController.OnEyeClick(tf.gameObject);
	}

	public void OnEyeLashToolStart()
	{
		ShowSecondBar(m_eyelashIcons);
		if (!m_eyelashToolPlayVo)
		{
			GameAudio.Instance.PlayVO(9);
			m_eyelashToolPlayVo = true;
		}
	}

	public void OnEyeLashClick(Transform tf)
	{
		GameAudio.Instance.PlayRandomSound();
		JumpTool(TransformKit.findChild(m_eyelashTool, "Image"));
		int num = int.Parse(tf.name) + 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_eyelash, num);
		string url = "Makeup/eyelash/" + GameState.Instance.GetSubjectStr() + "/" + num + ".png";
		StartCoroutine(LoadTexture(url, delegate(Texture2D obj)
		{
			m_eyelashTool.GetComponent<MakeupTool>().sourceTex = obj;
		}));
	}

	public void OnEyeShadowToolStart()
	{
		ShowSecondBar(m_eyeshadowIcons);
	}

	public void OnEyeShadowClick(Transform tf)
	{
		GameAudio.Instance.PlayRandomSound();
		JumpTool(TransformKit.findChild(m_eyeshadowTool, "Target"));
		int num = int.Parse(tf.name) + 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_eyeshadow, num);
		string text = "Makeup/eyeshadow/" + GameState.Instance.GetSubjectStr() + "/" + num + ".png";
		Debug.Log("####  url  ####" + text);
		StartCoroutine(LoadTexture(text, delegate(Texture2D obj)
		{
			m_eyeshadowTool.GetComponent<MakeupTool>().sourceTex = obj;
		}));
	}

	public void OnBlushToolStart()
	{
		ShowSecondBar(m_blushIcons);
		if (!m_blushToolPlayVo)
		{
			GameAudio.Instance.PlayVO(10);
			m_blushToolPlayVo = true;
		}
	}

	public void OnBlushClick(Transform tf)
	{
		GameAudio.Instance.PlayRandomSound();
		JumpTool(TransformKit.findChild(m_blushTool, "Target"));
		int num = int.Parse(tf.name) + 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_blusher, num);
		// Unlike the other styles, blusher textures are not split by subject.
		string url = "Makeup/blusher/" + num + ".png";
		StartCoroutine(LoadTexture(url, delegate(Texture2D obj)
		{
			m_blushTool.GetComponent<MakeupTool>().sourceTex = obj;
		}));
	}

	public void OnFacepaintToolStart()
	{
		ShowSecondBar(m_facepaintIcons);
		if (!m_facepaintToolPlayVo)
		{
			GameAudio.Instance.PlayVO(11);
			m_facepaintToolPlayVo = true;
		}
	}

	public void OnFacepaintClick(Transform tf)
	{
		GameAudio.Instance.PlayRandomSound();
		JumpTool(TransformKit.findChild(m_facepaintTool, "Target"));
		int num = int.Parse(tf.name) + 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_facepaint, num);
		string url = "Makeup/facepaint/" + GameState.Instance.GetSubjectStr() + "/" + num + ".png";
		StartCoroutine(LoadTexture(url, delegate(Texture2D obj)
		{
			m_facepaintTool.GetComponent<MakeupTool>().sourceTex = obj;
		}));
	}

	public void OnLipToolStart()
	{
		ShowSecondBar(m_lipIcons);
	}

	public void OnLipClick(Transform tf)
	{
		GameAudio.Instance.PlayRandomSound();
		JumpTool(TransformKit.findChild(m_lipTool, "Image"));
		int num = int.Parse(tf.name) + 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_lip, num);
		// Plain lip and colorful lip exclude each other: choosing one records -1 for the other
		// match type.
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_lipcolorful, -1);
		string url = "Makeup/lip/normal/" + num + ".png";
		StartCoroutine(LoadTexture(url, delegate(Texture2D obj)
		{
			m_lipTool.GetComponent<MakeupTool>().sourceTex = obj;
		}));
	}

	public void OnLipColorfulToolStart()
	{
		ShowSecondBar(m_lipColorfulIcons);
		if (!m_lipColorfulToolPlayVo)
		{
			GameAudio.Instance.PlayVO(12);
			m_lipColorfulToolPlayVo = true;
		}
	}

	public void OnLipColorfulClick(Transform tf)
	{
		GameAudio.Instance.PlayRandomSound();
		JumpTool(TransformKit.findChild(m_lipColorfulTool, "Image"));
		int num = int.Parse(tf.name) + 1;
		// Same rule as OnLipClick, in reverse: the plain lip choice is cleared.
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_lip, -1);
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_lipcolorful, num);
		string url = "Makeup/lip/colorful/" + num + ".png";
		StartCoroutine(LoadTexture(url, delegate(Texture2D obj)
		{
			m_lipColorfulTool.GetComponent<MakeupTool>().sourceTex = obj;
		}));
	}

	public void UnlockLevels()
	{
	}

	public void UnlockContents()
	{
		UnlockToolIcons(m_browIcons);
		UnlockToolIcons(m_eyeIcons);
		UnlockToolIcons(m_eyelashIcons);
		UnlockToolIcons(m_eyeshadowIcons);
		UnlockToolIcons(m_blushIcons);
		UnlockToolIcons(m_facepaintIcons);
		UnlockToolIcons(m_lipIcons);
		UnlockToolIcons(m_lipColorfulIcons);
	}

	private void UnlockToolIcons(Transform icons)
	{
		if (!icons)
		{
			return;
		}
		// Inactive buttons are included, because icon sets that are not in the side bar are turned
		// off.
		foreach (ToolIconButton item in icons.GetComponentsInChildren<ToolIconButton>(includeInactive: true))
		{
			item.Unlock(showEffect: false);
		}
	}
}
