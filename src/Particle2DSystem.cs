using UnityEngine;

/// <summary>
/// A 2D particle effect. The scripts only hold it as a field.
/// </summary>
public class Particle2DSystem : MonoBehaviour
{
}
