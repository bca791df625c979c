/*
 * Reveals or hides a sprite by animating the height of a cover renderer, from Update, between zero
 * and m_fromSprite's height over m_animTime seconds. Go grows the height and Back shrinks it. The
 * begin and end actions fire when the animation starts and stops.
 */
using UnityEngine;
using System;

public class MapTreePath : MonoBehaviour
{
	public SpriteRenderer m_fromSprite;
	public SpriteRenderer m_fromCoverSprite;

	public float m_animTime = 2f;
	private bool m_running = false;
	private float m_begin_time;

	private float m_allHeight;
	private Vector2 m_size;

	private float m_speed;
	private bool m_isGo = true;

	public Action m_beginAction;
	public Action m_endAction;

	void Awake(){}

	void Start()
	{		
	}
		
	void Update ()
	{
		if (!m_running)
			return;

		// Stops on elapsed time, with the height at its end value.
		if (Time.time - m_begin_time > m_animTime)
		{
			// After m_animTime the height is set to its end value, so uneven frame times can't
			// leave it short.
			m_size.y = m_isGo ? m_allHeight : 0;
			UpdateHeight ();
			StopAnim ();
			return;	
		}

		if (m_isGo) 
		{
			m_size.y += m_speed * Time.deltaTime;
			if (m_size.y > m_allHeight)
				m_size.y = m_allHeight;	
		}
		else 
		{
			m_size.y -= m_speed * Time.deltaTime;
			if (m_size.y < 0)
				m_size.y = 0;	
		}

		UpdateHeight ();
	}

	void UpdateHeight()
	{
		// SpriteRenderer.size changes the drawn size only in Sliced or Tiled draw mode.
		m_fromCoverSprite.size = m_size;
	}

	void StartAnim()
	{
		m_running = true;
		m_begin_time = Time.time;

		if (m_beginAction != null)
			m_beginAction ();
	}

	void StopAnim()
	{
		m_running = false;

		if (m_endAction != null)
			m_endAction ();
	}

	public void Go()
	{
		m_isGo = true;
		SetEmpty ();
		StartAnim ();
	}

	public void Back()
	{
		SetFull ();
		m_isGo = false;
		StartAnim ();
	}

	public void SetFull()
	{
		InitSpriteDef ();
		m_size.y = m_allHeight;
		m_fromCoverSprite.size = m_size;
	}

	public void SetEmpty()
	{
		InitSpriteDef ();
		m_size.y = 0;
		m_fromCoverSprite.size = m_size;
	}

	private void InitSpriteDef()
	{
		m_allHeight = m_fromSprite.bounds.size.y;
		m_size = m_fromSprite.bounds.size;
		// Speed is height per second: a height of 4 with m_animTime 2 gives 2 units per second.
		m_speed = m_allHeight / m_animTime;
	}
}
