/// <summary>
/// Picks a haircut for one side: 6 styles of 3 types, index 1..18. Closing without a pick leaves
/// the index out of that range.
/// </summary>
public class HairStylePopupController : BasePopUp
{
    public bool m_left;
    public int m_selectIndex = 0;

    public void OnItemClick(int index)
    {
        GameAudio.Instance.PlayCommonButton();
        m_selectIndex = index;
        Close();
    }
}
