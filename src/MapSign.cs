/*
 * Moves a marker between level points, which are children of m_roadsTF named "L" plus an index.
 * The moves are DOTween sequences, and each move method returns a fixed duration in seconds.
 */
using UnityEngine;
using DG.Tweening;

public class MapSign : MonoBehaviour
{
	public Transform m_roadsTF;


	void Awake(){}

	public void SetCurrentPosition(int currentIndex)
	{
		var levelTF = TransformKit.findChild (m_roadsTF, "L" + currentIndex);
		transform.localPosition = levelTF.localPosition;
		transform.localScale = Vector3.zero;
	}

	public float MoveTheFirstTime()
	{	
		var levelTF = TransformKit.findChild (m_roadsTF, "L1");

		var s = DOTween.Sequence ();
		var tweener = transform.DOLocalMove(levelTF.localPosition, 10);
		s.Append (tweener).SetEase (Ease.Linear);

		// The marker starts shrinking at 9 s, so it is gone when the 10 s linear move ends; the
		// method returns a fixed 11.
		var tweener2 = transform.DOScale (0, 1).SetDelay (9);
		s.Join (tweener2);

		s.Play ();
		return 11;
	}

	public float Move(int srcIndex, int destIndex)
	{
		var srcLevelTF = TransformKit.findChild (m_roadsTF, "L" + srcIndex);
		var destLevelTF = TransformKit.findChild (m_roadsTF, "L" + destIndex);

		bool goLeft = true;
		// Equal x counts as going left; going right sets the x scale to -1, which mirrors the
		// marker.
		if (destLevelTF.localPosition.x > srcLevelTF.localPosition.x) goLeft = false;
		var scaleSymbol = goLeft ? 1f : -1f;
		var flipSymbol = goLeft ? 1f : -1f;
		
		transform.localPosition = srcLevelTF.localPosition;
		transform.localScale = Vector3.zero;
		Sequence s = DOTween.Sequence ();

		s.Append (transform.DOScale(new Vector3(1f * flipSymbol, 1, 0), 1));
		var tweener = transform.DOLocalMove(destLevelTF.localPosition, 5);
		s.Join (tweener).SetEase (Ease.Linear);
		// Timeline: a 1 s delay, then a 1 s scale-in joined with a 5 s move, then a 1 s shrink
		// starting at 5 s, so 1 + 5 + 1 = 7, the value returned.
		s.SetDelay(1);
		s.Append (transform.DOScale (0, 1));

		s.Play ();
		return 7;
	}
	
	
}
