/*
 * A level node on the map road. Each of its three states sets the node's collider, the badge
 * sprite on m_num and the colour of the "num" child. ClickAnim plays a squash-and-stretch bounce.
 */
using UnityEngine;
using DG.Tweening;

public class MapRoadNode : MonoBehaviour
{
	/// <summary>
	/// Gray turns off the collider so the node can't be tapped; UnPlay and Played keep it tappable
	/// and differ only in badge sprite and number colour.
	/// </summary>
	public enum State { Gray, UnPlay, Played }

	public State m_state;

	public Sprite mapStatusGray;
	public Sprite mapStatusUnPlayed;
	public Sprite mapStatusPlayed;
	public Transform m_num;

	void Awake(){}

	public void SetNodeState(State state)
	{
		switch (state) 
		{
		case State.Gray:
			SetGrayState ();
			break;
		case State.UnPlay:
			SetUnPlayState ();
			break;
		case State.Played:
			SetPlayedState ();
			break;
		}
	}

	/// <summary>
	/// Gives the same tappable look as the UnPlay state.
	/// </summary>
	public void SetValidAnim()
	{
		this.transform.GetComponent<Collider2D>().enabled = true;
		m_num.GetComponent<SpriteRenderer>().sprite = mapStatusUnPlayed;

		// m_num needs a child named "num" with a SpriteRenderer; otherwise Find returns null and
		// the next call fails.
		var tempNum = m_num.Find("num").GetComponent<SpriteRenderer> ();
		var temp = new Color32 (217, 0, 93, 255);
		tempNum.color = temp;
	}

	private void SetGrayState()
	{
		this.transform.GetComponent<Collider2D>().enabled = false;
		m_num.GetComponent<SpriteRenderer>().sprite = mapStatusGray;

		var tempNum = m_num.Find("num").GetComponent<SpriteRenderer> ();
		var temp = new Color32 (134, 134, 134, 255);
		tempNum.color = temp;
	}

	private void SetUnPlayState()
	{
		this.transform.GetComponent<Collider2D>().enabled = true;
		m_num.GetComponent<SpriteRenderer>().sprite = mapStatusUnPlayed;

		var tempNum = m_num.Find("num").GetComponent<SpriteRenderer> ();
		var temp = new Color32 (217, 0, 93, 255);
		tempNum.color = temp;
	}

	private void SetPlayedState()
	{
		this.transform.GetComponent<Collider2D>().enabled = true;
		m_num.GetComponent<SpriteRenderer>().sprite = mapStatusPlayed;

		var tempNum = m_num.Find("num").GetComponent<SpriteRenderer> ();
		var temp = new Color32 (46, 113, 226, 255);
		tempNum.color = temp;
	}

	public void ClickAnim()
	{
		var tempTF = this.transform;

		Sequence s = DOTween.Sequence ();

		Vector3 originScale = new Vector3 (1f, 1f, 1f);
		float scaleSubNum = 0.13f;
		float time = 0.5f;
		// Scale goes to (1.13, 0.87), then (0.87, 1.13), 0.125 s each, then to (1, 1) in about
		// 0.167 s. The bounce lasts about 0.42 s and ends at scale 1 whatever the starting scale.
		s.Append (tempTF.DOScale (new Vector3 (originScale.x + scaleSubNum, originScale.y - scaleSubNum, 1f), time / 4f));
		s.Append (tempTF.DOScale (new Vector3 (originScale.x - scaleSubNum, originScale.y + scaleSubNum, 1f), time / 4f));
		s.Append (tempTF.DOScale (new Vector3 (originScale.x, originScale.y, 1f), time / 3f));
		s.Play ();

		MapManager.Instance.togetherParticle.transform.position = tempTF.position;
		MapManager.Instance.togetherParticle.Play ();
	}
}
