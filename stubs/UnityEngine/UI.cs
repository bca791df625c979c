// Stand-in for the Unity engine's events and UI (UnityEngine.Events, UnityEngine.UI,
// UnityEngine.EventSystems): UnityEvent, the graphics as plain state, Button and Toggle, and a small
// event system that hands pointer click and drag to the top-most raycast target under
// the pointer. Plain C#, written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>A call stored as a scene or prefab stores it: a target object, a method and
        /// its arguments. A clone of the hierarchy calls the copy of the target.</summary>
        protected readonly List<(Object target, MethodInfo method, object[] args)> persistent = new List<(Object, MethodInfo, object[])>();

        public void AddPersistentListener(Object target, string methodName, params object[] args)
        {
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            persistent.Add((target, method, args));
        }

        protected void InvokePersistent()
        {
            foreach (var (target, method, args) in persistent.ToList())
                if (target) method.Invoke(target, args);
        }

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (target, method, args) in persistent)
                copy.persistent.Add((map.TryGetValue(target, out var t) ? t : target, method, args));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            InvokePersistent();
            foreach (var l in listeners.ToList()) l();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (var l in listeners.ToList()) l(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position, delta, pressPosition;
        public GameObject pointerDrag, pointerEnter;
        public bool dragging;
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem
    {
        const float DragThreshold = 10;
        /// <summary>
        /// In Unity, EventSystem is a component in the scene, and current is null while none is
        /// enabled. In this stub, current is one plain object that always exists, and pointer input
        /// is handled by the static Process in place of an input module.
        /// </summary>
        public static readonly EventSystem current = new EventSystem();
        static PointerEventData press;

        /// <summary>True while the pointer is over a raycast target.</summary>
        public bool IsPointerOverGameObject() => RaycastTop(Input.pointer) != null;

        /// <summary>The raycast targets under a screen point, top-most first: a later canvas
        /// (by its sorting order, then the latest made) over an earlier one, and within one the
        /// later in the hierarchy over the earlier.</summary>
        public static IEnumerable<UI.Graphic> RaycastAll(Vector2 screen)
        {
            var cam = Camera.main;
            if (cam == null) return Enumerable.Empty<UI.Graphic>();
            return Engine.objects.Where(o => o.live && o.transform.parent == null && o.activeInHierarchy)
                .Select((o, i) => (o, i)).OrderBy(p => p.o.GetComponentInChildren<Canvas>()?.sortingOrder ?? 0).ThenBy(p => p.i)
                .SelectMany(p => p.o.GetComponentsInChildren<UI.Graphic>())
                .Where(g => g.raycastTarget && g.enabled && Hit(cam, g, screen)).Reverse();
        }

        /// <summary>
        /// Unity tests a point against the RectTransform's rect, honouring its pivot and rotation.
        /// This stub instead treats each rect as unrotated and centred on its transform position.
        /// It takes the size from sizeDelta, which equals the rect's size only when the anchors
        /// meet, and converts units to pixels from an orthographic camera's size. Rects that are
        /// off-centre, rotated or stretched can therefore hit other points than in Unity.
        /// </summary>
        static bool Hit(Camera cam, UI.Graphic g, Vector2 screen)
        {
            var rt = g.rectTransform;
            var centre = cam.WorldToScreenPoint(rt.position);
            var s = rt.lossyScale * (Screen.height / (cam.orthographicSize * 2));
            return Mathf.Abs(screen.x - centre.x) <= Mathf.Abs(rt.sizeDelta.x * s.x) / 2 && Mathf.Abs(screen.y - centre.y) <= Mathf.Abs(rt.sizeDelta.y * s.y) / 2;
        }

        static GameObject RaycastTop(Vector2 screen) => RaycastAll(screen).FirstOrDefault()?.gameObject;

        static GameObject Handler<T>(GameObject go) where T : IEventSystemHandler
        {
            for (var t = go?.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Any(h => !(h is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }

        static void Send<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
        {
            if (go == null) return;
            foreach (var h in go.GetComponents<T>().ToList())
                if (!(h is Behaviour b) || b.isActiveAndEnabled) call(h);
        }

        internal static void Process()
        {
            var pos = Input.pointer;
            if (Input.GetMouseButtonDown(0))
            {
                var top = RaycastTop(pos);
                press = new PointerEventData { position = pos, pressPosition = pos, pointerEnter = top };
                press.pointerDrag = Handler<IDragHandler>(top);
            }
            if (press == null) return;
            press.delta = pos - press.position;
            press.position = pos;
            if (Input.GetMouseButton(0) && press.pointerDrag != null)
            {
                if (!press.dragging && (pos - press.pressPosition).magnitude >= DragThreshold)
                {
                    press.dragging = true;
                    Send<IBeginDragHandler>(press.pointerDrag, h => h.OnBeginDrag(press));
                }
                if (press.dragging && press.delta.magnitude > 0) Send<IDragHandler>(press.pointerDrag, h => h.OnDrag(press));
            }
            if (Input.GetMouseButtonUp(0))
            {
                var top = RaycastTop(pos);
                var data = press;
                press = null;
                if (data.dragging) Send<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
                else
                {
                    var click = Handler<IPointerClickHandler>(top);
                    if (click != null && click == Handler<IPointerClickHandler>(data.pointerEnter))
                        Send<IPointerClickHandler>(click, h => h.OnPointerClick(data));
                }
            }
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_isOn = true;

        public bool isOn
        {
            get => m_isOn;
            set
            {
                if (m_isOn == value) return;
                m_isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) isOn = !isOn;
        }
    }
}
