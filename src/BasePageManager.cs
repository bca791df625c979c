using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every page and view: the sprites shared by all pages, keyed by the path the scripts
/// write, data handed from one page to the next, and the preload of a page's own sprites.
/// </summary>
public class BasePageManager : MonoBehaviour
{
    public static Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();
    public static Dictionary<string, object> sharedData = new Dictionary<string, object>();

    [Header("预加载图片")]
    public List<string> m_preloadSpritePaths = new List<string>();

    /// <summary>
    /// Raised once StartPreLoad has loaded every path; subscribe before calling it.
    /// </summary>
    public event Action OnPreloaded;

    public void AppendLoadSprite(string path)
    {
        m_preloadSpritePaths.Add(path);
    }

    public void StartPreLoad()
    {
        foreach (string path in m_preloadSpritePaths)
        {
            if (!loadedSprite.ContainsKey(path))
            {
                loadedSprite[path] = Resources.Load<Sprite>(path);
            }
        }
        if (OnPreloaded != null)
        {
            OnPreloaded();
        }
    }
}
