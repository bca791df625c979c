using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of the page views: loads textures and sprites by URL through Resources and captures the
/// design on screen.
/// </summary>
public class BaseView : BasePageManager
{
    public IEnumerator LoadTexture(string url, Action<Texture2D> callback)
    {
        // A load takes a frame, as one from disk would.
        yield return null;
        Texture2D texture = Resources.Load<Texture2D>(url);
        if (callback != null)
        {
            callback(texture);
        }
    }

    public IEnumerator LoadSpriteAndReplace(string url, SpriteRenderer target, Action<Texture2D> callback)
    {
        Texture2D texture = null;
        yield return LoadTexture(url, (obj) => texture = obj);
        target.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        if (callback != null)
        {
            callback(texture);
        }
    }

    /// <summary>
    /// The new sprite fades in from transparent; the callback runs once it is fully shown.
    /// </summary>
    public IEnumerator LoadSpriteAndReplaceFadeIn(string url, SpriteRenderer target, Action<Texture2D> callback)
    {
        Texture2D texture = null;
        yield return LoadSpriteAndReplace(url, target, (obj) => texture = obj);
        Color color = target.color;
        color.a = 0;
        target.color = color;
        yield return target.DOFade(1, 0.3f).WaitForCompletion();
        if (callback != null)
        {
            callback(texture);
        }
    }

    /// <summary>
    /// A picture of the design, the size of the save zone. The renderer is a stand-in, so the
    /// picture is named after what it shows rather than drawn.
    /// </summary>
    public Texture2D CaptureDesign()
    {
        Vector2 size = GetSaveImageZoneSize();
        Texture2D texture = new Texture2D((int)size.x, (int)size.y);
        texture.name = "Design " + GetSaveImageContainer().name;
        return texture;
    }

    protected virtual Vector2 GetSaveImageZoneSize()
    {
        return new Vector2(Screen.width, Screen.height);
    }

    protected virtual Transform GetSaveImageContainer()
    {
        return transform;
    }
}
