/*
 * Slides a panel of tool icons in and out and marks finished tools with a tick child. Show blocks
 * input through BlockLayer and pulls each tool left by m_moveOffset. ShowAnim then slides the
 * panel to x 0 and pushes the tools back right one at a time with a sound, then lifts the block.
 * Hide slides the panel to x -90 and deactivates it. ShowToolFinishTick adds at most one
 * "FinishTick" child per tool and counts it; Reset destroys these ticks and zeroes the count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class ToolBench : MonoBehaviour {

	#region Public properties

	public Transform[] m_toolTransforms;
	public int			m_finishCount;
	/// <summary>
	/// With 200, a tool at x 50 is moved to -150 by Show and tweened back to 50 by ShowAnim.
	/// </summary>
	public float		m_moveOffset = 200;

	#endregion

	void Awake() {

	}

	public void Show() {
		BlockLayer.Show ("BlockLayer2");
		this.gameObject.SetActive (true);
		for (int i = 0; i < m_toolTransforms.Length; i++) {
			RectTransform rt = m_toolTransforms [i] as RectTransform;
			Vector2 pos = rt.anchoredPosition;
			pos.x -= m_moveOffset;
			rt.anchoredPosition = pos;
		}
		StartCoroutine (ShowAnim ());
	}

	private IEnumerator ShowAnim() {
		yield return new WaitForSeconds (0.4f);
		PlayShowSound ();
		yield return this.GetComponent<RectTransform>().DOAnchorPosX(0f, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
		yield return new WaitForSeconds (0.05f);
		for (int i = 0; i < m_toolTransforms.Length; i++) {
			RectTransform rt = m_toolTransforms [i] as RectTransform;
			rt.DOAnchorPosX (rt.anchoredPosition.x + m_moveOffset, 0.25f).SetEase (Ease.OutBack);
			PlayShowToolSound ();
			yield return new WaitForSeconds (0.1f);
		}
		// Input stays blocked until every tool has started its tween: 0.4 + 0.4 + 0.05 + 0.1 per
		// tool, which is 1.15 s for three tools.
		BlockLayer.Remove ();
	}

	public void Hide() {
		this.transform.DOKill ();
		AudioManager.Instance.PlaySoundEffect( "UI/rope_swing", 1f, 0f );
		this.transform.GetComponent<RectTransform> ().DOAnchorPosX (-90f, 0.4f).SetEase (Ease.InBack).OnComplete (()=>{
			this.gameObject.SetActive(false);
		});
	}

	public void ShowToolFinishTick(Transform tf) {
		string tickName = "FinishTick";
		// An existing tick means this tool was already counted, so m_finishCount grows at most
		// once per tool.
		if (tf.FindChild (tickName)) {
			return;
		}
		m_finishCount ++;
		ToolFinishTickController tick = Instantiate<ToolFinishTickController> (Resources.Load<ToolFinishTickController>( "ToolFinishTick" ));
		if (tick) {
			// The tick is named so that the checks in ShowToolFinishTick and Reset can find it by
			// name.
			tick.name = tickName;
			tick.transform.SetParent(tf);
			tick.transform.localPosition = Vector3.zero;
			tick.transform.localScale = Vector3.one;
			tick.Show();
		}
	}

	public void Reset() {
		m_finishCount = 0;
		for (int i = 0; i < m_toolTransforms.Length; i++) {
			RectTransform rt = m_toolTransforms [i] as RectTransform;
			Transform tick = rt.Find ("FinishTick");
			if (tick != null) {
				// Destroy takes effect at the end of the frame, so a ShowToolFinishTick call in
				// the same frame still finds the old tick and skips that tool.
				Destroy (tick.gameObject);
			}
		}
	}

	private void PlayShowSound() {
		AudioManager.Instance.PlaySoundEffect( "Sound/sidebar", 1f, 0f );
	}
	private void PlayShowToolSound() {
		AudioManager.Instance.PlaySoundEffect( "Sound/swish3", 1f, 0f );
	}
}
