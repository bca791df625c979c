/*
 * Map scene UI: in Free mode Init shows a character button, whose handler loads "SelectCharater".
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MapUIController : MonoBehaviour
{
	public RectTransform btn_music;
	public Transform m_btnCharater;

	public void Init()
	{
		// The button is never hidden here; in other modes its scene default applies.
		if (GameState.Instance.GetMode () == GameState.Mode.Free)
			m_btnCharater.gameObject.SetActive (true);
	}

	public IEnumerator ShowUI()
	{
		yield return new WaitForSeconds (0f);
	}

	public void OnClickPreButton()
	{
	}

	public void OnClickCharacterBtn()
	{
		Loading.Create ("SelectCharater", 0f);
	}
}
