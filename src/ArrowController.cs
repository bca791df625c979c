using UnityEngine;
using DG.Tweening;

/// <summary>
/// Exposes a finish flag for other code to read; it has no behaviour of its own.
/// </summary>
public class ArrowController : MonoBehaviour
{


    public bool finish;
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame

    void Update()
    {

    }
}
