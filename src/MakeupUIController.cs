/*
 * Runs the makeup screen's interface. Init picks the finish and back buttons by game mode and
 * preloads the default brow and eyelash textures. It also builds the per-character icon bars and
 * wires each icon button to its click handler. A tool's Start handler slides its icon bar into the
 * second bar, and a click handler records the chosen index in GameState, loads that texture by
 * path and hands it to the tool's MakeupTool. Only one bar sits in secondContent at a time, and
 * m_curBarShowing tracks it. The navigation buttons save the design before loading another scene
 * or open a grade popup.
 */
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

	/// <summary>
	/// Private and set only by Init from a per-character prefab, so it stays null until Init runs;
	/// the eyelash, eyeshadow and facepaint bars work the same way.
	/// </summary>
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

	/// <summary>
	/// Recorded in Start from the tool's local position in the scene.
	/// </summary>
	private Vector3 m_browToolOriginPos;

	private Vector3 m_blushToolOriginPos;

	private Vector3 m_facepaintToolOriginPos;

	public ToolBench m_toolBench;

	/// <summary>
	/// One flag per makeup item, set by MarkItemFinish; completion checks indices 0 to 4, so the
	/// array needs at least five entries.
	/// </summary>
	public bool[] m_itemFinishs;

	private bool m_hadPlayLevelParticleDone;

	private bool m_hadPlayBlushVoice;

	private bool m_hadPlayFacePaintVoice;

	/// <summary>
	/// The bar currently parented under secondContent, or null after HideSecondBar; ShowSecondBar
	/// compares against it to skip re-showing the same bar.
	/// </summary>
	private RectTransform m_curBarShowing;

	/// <summary>
	/// Each of these PlayVo flags lets its tool's voice line play only on the first Start call for
	/// that tool.
	/// </summary>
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

	/// <summary>
	/// Must run before the brow, eyelash, eyeshadow or facepaint Start handlers, since it creates
	/// the bars they pass to ShowSecondBar.
	/// </summary>
	public void Init()
	{
		switch (GameState.Instance.GetMode())
		{
		case GameState.Mode.Free:
			m_menuList.ShowFinishBtn(true);
			break;
		case GameState.Mode.Level:
			m_menuList.ShowBackBtn(true);
			m_menuList.ShowFinishBtn(false);
			break;
		}
		// Index 1 is the first texture file and matches icon "0" in the click handlers, so the
		// default agrees with what a first click would select.
		int browIndex = 1;
		string browUrl = "Makeup/eyebrow/" + GameState.Instance.GetSubjectStr() + "/" + browIndex + ".png";
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_eyebrow, browIndex);
		// The callback runs when the LoadTexture coroutine invokes it, so the tool keeps its
		// previous sourceTex until then.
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
		// The prefab name carries the subject character as a suffix, so each character gets its
		// own set of icons.
		string browIconsName = "BrowIcons_" + GameState.Instance.GetSubjectChar();
		RectTransform browIcons = UnityEngine.Object.Instantiate(Resources.Load<RectTransform>(browIconsName));
		if (browIcons)
		{
			browIcons.SetParent(transform);
			// Parked at local X 1270 under this view until ShowSecondBarAnim reparents it into
			// secondContent.
			browIcons.localPosition = new Vector3(1270f, 0f, 0f);
			browIcons.localScale = Vector3.one;
			browIcons.name = "BrowIcons";
			m_browIcons = browIcons;
			ToolIconButton[] browButtons = m_browIcons.GetComponentsInChildren<ToolIconButton>();
			for (int i = 0; i < browButtons.Length; i++)
			{
				// Copied into a variable declared inside the loop so each listener closure
				// captures its own button rather than the shared loop counter.
				ToolIconButton iBtn = browButtons[i];
				iBtn.onClickEvent.AddListener(delegate
				{
					OnBrowClick(iBtn.transform);
				});
			}
		}
		string eyelashIconsName = "EyelashIcons_" + GameState.Instance.GetSubjectChar();
		RectTransform eyelashIcons = UnityEngine.Object.Instantiate(Resources.Load<RectTransform>(eyelashIconsName));
		if (eyelashIcons)
		{
			eyelashIcons.SetParent(transform);
			eyelashIcons.localPosition = new Vector3(1270f, 0f, 0f);
			eyelashIcons.localScale = Vector3.one;
			eyelashIcons.name = "EyelashIcons";
			m_eyelashIcons = eyelashIcons;
			ToolIconButton[] eyelashButtons = m_eyelashIcons.GetComponentsInChildren<ToolIconButton>();
			for (int i = 0; i < eyelashButtons.Length; i++)
			{
				ToolIconButton iBtn = eyelashButtons[i];
				iBtn.onClickEvent.AddListener(delegate
				{
					OnEyeLashClick(iBtn.transform);
				});
			}
		}
		string eyeshadowIconsName = "EyeshadowIcons_" + GameState.Instance.GetSubjectChar();
		RectTransform eyeshadowIcons = UnityEngine.Object.Instantiate(Resources.Load<RectTransform>(eyeshadowIconsName));
		if (eyeshadowIcons)
		{
			eyeshadowIcons.SetParent(transform);
			eyeshadowIcons.localPosition = new Vector3(1270f, 0f, 0f);
			eyeshadowIcons.localScale = Vector3.one;
			eyeshadowIcons.name = "EyeshadowIcons";
			m_eyeshadowIcons = eyeshadowIcons;
			ToolIconButton[] eyeshadowButtons = m_eyeshadowIcons.GetComponentsInChildren<ToolIconButton>();
			for (int i = 0; i < eyeshadowButtons.Length; i++)
			{
				ToolIconButton iBtn = eyeshadowButtons[i];
				iBtn.onClickEvent.AddListener(delegate
				{
					OnEyeShadowClick(iBtn.transform);
				});
			}
		}
		string facepaintIconsName = "FacepaintIcons_" + GameState.Instance.GetSubjectChar();
		RectTransform facepaintIcons = UnityEngine.Object.Instantiate(Resources.Load<RectTransform>(facepaintIconsName));
		if (facepaintIcons)
		{
			facepaintIcons.SetParent(transform);
			facepaintIcons.localPosition = new Vector3(1270f, 0f, 0f);
			facepaintIcons.localScale = Vector3.one;
			facepaintIcons.name = "FacepaintIcons";
			m_facepaintIcons = facepaintIcons;
			ToolIconButton[] facepaintButtons = m_facepaintIcons.GetComponentsInChildren<ToolIconButton>();
			for (int i = 0; i < facepaintButtons.Length; i++)
			{
				ToolIconButton iBtn = facepaintButtons[i];
				iBtn.onClickEvent.AddListener(delegate
				{
					OnFacepaintClick(iBtn.transform);
				});
			}
		}
	}

	/// <summary>
	/// The design is captured before the popup opens, then the texture is handed to the popup.
	/// </summary>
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
		// Save runs before Loading.Create starts the switch, so the current makeup is stored
		// first.
		MakeupManager.Instance.viewController.Save();
		Loading.Create("Dressup", 0.5f);
	}

	public void OnPreBtnClick()
	{
		GameAudio.Instance.PlayNextButton();
		MakeupManager.Instance.viewController.Save();
		// Static flag for HairManager, set before the scene load begins so it is already in place
		// when the Hair scene starts.
		HairManager.isMakeupEnter = true;
		Loading.Create("Hair", 0.5f);
	}

	/// <summary>
	/// Any page change closes the second bar; Next shows only on the last page, e.g. page 3 of 3,
	/// and hides on every other page.
	/// </summary>
	public void OnChangePage(PageView pageView)
	{
		GameAudio.Instance.PlayBenchChangePage();
		HideSecondBar();
		if (pageView.currentPage == pageView.totalPage)
		{
			m_menuList.ShowNextBtn(true);
		}
		else
		{
			m_menuList.ShowNextBtn(false);
		}
	}

	public void MarkItemFinish(int index)
	{
		// Out-of-range indices are ignored.
		if (index >= 0 && index < m_itemFinishs.Length)
		{
			m_itemFinishs[index] = true;
			// Only indices 0 to 4 decide completion, and the callback fires on every call made
			// after all five are set, not only the first.
			if (m_itemFinishs[0] && m_itemFinishs[1] && m_itemFinishs[2] && m_itemFinishs[3] && m_itemFinishs[4])
			{
				MarkItemFinishCallBack();
			}
		}
	}

	private void MarkItemFinishCallBack()
	{
		MakeupManager.Instance.MarkLevelDone();
		// MarkLevelDone runs on each such call, while the particle effect is guarded so it plays
		// once.
		if (!m_hadPlayLevelParticleDone)
		{
			MakeupManager.Instance.levelfinishParticle.Play();
			m_hadPlayLevelParticleDone = true;
		}
	}

	/// <summary>
	/// Hides first, then drops the shown tool 220 units below its current Y and tweens it back up
	/// over 0.4 s; a name that is not found is skipped on either side.
	/// </summary>
	public void ShowBenchToolAndHideOther(string showToolName, string hideToolName)
	{
		Transform showTool = TransformKit.findChild(m_bench, showToolName);
		Transform hideTool = TransformKit.findChild(m_bench, hideToolName);
		if (hideTool)
		{
			hideTool.gameObject.SetActive(false);
		}
		if (showTool)
		{
			showTool.gameObject.SetActive(true);
			float y = showTool.localPosition.y;
			TransformKit.SetLocalPosY(showTool, y - 220f);
			showTool.DOLocalMoveY(y, 0.4f);
		}
	}

	/// <summary>
	/// Tweens the tool 500 units right of wherever it is now, over 1 s.
	/// </summary>
	public void HideBenchTool(string hideToolName)
	{
		Transform hideTool = TransformKit.findChild(m_bench, hideToolName);
		if (hideTool)
		{
			hideTool.gameObject.SetActive(true);
			float x = hideTool.localPosition.x;
			hideTool.DOLocalMoveX(x + 500f, 1f);
		}
	}

	/// <summary>
	/// DOKill stops any earlier slide so the two moves don't fight; isShow picks X 220, otherwise X
	/// 1000, eased with InBack.
	/// </summary>
	public void ShowSpaBenchRightTool(string showToolName, bool isShow)
	{
		Transform tfWithControl = TransformKit.findChild(m_bench, showToolName);
		tfWithControl.DOKill();
		float targetPosX = isShow ? 220f : 1000f;
		tfWithControl.DOLocalMoveX(targetPosX, 0.6f).SetEase(Ease.InBack);
	}

	public void ShowToolFinishTick(Transform tf)
	{
		// The tick display is delegated to m_toolBench before the overall check runs.
		m_toolBench.ShowToolFinishTick(tf);
		CheckAllToolFinish();
	}

	private void CheckAllToolFinish()
	{
	}

	/// <summary>
	/// Same slide-in as ShowBenchToolAndHideOther, but showToolName must resolve to a child of
	/// m_bench because it is used without a check.
	/// </summary>
	public void ShowSpaBenchTool(string showToolName, string hideToolName)
	{
		Transform showTool = TransformKit.findChild(m_bench, showToolName);
		Transform hideTool = TransformKit.findChild(m_bench, hideToolName);
		if (hideTool)
		{
			hideTool.gameObject.SetActive(false);
		}
		showTool.gameObject.SetActive(true);
		float y = showTool.localPosition.y;
		TransformKit.SetLocalPosY(showTool, y - 220f);
		showTool.DOLocalMoveY(y, 0.4f);
	}

	/// <summary>
	/// Waits 0.6 s, slides Bench down to anchored Y -200 and destroys it, then places MakeupBench
	/// at Y -200, activates it and slides it up to Y 100. Each yield waits for its tween, so the
	/// two benches never move at once.
	/// </summary>
	public IEnumerator SwitchMakeup()
	{
		yield return new WaitForSeconds(0.6f);
		// Both benches are looked up before Bench is destroyed.
		Transform benchTF = TransformKit.findChild(transform, "Bench");
		Transform makeupBenchTF = TransformKit.findChild(transform, "MakeupBench");
		yield return benchTF.GetComponent<RectTransform>().DOAnchorPosY(-200f, 0.4f).WaitForCompletion();
		DestroyImmediate(benchTF.gameObject);
		makeupBenchTF.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -200f);
		makeupBenchTF.gameObject.SetActive(true);
		yield return makeupBenchTF.GetComponent<RectTransform>().DOAnchorPosY(100f, 0.4f).SetEase(Ease.InBack).WaitForCompletion();
	}

	public void OnMakeupBenchItemClick(Transform tf)
	{
		// Item objects are named by number and the name is parsed as the item number; items 2 and
		// 4 open nothing.
		switch (int.Parse(tf.name))
		{
		case 1:
			ShowSecondBar(m_browIcons);
			break;
		case 2:
			break;
		case 3:
			ShowSecondBar(m_Lv4BlushIcons);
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

	/// <summary>
	/// Requesting the bar already showing does nothing; otherwise the switch runs as a coroutine.
	/// </summary>
	public void ShowSecondBar(RectTransform bar)
	{
		if (m_curBarShowing == bar)
		{
			return;
		}
		StartCoroutine(ShowSecondBarAnim(bar));
	}

	/// <summary>
	/// After 0.15 s the current bar is hidden unless this bar was already recorded by an
	/// overlapping call, then the new bar is moved into secondContent and slid in.
	/// </summary>
	private IEnumerator ShowSecondBarAnim(RectTransform bar)
	{
		yield return new WaitForSeconds(0.15f);
		if (m_curBarShowing != bar)
		{
			yield return StartCoroutine(HideSecondBarAnim());
		}
		GameAudio.Instance.PlaySidebar();
		m_curBarShowing = bar;
		m_secondBar.DOKill();
		m_secondBar.gameObject.SetActive(true);
		ClearSecondBarContent();
		bar.gameObject.SetActive(true);
		bar.SetParent(secondContent);
		bar.localScale = Vector3.one;
		// The bar starts 30% of its height above its rest spot, e.g. a 400-high bar starts at Y
		// 120 and springs down to 0 once the panel reaches X -100.
		bar.anchoredPosition = new Vector2(0f, bar.sizeDelta.y * 0.3f);
		// secondContent takes the bar's height and is reset to the origin, so it fits the bar that
		// was just placed in it.
		secondContent.sizeDelta = new Vector2(secondContent.sizeDelta.x, bar.sizeDelta.y);
		secondContent.anchoredPosition = Vector2.zero;
		yield return m_secondBar.GetComponent<RectTransform>().DOAnchorPosX(-100f, 0.4f).WaitForCompletion();
		bar.DOKill();
		bar.DOAnchorPosY(0f, 1f).SetDelay(0.1f).SetEase(Ease.OutBack);
	}

	private void ClearSecondBarContent()
	{
		// Only the first child is moved out: it goes back under this view at (2000, 2000) and is
		// deactivated, so it can be shown again later.
		if (secondContent.childCount > 0)
		{
			RectTransform content = secondContent.GetChild(0) as RectTransform;
			content.SetParent(transform);
			content.anchoredPosition = new Vector2(2000f, 2000f);
			content.gameObject.SetActive(false);
		}
	}

	public void HideSecondBar()
	{
		// Cleared at once, before the animation, so an immediate ShowSecondBar for the same bar is
		// not ignored.
		m_curBarShowing = null;
		StartCoroutine(HideSecondBarAnim());
	}

	private IEnumerator HideSecondBarAnim()
	{
		yield return new WaitForSeconds(0.15f);
		m_secondBar.DOKill();
		// X = 103 is the hidden position and X = -100 in ShowSecondBarAnim is the shown one.
		yield return m_secondBar.GetComponent<RectTransform>().DOAnchorPosX(103f, 0.4f).WaitForCompletion();
		m_secondBar.gameObject.SetActive(false);
	}

	private void JumpTool(Transform toolTF)
	{
		// DOKill first so repeated clicks restart the hop instead of stacking: two 30-unit jumps
		// over 0.75 s, ending at local zero.
		toolTF.DOKill();
		toolTF.DOLocalJump(Vector3.zero, 30f, 2, 0.75f).SetEase(Ease.Linear);
	}

	public void OnBrowToolStart()
	{
		ShowSecondBar(m_browIcons);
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
		// "0" loads 1.png. An icon named "-1" gives index 0, which loads the per-character original
		// brow.
		int index = int.Parse(tf.name) + 1;
		string url = (index != 0) ? ("Makeup/eyebrow/" + GameState.Instance.GetSubjectStr() + "/" + index + ".png") : ("Makeup/eyebrow/original" + GameState.Instance.GetCharaterIndex() + ".png");
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_eyebrow, index);
		StartCoroutine(LoadTexture(url, delegate(Texture2D obj)
		{
			if (index != 0)
			{
				m_browTool.GetComponent<MakeupTool>().sourceTex = obj;
			}
			else
			{
				// For index 0 the painter canvas also takes the texture and ShowScribbleComplete
				// is called, besides updating sourceTex.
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
		// Unlike brows, index 0 has no special case here and loads 0.png from the subject folder.
		int index = int.Parse(tf.name) + 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_eyelash, index);
		string url = "Makeup/eyelash/" + GameState.Instance.GetSubjectStr() + "/" + index + ".png";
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
		int index = int.Parse(tf.name) + 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_eyeshadow, index);
		string url = "Makeup/eyeshadow/" + GameState.Instance.GetSubjectStr() + "/" + index + ".png";
		Debug.Log("####  url  ####" + url);
		StartCoroutine(LoadTexture(url, delegate(Texture2D obj)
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
		int index = int.Parse(tf.name) + 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_blusher, index);
		// Blusher paths have no subject folder, so every subject shares the same files, e.g. icon
		// "2" loads Makeup/blusher/3.png.
		string url = "Makeup/blusher/" + index + ".png";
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
		int index = int.Parse(tf.name) + 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_facepaint, index);
		string url = "Makeup/facepaint/" + GameState.Instance.GetSubjectStr() + "/" + index + ".png";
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
		int index = int.Parse(tf.name) + 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_lip, index);
		// Picking a normal lip sets the colorful lip choice to -1, and OnLipColorfulClick does the
		// reverse, so only one lip kind is recorded at a time.
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_lipcolorful, -1);
		string url = "Makeup/lip/normal/" + index + ".png";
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
		int index = int.Parse(tf.name) + 1;
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_lip, -1);
		GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_lipcolorful, index);
		string url = "Makeup/lip/colorful/" + index + ".png";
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
		// Bars that are still null, such as the Init-created ones before Init runs, are skipped by
		// UnlockToolIcons.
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
		// Passing true includes inactive children, so icons in bars that are parked and
		// deactivated are unlocked as well.
		foreach (ToolIconButton item in icons.GetComponentsInChildren<ToolIconButton>(true))
		{
			item.Unlock(false);
		}
	}
}
