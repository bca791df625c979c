// Helpers that make scene objects the way the scene files would: the camera and canvas, UI images
// and buttons in canvas pixels, sprites and colliders in world units.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every helper parents with SetParent(parent, false), so each x, y and z given is local to the
/// parent.
/// </summary>
static class Stage
{
    /// <summary>The camera, and the canvas that moves with it (100 canvas pixels a world unit).</summary>
    public static RectTransform CameraAndCanvas()
    {
        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        // The canvas is a child of the camera, so it follows it, and it is sized to the screen in
        // canvas pixels.
        var canvas = Rect("Canvas", cam.transform, 0, 0, Screen.width, Screen.height);
        // BasePopUp.Show and BlockLayer.Show find their parent by this tag.
        canvas.gameObject.tag = "Canvas";
        canvas.gameObject.AddComponent<Canvas>();
        // The camera's z of -10 plus this local 10 puts the canvas at world z 0, in front of the
        // camera.
        canvas.localPosition = new Vector3(0, 0, 10);
        canvas.localScale = Vector3.one * 0.01f;
        return canvas;
    }

    public static GameObject Go(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component =>
        Go(name, parent, x, y, z).AddComponent<T>();

    public static RectTransform Rect(string name, Transform parent, float x, float y, float w = 100, float h = 100)
    {
        // Asking for RectTransform at creation makes it the object's transform, which the cast
        // below relies on.
        var go = new GameObject(name, typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        rt.SetParent(parent, false);
        // With the default centre anchors, x and y are offsets from the parent's centre and w and
        // h the size.
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    public static T Ui<T>(string name, Transform parent, float x, float y, float w = 100, float h = 100) where T : Component =>
        Rect(name, parent, x, y, w, h).gameObject.AddComponent<T>();

    public static Image Img(string name, Transform parent, float x, float y, float w = 100, float h = 100, bool raycast = true)
    {
        var img = Ui<Image>(name, parent, x, y, w, h);
        img.raycastTarget = raycast;
        return img;
    }

    public static Image Btn(string name, Transform parent, float x, float y, Action onClick, float w = 100, float h = 60)
    {
        var img = Img(name, parent, x, y, w, h);
        var btn = img.gameObject.AddComponent<Button>();
        // With null the button gets no runtime listener; the overload below uses that to add only
        // its persistent call.
        if (onClick != null) btn.onClick.AddListener(() => onClick());
        return img;
    }

    /// <summary>A prefab's button: the call is stored as a scene stores it, so clones call their copy.</summary>
    public static Image Btn(string name, Transform parent, float x, float y, UnityEngine.Object target, string method, params object[] args)
    {
        var img = Btn(name, parent, x, y, null);
        img.GetComponent<Button>().onClick.AddPersistentListener(target, method, args);
        return img;
    }

    public static SpriteRenderer Spr(string name, Transform parent, float x = 0, float y = 0, float z = 0, string sprite = null)
    {
        var sr = Add<SpriteRenderer>(name, parent, x, y, z);
        if (sprite != null) sr.sprite = Resources.Load<Sprite>(sprite);
        return sr;
    }

    public static BoxCollider2D Box(string name, Transform parent, float x, float y, float w, float h)
    {
        // The collider sits on its own child object, so the box is centred at x, y in the parent's
        // world units.
        var box = Add<BoxCollider2D>(name, parent, x, y);
        box.size = new Vector2(w, h);
        return box;
    }

    /// <summary>Children named p1 and p2 (and more) at the given local points.</summary>
    public static Transform Points(string name, Transform parent, params float[] xy)
    {
        var t = Go(name, parent).transform;
        // Values are read in pairs: 1, 2, 3, 4 makes p1 at (1, 2) and p2 at (3, 4), and an odd
        // last value is left out.
        for (int i = 0; i < xy.Length / 2; i++) Go("p" + (i + 1), t, xy[2 * i], xy[2 * i + 1]);
        return t;
    }

    public static ParticleSystem Particle(string name, Transform parent) => Add<ParticleSystem>(name, parent);

    /// <summary>
    /// The page has no parent; when Unity calls its Start, GamePageManager preloads, runs Init and
    /// removes the loading screen.
    /// </summary>
    public static T Page<T>(string name) where T : GamePageManager => new GameObject(name).AddComponent<T>();
}
