using UnityEngine.UI;

/// <summary>
/// Shows a picture of the design in the open salon.
/// </summary>
public class PhotoPopUp : BasePopUp
{
    public RawImage m_photo;

    protected override void OnShow()
    {
        base.OnShow();
        if (HairManager.Instance != null)
        {
            m_photo.texture = HairManager.Instance.viewController.CaptureDesign();
        }
        else if (MakeupManager.Instance != null)
        {
            m_photo.texture = MakeupManager.Instance.viewController.CaptureDesign();
        }
    }
}
