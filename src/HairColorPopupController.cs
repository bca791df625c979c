/// <summary>
/// Picks a hair colour for the left side (1), the right (2) or the bangs (3): 0 is the colourful
/// hair, 1..35 the palette. Closing without a pick leaves the index out of that range.
/// </summary>
public class HairColorPopupController : BasePopUp
{
    public int m_popIndex;
    public int m_selectIndex = -1;

    public void OnItemClick(int index)
    {
        GameAudio.Instance.PlayCommonButton();
        m_selectIndex = index;
        Close();
    }
}
