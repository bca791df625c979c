/*
 * Runs the map view. Awake takes a one-time "UnlockedMap" value from shared data and greys the
 * stars beyond saved progress. StartAnim scrolls the ground into place. A tap bounces the star,
 * and then LoadNextLv sets the subject, zooms toward the star and loads the next scene for the
 * game mode.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class MapViewController : BaseView
{
	#region VARIABLES

	public SpriteRenderer bg;
	public Transform container;
	public Transform roadLvs;

	public Sprite mapStatusGray;
	public Sprite mapStatusUnPlayed;
	public Sprite mapStatusPlayed;
	public Transform sign;

	private List<Transform> m_PathNodes = new List<Transform>();

	private bool	m_HaveUnlockMap;
	private int		m_CurrentUnlockMap;
	private int 	m_CurrentLv;
	private int		m_NextLv;

	public Transform[] lvContainerPos;
	public Particle2DSystem activeParticle;

	private bool	roadHadConner = true;
	private bool m_signMoving = false;
	public GroundScroll m_groundScroll;

	public ParticleSystem m_tapParticle;
	public Transform[] m_stars;

	public Transform[] m_clicks;

	#endregion

	#region 重载

	void Awake()
	{
		// The entry is removed once it is read, so only the first view to load afterwards sees it.
		if (BasePageManager.sharedData.ContainsKey ("UnlockedMap")) 
		{
			m_CurrentUnlockMap = (int)BasePageManager.sharedData ["UnlockedMap"];
			BasePageManager.sharedData.Remove ("UnlockedMap");
			m_HaveUnlockMap = true;
			Debug.Log ("####  Map 解锁  ####" + m_CurrentUnlockMap);
		}

		ReloadState ();
	}

	public void Init()
	{
		InitDO ();
	}

	#endregion

	#region FUNCTION

	private void LoadNextLv()
	{
		// Maps 1 to 3 set the Hard, Soft or Cotton subject, record the current map and play voice
		// clips 23 to 25.
		switch (m_NextLv)
		{
		case 1:
			GameState.Instance.SetSubject (GameState.Subject.Hard);
			UnlockManager.currentMap = 1;
			GameAudio.Instance.PlayVO (23);
			break;
		case 2:
			GameState.Instance.SetSubject (GameState.Subject.Soft);
			UnlockManager.currentMap = 2;
			GameAudio.Instance.PlayVO (24);
			break;
		case 3:
			GameState.Instance.SetSubject (GameState.Subject.Cotton);
			UnlockManager.currentMap = 3;
			GameAudio.Instance.PlayVO (25);
			break;
		}
	
		float scaleNum = 1.3f;
		var clickTF = m_stars[m_NextLv-1];

		// Scaling to 1.3 while reading the star's position makes temp the star's spot after the
		// zoom; the scale is then reset to 1 and tweened to 1.3 over 3 s.
		container.localScale = Vector3.one * scaleNum;
		Vector3 temp = new Vector3(clickTF.position.x,clickTF.position.y + 3f,0);
		container.localScale = Vector3.one;
		container.DOScale (scaleNum, 3f);
		
		if (m_NextLv >= 1 && m_NextLv <= lvContainerPos.Length) 
		{
			Transform tf = lvContainerPos [m_NextLv - 1];
			if (tf) 
			{
				Vector3 p = new Vector3 (temp.x, temp.y, Camera.main.transform.position.z);
				// Keeps the camera's z and moves it 3 units above the zoomed star position, in
				// step with the zoom.
				Camera.main.transform.DOMove (p, 3f);
			}
		}

		switch (GameState.Instance.GetMode()) 
		{
		case GameState.Mode.Level:
			Loading.Create ("SelectLevel",3);
			break;
		case GameState.Mode.Free:
			GameState.Instance.SetMatchCustomIndexsSameToInitIndexs ();
			GameState.Instance.SetLevel (GameState.Level.Level1);
			Loading.Create ("Hair",3);
			break;
		}
	}

	public void ResetProgress()
	{
		m_CurrentUnlockMap = 1;
		ReloadState ();
		StartCoroutine (AnimState ());
		m_HaveUnlockMap = false;
	}

	void OnClick(SpriteLayerInputManager.TouchEvent evt)
	{
		// The name needs a number after its first six characters; other tails, and numbers outside
		// 1 to 5, are ignored.
		string resultStr = evt.pointerOnObject.name.Substring (6);
		int index = -1;
		if (!int.TryParse(resultStr, out index))
			return;

		if (index < 1 || index > 5)
			return;
	
		m_NextLv = index;

		var lockObj = evt.pointerOnObject.GetComponent<MapTouchLock> ();

		if (lockObj) 
		{
			bool click = lockObj.OnClick (); 
			if (click)
				StartCoroutine (ClickAnim (index));
		}
		else
			StartCoroutine (ClickAnim (index));
	}

	private IEnumerator ClickAnim(int touchIndex)
	{
		// Blocks input for about 2.15 s, until the next scene is requested.
		BlockLayer.Show ("BlockLayer2");
		m_groundScroll.StopAutoScroll ();

		yield return new WaitForSeconds (0.15f);

		GameAudio.Instance.PlayCommonButton ();

		var starTF = m_stars [touchIndex - 1];
		// The target is nearly the star's own position, so the star makes two hops of height 1 in
		// place over 2 s.
		Vector3 p = starTF.localPosition + new Vector3(0, 0.0002f,0);

		if (starTF) 
		{
			starTF.DOKill ();
			starTF.DOLocalJump (p, 1f, 2, 2f);
			m_tapParticle.transform.position = starTF.position;
			m_tapParticle.Play ();
		}

		yield return new WaitForSeconds (2f);

		LoadNextLv ();
		BlockLayer.Remove ();
	}

	private void ReloadState()
	{
		int temp = UnlockManager.GetMapDone();
		if (temp < 0) temp = 0;
		// Progress 0 greys and disables indices 1 and 2, progress 1 only index 2, and 2 or more
		// none; index 0 stays active.
		for (int i = temp + 1; i < 3; i++)
		{		
			var sprite = m_stars [i].GetComponent<SpriteRenderer> ();
			if (sprite) 
			{
				sprite.color = new Color32 (190, 190, 190, 255);
			}

			var collider = m_clicks [i].GetComponent<BoxCollider2D> ();
			if (collider) 
			{
				collider.enabled = false;
			}
		}

	}

	private IEnumerator AnimState()
	{
		yield return new WaitForSeconds(0);
		if (m_HaveUnlockMap) 
		{
			yield return new WaitForSeconds (0.5f);
		}
	}

	private void InitDO()
	{
	}

	private bool IsFirstState()
	{
		return false;
	}

	public IEnumerator StartAnim()
	{		
		GameAudio.Instance.PlayVO (22);
		// Clearing the flag makes later entries start at the current map's position and scroll
		// automatically.
		if (MapManager.isHomeEnter) 
		{
			m_groundScroll.SetPostionToRight ();
			StartCoroutine (m_groundScroll.ScrollToLeft (3));
			MapManager.isHomeEnter = false;
		}
		else
		{
			int index = UnlockManager.currentMap;
			m_groundScroll.SetPostionToLv (index);
			StartCoroutine (m_groundScroll.ScrollAuto ());
		}
		yield return new WaitForSeconds (0.5f);

		if (IsFirstState ()) 
		{
			
		}
	}

	#endregion

	public void UnlockLevels()
	{
		for (int i = 0; i < m_clicks.Length; i++) 
		{
			var lockObj = m_clicks [i].GetComponent<MapTouchLock> ();

			if (lockObj)
				lockObj.Unlock ();
		}
	}

	void OnDisable()
	{
	}
}
