using UnityEngine;

/// <summary>
/// A paint canvas on the model. The renderer is a stand-in, so what is painted is kept as plain
/// state: a grid of cells over the canvas, each holding the texture last painted on it, and the
/// share of the canvas painted.
/// </summary>
public class RenderTexturePainter : MonoBehaviour
{
    const int GridSize = 10;

    public Texture sourceTexture;
    /// <summary>
    /// A canvas that inits itself is set up blank when it starts, unless it is already set up: a
    /// copy carried to the next scene keeps its paint.
    /// </summary>
    public bool isAutoInit = true;
    /// <summary>
    /// The canvas's size in world units, centred on its position, and the brush's radius.
    /// </summary>
    public Vector2 size = new Vector2(2, 2);
    public float brushRadius = 0.3f;
    public Texture[] m_cells;
    public float m_paintedShare;

    void Start()
    {
        if (isAutoInit && m_cells == null)
        {
            ClearCanvas();
        }
    }

    public void ClearCanvas()
    {
        m_cells = new Texture[GridSize * GridSize];
        m_paintedShare = 0;
    }

    public void ShowScribbleComplete()
    {
        if (m_cells == null)
        {
            ClearCanvas();
        }
        for (int i = 0; i < m_cells.Length; i++)
        {
            m_cells[i] = sourceTexture;
        }
        UpdateShare();
    }

    public bool Contains(Vector3 world)
    {
        Vector3 local = world - transform.position;
        return Mathf.Abs(local.x) <= size.x / 2 + brushRadius && Mathf.Abs(local.y) <= size.y / 2 + brushRadius;
    }

    /// <summary>
    /// Paints the texture on every cell within the brush of the point; says whether a cell changed.
    /// </summary>
    public bool Paint(Vector3 world, Texture texture)
    {
        if (m_cells == null)
        {
            ClearCanvas();
        }
        Vector3 origin = transform.position - new Vector3(size.x / 2, size.y / 2, 0);
        bool changed = false;
        for (int i = 0; i < m_cells.Length; i++)
        {
            float x = origin.x + (i % GridSize + 0.5f) * size.x / GridSize;
            float y = origin.y + (i / GridSize + 0.5f) * size.y / GridSize;
            if (new Vector2(x - world.x, y - world.y).magnitude <= brushRadius && m_cells[i] != texture)
            {
                m_cells[i] = texture;
                changed = true;
            }
        }
        UpdateShare();
        return changed;
    }

    void UpdateShare()
    {
        int painted = 0;
        foreach (Texture cell in m_cells)
        {
            if (cell != null)
            {
                painted++;
            }
        }
        m_paintedShare = (float)painted / m_cells.Length;
    }
}
