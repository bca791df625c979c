/*
 * Locks a tappable map object. On Start, if lockType isn't None and UnlockManager reports the id
 * as locked, SetLocked adds a lock image as a child. OnClick says whether a tap may go through
 * and, while locked, opens a popup. A video unlock calls OnUnlock, which saves the id through
 * Unlock and plays a sound, a particle and a bounce.
 */
using UnityEngine;
using DG.Tweening;

[DisallowMultipleComponent]
public class MapTouchLock : MonoBehaviour
{
	public enum LockType
	{
		None,
		Iap,
		Video
	}

	private Transform target = null;
	/// <summary>
	/// If empty, Start sets it to "tool_" plus the GameObject name; this is the key saved and
	/// looked up in UnlockManager.
	/// </summary>
	public string id = null;
	public LockType lockType = LockType.None;
	public Sprite iapUnlockSprite = null;
	public Sprite adUnlockSprite = null;

	public Material unlockMat = null;

	public Vector2 lockImgPos = Vector2.zero;
	protected SpriteRenderer m_lockImg = null;

	[Header("Unlock Settting")]
	public IapPopup.IapShopType iapShopType = IapPopup.IapShopType.Full_Level;
	public float lockImgScale = 1f;

	private bool m_touchEnable = true;

	public SpriteRenderer lockImg
	{
		get { return m_lockImg; }
		set { m_lockImg = value; }
	}

	void Start()
	{
		if (string.IsNullOrEmpty (id)) 
			id = "tool_" + gameObject.name;

		if (!target) 
			target = transform;
		
		if (lockType != LockType.None && UnlockManager.instance.GetMapSceneUnlockStatus(id) == false)
			SetLocked ();
	}

	/// <summary>
	/// Clears the lock first, then applies it again from the saved status, so repeated calls don't
	/// stack lock images.
	/// </summary>
	public void ReloadLockState()
	{
		SetUnlocked();

		if (lockType != LockType.None && UnlockManager.instance.GetMapSceneUnlockStatus(id) == false)
			SetLocked ();
	}

	/// <summary>
	/// While a lock image exists on a locked type, plays the button sound and returns false;
	/// MapViewController starts its click animation only when this returns true.
	/// </summary>
	public bool OnClick()
	{
		if (m_lockImg != null && lockType != LockType.None)			
		{
			AudioManager.Instance.PlaySoundEffect ("sound/button");
			
			if (lockType == LockType.Video && m_lockImg.sprite == adUnlockSprite)  
				ShowVideoAlert ();
			else if (lockType == LockType.Iap && m_lockImg.sprite == iapUnlockSprite)	
				ShowIapPopup ();
			return false;
		}

		return true;
	}

	public bool IsAdsUnlockType()
	{
		if (m_lockImg && this.adUnlockSprite != null) 
			return true;
		return false;
	}

	void ShowVideoAlert()
	{
		// Needs an "IapPopup" prefab in a Resources folder and a scene object tagged "Canvas".
		var alert = GameObject.Instantiate<Transform> (Resources.Load<Transform> ("IapPopup"));
		alert.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform);
		alert.localScale = Vector3.one;
		alert.localPosition = Vector3.zero;

		var iapPopup = alert.GetComponent<IapPopup> ();
		iapPopup.shopType = iapShopType;
		iapPopup.SetVideoUnlockCallback(id, OnUnlock);
	}

	void ShowIapPopup()
	{
		var alert = GameObject.Instantiate<Transform> (Resources.Load<Transform> ("IapPopup"));
		alert.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform);
		alert.localScale = Vector3.one;
		alert.localPosition = Vector3.zero;
	}

	void OnUnlock()
	{
		this.Unlock ();

		AudioManager.Instance.PlaySoundEffect ("UI/KeyUnlock");

		var particle = GameObject.Instantiate<Transform> (Resources.Load<Transform> ("IconParticle"));
		particle.transform.SetParent (transform);
		particle.transform.localScale = Vector3.one;
		particle.transform.localPosition = Vector3.zero;

		// The particle is parented here so it follows this object, and it is destroyed after 3
		// seconds.
		GameObject.Destroy (particle.gameObject, 3);

		Sequence s = DOTween.Sequence ();
		// Both targets use the scale read now, so for example a scale of 1 goes to 1.2 and back to
		// 1 over 0.4 s, uniformly on all axes.
		s.Append (transform.DOScale (transform.localScale.x + 0.2f, 0.2f));
		s.Append (transform.DOScale (transform.localScale.x, 0.2f));
		s.Play ();
	}

	public void Unlock()
	{
		UnlockManager.instance.SaveMapSceneUnlocked(id);
		SetUnlocked ();
	}

	public void SetUnlocked()
	{
		if (this.adUnlockSprite != null && m_lockImg) 
		{
			GameObject.Destroy (m_lockImg.gameObject);
			m_lockImg = null;
		}
			
		m_touchEnable = true;	
	}

	public void SetLocked()
	{
		// The !m_lockImg check stops a second call from adding another image. The offset is scaled
		// too: lockImgPos (1, 2) with lockImgScale 0.5 places the image at (0.5, 1).
		if (this.adUnlockSprite != null && !m_lockImg) 
		{
			GameObject go = new GameObject ("lockImg");
			m_lockImg = go.AddComponent<SpriteRenderer> ();
			m_lockImg.sprite = adUnlockSprite;
			m_lockImg.sortingOrder = 120;
			m_lockImg.transform.SetParent (transform);
			m_lockImg.transform.localPosition = lockImgPos * lockImgScale;
			m_lockImg.transform.localScale = Vector3.one * lockImgScale;
		}
	
		m_touchEnable = false;
	}
}
