using UnityEngine;

/// <summary>
/// A makeup tool: wherever its drag target passes over its canvas, dragged or moved by a sequence,
/// it paints sourceTex there.
/// </summary>
public class MakeupTool : MonoBehaviour
{
    public Texture2D sourceTex;
    public RenderTexturePainter painterCanvas;

    UGUIDrag m_drager;
    Vector3 m_lastPosition;

    void Awake()
    {
        m_drager = GetComponent<UGUIDrag>();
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
            for (int i = 1; i <= steps; i++)
            {
                Vector3 point = m_lastPosition + delta * ((float)i / steps);
                if (painterCanvas.Contains(point))
                {
                    painterCanvas.Paint(point, sourceTex);
                }
            }
        }
        m_lastPosition = position;
    }
}
