using UnityEngine;

/// <summary>
/// The guiding finger. The scripts only hold it as a field.
/// </summary>
public class FingerTipController : MonoBehaviour
{
}
