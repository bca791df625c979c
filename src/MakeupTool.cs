using UnityEngine;

/// <summary>
/// A makeup tool: wherever its drag target passes over its canvas, dragged or moved by a sequence,
/// it paints sourceTex there. A stroke that changes the canvas is the tool's action done.
/// </summary>
public class MakeupTool : MonoBehaviour
{
    public Texture2D sourceTex;
    public RenderTexturePainter painterCanvas;

    UGUIDrag m_drager;
    CollisionTriggerTool m_tool;
    Vector3 m_lastPosition;

    void Awake()
    {
        m_drager = GetComponent<UGUIDrag>();
        m_tool = GetComponent<CollisionTriggerTool>();
        m_lastPosition = m_drager.dragTarget.position;
    }

    void Update()
    {
        Vector3 position = m_drager.dragTarget.position;
        if (position != m_lastPosition && sourceTex != null && painterCanvas != null)
        {
            // Painted at steps of half a brush along the way since the last frame.
            Vector3 delta = position - m_lastPosition;
            int steps = Mathf.CeilToInt(delta.magnitude / (painterCanvas.brushRadius / 2)) + 1;
            bool painted = false;
            for (int i = 1; i <= steps; i++)
            {
                Vector3 point = m_lastPosition + delta * ((float)i / steps);
                if (painterCanvas.Contains(point) && painterCanvas.Paint(point, sourceTex))
                {
                    painted = true;
                }
            }
            if (painted)
            {
                m_tool.onActionDone.Invoke(m_tool);
            }
        }
        m_lastPosition = position;
    }
}
