using DG.Tweening;
using UnityEngine;

/// <summary>
/// The tick on a tool that has been used.
/// </summary>
public class ToolFinishTickController : MonoBehaviour
{
    public void Show()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
    }
}
