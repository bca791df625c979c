/*
 * Makes one ground block respond to the pointer and forwards presses, holds and releases on it to
 * callbacks set by the scroller. Awake gives the block a collider on the GroundScrollLayer layer.
 * Update then tests each mouse phase with a raycast against that layer.
 */
using UnityEngine;

public class GroundScrollBlock : MonoBehaviour
{
    public float m_blockWidth = 5.12f;
    public float m_blockHeight = 10.24f;
    public int m_blockIndex = -1;
    public int m_sortIndex = -1;

    private Vector3 prePos;
    private bool m_isDown = false;

    private float m_preTouchTime;

    private System.Action m_touchDownAction;
    private System.Action m_touchMoveAction;
    private System.Action m_touchUpAction;

    private LayerMask m_mask = -1;
    private void Awake()
    {
        // With an offset of half the width, the box spans local x from 0 to m_blockWidth and y
        // from -height/2 to height/2. The block's pivot is therefore its left edge.
        BoxCollider2D bc = gameObject.AddComponent<BoxCollider2D>();
        bc.offset = new Vector2(m_blockWidth / 2, 0);
        bc.size = new Vector2(m_blockWidth, m_blockHeight);

        m_mask = LayerMask.GetMask("GroundScrollLayer");
    }
    private void Start()
    {

    }
    public void SetSort(int index)
    {
        m_sortIndex = index;
    }
    private void Update()
    {
        // When two or more touches are down, nothing is forwarded. Each phase is reported only
        // while the pointer is over this block, so a drag that slides off the block stops
        // producing move events from it.
        if (Input.touchCount < 2)
        {
            if (Input.GetMouseButtonDown(0) && IsInputHit() == true)
            {
                OnTouchDown();
            }
            if (Input.GetMouseButton(0) && IsInputHit() == true)
            {
                OnTouchMove();
            }
            if (Input.GetMouseButtonUp(0) && IsInputHit() == true)
            {
                OnTouchUp();
            }
        }
    }
    private bool IsInputHit()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Casts up to 10 units along the camera ray against the layer mask. It returns true only
        // when the first hit is this object's own collider.
        RaycastHit2D raycastHit = Physics2D.Raycast(ray.origin, ray.direction, 10, m_mask);
        if (raycastHit)
        {
            if (raycastHit.collider.gameObject == gameObject)
            {
                return true;
            }
        }
        return false;
    }
    public void SetTouchDownAction(System.Action action)
    {
        this.m_touchDownAction = action;
    }
    public void SetTouchMoveAction(System.Action action)
    {
        this.m_touchMoveAction = action;
    }
    public void SetTouchUpAction(System.Action action)
    {
        this.m_touchUpAction = action;
    }
    private void OnTouchDown()
    {
        m_isDown = true;
        if (m_touchDownAction != null)
        {
            m_touchDownAction();
        }

    }
    private void OnTouchMove()
    {
        if (m_touchMoveAction != null)
        {
            m_touchMoveAction();
        }
    }
    private void OnTouchUp()
    {

        if (m_touchUpAction != null)
        {
            m_touchUpAction();
        }
    }
}
