// Stand-in for the Unity engine (UnityEngine): the camera, 2D colliders and physics queries, and
// renderers and media kept as plain state. Nothing is drawn or heard; a sound that starts is logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic, 100 pixels per unit, centred on its position.</summary>
    public class Camera : Behaviour
    {
        public const float PixelsPerUnit = 100;
        /// <summary>
        /// Unity starts a new camera at size 5. Here the size is set so that one world unit covers
        /// 100 screen pixels, for example 5.4 on a screen 1080 pixels high.
        /// </summary>
        public float orthographicSize = Screen.height / PixelsPerUnit / 2;

        public static Camera main => Engine.objects
            .Where(o => o.live && o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float UnitsPerPixel => orthographicSize * 2 / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool OverlapPoint(Vector2 point)
        {
            var b = bounds;
            return Mathf.Abs(point.x - b.center.x) <= b.size.x / 2 && Mathf.Abs(point.y - b.center.y) <= b.size.y / 2;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                // The box is not turned by the transform's rotation. In Unity, bounds enclose the
                // rotated box and OverlapPoint tests the rotated shape itself.
                return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The enabled colliders on active objects under a point, the nearest to the
        /// camera first (lowest z, then the latest made).</summary>
        internal static IEnumerable<Collider2D> CollidersAt(Vector2 point, int layerMask) => Engine.objects
            .Where(o => o.live && o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
            .Select((o, i) => (o, i)).Reverse().OrderBy(p => p.o.transform.position.z)
            .SelectMany(p => p.o.GetComponents<Collider2D>()).Where(c => c.enabled && c.OverlapPoint(point));

        /// <summary>The scripts cast along the camera's view, so the ray is the point it starts at.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) =>
            new RaycastHit2D { collider = CollidersAt(origin, layerMask).FirstOrDefault() };

        /// <summary>
        /// Here and in Raycast, the default layerMask of -1 takes in every layer, whereas Unity's
        /// default for these queries leaves out the Ignore Raycast layer.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) => CollidersAt(point, layerMask).FirstOrDefault();
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = "Texture2D"; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        /// <summary>
        /// The pivot is ignored here, whereas Unity uses it to place the sprite's origin.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture.name };

        internal static Sprite Placeholder(string path)
        {
            var t = new Texture2D(100, 100) { name = path };
            return Create(t, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material() { name = "Material"; }
        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
    }

    public class TextAsset : Object
    {
        public readonly string text;
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        Vector2? m_size;

        public Vector2 size
        {
            get => m_size ?? (sprite == null ? Vector2.zero : new Vector2(sprite.rect.width, sprite.rect.height) * (1 / Camera.PixelsPerUnit));
            set => m_size = value;
        }

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Log(clip, volume);
        }

        /// <summary>Plays the clip over whatever this source plays, which goes on.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Log(clip, volume * volumeScale);

        static void Log(AudioClip clip, float volume) =>
            Engine.Log("sound " + clip?.name + (volume * AudioListener.volume <= 0 ? " (muted)" : ""));

        public void Stop() => isPlaying = false;
    }

    public class AnimationEvent
    {
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
    }
}
