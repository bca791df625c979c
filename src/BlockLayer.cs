using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A full-screen raycast target over the canvas that stops every click, tap and drag while shown.
/// Layers stack; Remove takes the newest away.
/// </summary>
public class BlockLayer : MonoBehaviour
{
    static List<BlockLayer> s_layers = new List<BlockLayer>();

    public static void Show(string prefab)
    {
        BlockLayer layer = Instantiate(Resources.Load<BlockLayer>(prefab));
        layer.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        s_layers.Add(layer);
    }

    public static void Remove(float delay = 0)
    {
        s_layers.RemoveAll(layer => layer == null);
        if (s_layers.Count == 0)
        {
            return;
        }
        BlockLayer newest = s_layers[s_layers.Count - 1];
        s_layers.RemoveAt(s_layers.Count - 1);
        Destroy(newest.gameObject, delay);
        if (delay <= 0)
        {
            // Gone for the pointer at once, not only at the end of the frame.
            newest.gameObject.SetActive(false);
        }
    }
}
