/*
 * Scrolls a horizontal strip of GroundScrollBlock objects held in m_container, either by dragging
 * or by a steady drift whose speed a swipe raises and Update decays. Each block forwards its
 * pointer events to OnTouchDown, OnTouchMove and OnTouchUp, and these act only while m_autoScroll
 * is true. Drags, the drift and tweens all move the container, so m_scrollPosX must be resynced
 * after each one for AutoMoveUpdate to resume from the new x. After SetPostionToRight or
 * SetPostionToLv, ResetBlockPosition also moves the blocks around the one in view, so the strip
 * repeats.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GroundScroll : MonoBehaviour
{
    public GroundScrollBlock[] m_blocks;
    public Transform m_container;
    private float m_containerWidth;
    private Vector3 prePos;
    private bool m_isDown = false;
    // 舞台宽度，滚动范围宽度
    public RectTransform canvas;
    // 鼠标拖拽惯性
    private float m_dragMoveDamp;

    public LayerMask m_mask = 0x0100;
    private Vector3 m_screenPosition;

    // 滚动复制的物体的宽度和高度
    public float m_scrollWidth = 5.12f;
    public float m_scrollHeight = 10.24f;

    private Vector3 m_currentPosition;
    private Vector3 m_dragOffset;
    private float m_minPosX;
    private float m_maxPosX;
    public Transform[] m_scrollPosTFs;
    private float m_preTouchTime;
    private float m_scrollPosX;
    /// <summary>
    /// Start fills entries 0 to 2, and only when canvas is set. SetPostionToLv reads entry index -
    /// 1 for an index from 1 to 5.
    /// </summary>
    private float[] m_lvScrollPoses = new float[5];

    // 每张背景图的宽度
    private float m_blockWidth = 5.12f;
    public Transform[] m_block;

    /// <summary>
    /// A value of 1 drifts the container toward smaller x and -1 toward larger x. A rightward swipe
    /// sets -1, so the drift follows the finger.
    /// </summary>
    private int m_direction = 1;
    public float m_deltaScrollDistance = 0.4f;

    private bool m_autoScroll;
    private float m_deltaScrollDistanceMin = 0.4f;
    private float m_deltaScrollDistanceMax = 8f;

    // 停止Update行为
    private bool m_stopUpdate = true;

    // 记录当前背景图片所在的下标
    private int m_bgPosIndex = -1;
    private Sequence m_touchUpSeq;
    /// <summary>
    /// SetPostionToRight and SetPostionToLv set this flag. Until one of them runs,
    /// ResetBlockPosition leaves the blocks where they are.
    /// </summary>
    private bool m_startAutoResetPos = false;
    private void Awake()
    {
        foreach (GroundScrollBlock block in m_blocks)
        {
            block.SetTouchDownAction(() =>
            {
                OnTouchDown();
            });
            block.SetTouchMoveAction(() =>
            {
                OnTouchMove();
            });
            block.SetTouchUpAction(() =>
            {
                OnTouchUp();
            });
            m_containerWidth += block.m_blockWidth;
        }
    }
    /// <summary>
    /// Stores the press position and time for OnTouchUp and restarts the drag lag at 0.3. It also
    /// keeps the container's offset from the pointer's world point, so the grabbed spot stays under
    /// the finger instead of the pivot jumping to it.
    /// </summary>
    private void OnTouchDown()
    {
        if(!m_autoScroll)
        {
            return;
        }
        prePos = Input.mousePosition;
        m_preTouchTime = Time.time;

        m_dragMoveDamp = 0.3f;

        m_currentPosition = m_container.position;

        m_dragOffset = m_container.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

    }
    private void OnTouchMove()
    {
        if(!m_autoScroll)
        {
            return;
        }
        // The factor rises 0.01 per move event from 0.3, so it reaches 1 after about 70 events.
        // From then on the container tracks the pointer exactly, because Lerp clamps t at 1.
        if (m_dragMoveDamp < 1f)
        {
            m_dragMoveDamp += 0.01f;
        }

        Vector3 p = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);

        //将鼠标点击位置从屏幕坐标系转换到世界坐标系  
        m_currentPosition = Camera.main.ScreenToWorldPoint(p);

        m_currentPosition += m_dragOffset;

        m_currentPosition = CheckDragPositionX(m_currentPosition);

        //使得对象位置向鼠标当前位置插值运动  
        m_container.position = Vector3.Lerp(m_container.position, m_currentPosition, m_dragMoveDamp);


        // Without this line, AutoMoveUpdate would snap the container back to its old x on the next
        // frame.
        m_scrollPosX = m_container.position.x;
    }
    private void OnTouchUp()
    {
        if(!m_autoScroll)
        {
            return;
        }
        Vector3 currPos = Input.mousePosition;
        
        Vector3 deltaPos = currPos - prePos;
        // Swipes shorter than 40 px keep the current direction and the speed unchanged.
        if (Mathf.Abs(deltaPos.x) < 40)
        {

            return;
        }
        if (deltaPos.x > 0)
        {
            m_direction = -1;
        }
        else
        {
            m_direction = 1;
        }
        float nowTime = Time.time;
        float deltaTime = nowTime - m_preTouchTime;



        // Speed is in pixels per second over the whole press. If no time has passed, the float
        // division gives infinity, and the cap below turns that into the maximum.
        float speed = deltaPos.x / deltaTime;
        speed = Mathf.Abs(speed);
        float r = 0f;

        float delta = 3000;
        float rate = 0f;
        float deltaValue = m_deltaScrollDistanceMax - m_deltaScrollDistanceMin;
        // Maps 0 to 3000 px/s linearly onto 0 to 7.6 extra units. Example: 300 px in 0.2 s is 1500
        // px/s, which gives a rate of 3.8 and a drift speed of 4.2. Any speed of 3000 px/s or more
        // gives the maximum of 8.
        rate = deltaValue / delta * speed;

        if (rate > deltaValue)
        {
            rate = deltaValue;
        }

        m_deltaScrollDistance = m_deltaScrollDistanceMin + rate;
    }
    /// <summary>
    /// Runs only when canvas is set. The drag range ends at the bottom-left x from
    /// Native2dScreenUtil and at the bottom-right x minus the scroll width scaled by canvas x scale
    /// times 100. Entries 1 and 2 shift m_maxPosX by the local x gap between m_scrollPosTFs[0] and
    /// m_scrollPosTFs[1] or m_scrollPosTFs[2].
    /// </summary>
    void Start()
    {
        if (canvas)
        {
            m_maxPosX = Native2dScreenUtil.GetScreenBottomLeft().x;
            m_minPosX = Native2dScreenUtil.GetScreenBottomRight().x - m_scrollWidth * canvas.localScale.x * 100;
            m_lvScrollPoses[0] = m_maxPosX;
            m_lvScrollPoses[1] = m_maxPosX + (m_scrollPosTFs[0].localPosition.x - m_scrollPosTFs[1].localPosition.x);
            m_lvScrollPoses[2] = m_maxPosX + (m_scrollPosTFs[0].localPosition.x - m_scrollPosTFs[2].localPosition.x);
        }

    }
    public void SetPostionToRight()
    {
        m_container.position = new Vector3(m_minPosX, 0, 0);
        m_scrollPosX = m_container.position.x;
        m_autoScroll = false;
        m_startAutoResetPos = true;
    }
    public void SetPostionToLeft()
    {
        m_container.position = new Vector3(m_maxPosX, 0, 0);
        m_scrollPosX = m_container.position.x;
        m_autoScroll = false;
    }
    public void SetPostionToLv(int index)
    {
        if(index <= 0 || index > 5)
        {
            return;
        }
        float newPos = m_lvScrollPoses[index - 1];
        m_container.position = new Vector3(newPos, 0, 0);
        m_scrollPosX = m_container.position.x;
        m_autoScroll = false;
        m_startAutoResetPos = true;
    }

    public IEnumerator ScrollAuto()
    {
        yield return new WaitForSeconds(1f);
        m_autoScroll = true;
        m_stopUpdate = false;

    }
    /// <summary>
    /// The drift is off during the tween. Resyncing m_scrollPosX afterwards makes the drift resume
    /// from m_maxPosX instead of the x it had before the tween.
    /// </summary>
    public IEnumerator ScrollToLeft(float aTime = 2f)
    {
        BlockLayer.Show("BlockLayer2");
        m_autoScroll = false;
        yield return m_container.DOMove(new Vector3(m_maxPosX, m_container.position.y, 0), aTime).SetEase(Ease.Linear).WaitForCompletion();
        m_scrollPosX = m_container.position.x;
        BlockLayer.Remove(0);
        m_autoScroll = true;
        m_stopUpdate = false;
    }
    public void ScrollLeft()
    {

    }


    private void Update()
    {
        // 重置背景图出生位置
        ResetBlockPosition();
        AutoMoveUpdate();
    }
    /// <summary>
    /// The boost decays by 0.05 per frame, not per second. At 60 frames per second, a speed of 8
    /// falls to 0.4 in 152 frames, which is about 2.5 s.
    /// </summary>
    private void AutoMoveUpdate()
    {
        if(m_autoScroll)
        {
            if (m_deltaScrollDistance > m_deltaScrollDistanceMin)
            {
                m_deltaScrollDistance -= 0.05f;
            }
            if (m_deltaScrollDistance < m_deltaScrollDistanceMin)
            {
                m_deltaScrollDistance = m_deltaScrollDistanceMin;
            }
            m_scrollPosX -= m_deltaScrollDistance * Time.deltaTime * m_direction;
            m_container.position = new Vector3(m_scrollPosX, m_container.position.y, 0);
        }
    }
    public void StopAutoScroll()
    {
        m_autoScroll = false;
        m_stopUpdate = true;

    }
    private void ResetBlockPosition()
    {
        if(!m_startAutoResetPos)
        {
            return;
        }
        float scaleFactor = 1;
          
        float cx = m_container.localPosition.x;
        float offsetX = 0f;
        // C# % keeps the sign of x, so a negative result is lifted by one container width. With
        // three 5.12 blocks, x = -3 becomes 12.36, which lies inside block 2's range [10.24,
        // 15.36).
        cx %= m_containerWidth;
        if (cx < 0f)
        {
            cx += m_containerWidth * scaleFactor;
        }
        for (int i = 0; i < m_blocks.Length; i++)
        {
            float scrollBlockLeftX = i * m_blockWidth + offsetX;
            float scrollBlockRightX = scrollBlockLeftX + m_blockWidth;

            // The layout is rebuilt only when cx crosses into another range, once per crossing and
            // not every frame.
            if (cx >= scrollBlockLeftX && cx < scrollBlockRightX && m_bgPosIndex != i)
            {
                m_bgPosIndex = i;
                int len = m_blocks.Length;
                // Sort indices rotate so block len-1-i, the one in view as the container moves
                // the other way, gets len/2. With 3 blocks and i = 0, the blocks get 2, 0, 1.
                int start = i - len / 2;
                for (int j = 0; j < m_blocks.Length; j++)
                {
                    int sortIndex = start + j;
                    if (sortIndex < 0)
                    {
                        sortIndex += len;
                    }
                    if (sortIndex >= len)
                    {
                        sortIndex -= len;
                    }
                    m_blocks[j].SetSort(sortIndex);
                }
                // The sort indices are a rotation of 0 to len-1, so exactly one block has len/2
                // and mid is always found.
                int mid = -1;
                for (int j = 0; j < m_blocks.Length; j++)
                {
                    if (m_blocks[j].m_sortIndex == len / 2)
                    {
                        mid = j;
                        break;
                    }
                }
                int index = mid;
                float refX = m_blocks[index].transform.localPosition.x;
                // Every other block is placed its sort-index difference times the block width from
                // the middle block. With sorts 2, 0, 1, block 2 stays at refX, block 0 moves to
                // refX + 5.12 and block 1 moves to refX - 5.12.
                for (int j = 0; j < m_blocks.Length; j++)
                {
                    if (j != index)
                    {
                        GroundScrollBlock groundScrollBlock = m_blocks[j];
                        ResetBlockPos(groundScrollBlock, refX, groundScrollBlock.m_sortIndex - m_blocks[index].m_sortIndex);
                    }
                }
                break;
            }
        }
    }
    private void ResetBlockPos(GroundScrollBlock block, float refX, int refIndex)
    {
        Vector3 pos = block.transform.localPosition;
        pos.x = refX + refIndex * m_blockWidth;
        block.transform.localPosition = pos;
    }
    /// <summary>
    /// Keeps only x, so a drag never moves the strip vertically.
    /// </summary>
    private Vector3 CheckDragPositionX(Vector3 pos)
    {
        Vector3 newPos = new Vector3(pos.x, 0, 0);
        return newPos;
    }
}
