// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms and
// the script lifecycle, run by the frame loop in Engine.cs. Plain C#, written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string m_name;
        internal bool destroyed;
        public virtual string name { get => m_name; set => m_name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        /// <summary>Clones a game object's hierarchy (or a component's game object) into the open
        /// scene; references inside the hierarchy point at the copies.</summary>
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Any other Object, such as a Material or a Sprite, comes back as the same instance,
            // whereas Unity makes a copy.
            if (!(original is GameObject) && !(original is Component)) return original;
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.deferAwake++;
            GameObject copy;
            try
            {
                copy = source.CloneHierarchy(map, null);
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) Cloner.CopyFields(c, (Component)pair.Value, map);
            }
            finally { Engine.deferAwake--; }
            Engine.AwakePending();
            return map[original];
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (IsNull(obj)) return;
            Engine.destroyQueue.Add((obj, Time.time + t));
        }

        /// <summary>
        /// A Transform passed here is marked destroyed like any other component, whereas Unity
        /// refuses with an error and leaves it in place.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c && !IsNull(c)) c.DestroyNow();
            else if (!IsNull(obj)) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject g ? g : (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;
        /// <summary>Made while the host registers a prefab: a template that is never updated.</summary>
        internal bool isAsset;
        public int layer;
        /// <summary>
        /// Any string is taken as a tag here, whereas Unity's tag setter throws for a tag that is
        /// not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.buildingAsset > 0;
            Engine.objects.Add(this);
            bool rect = components.Contains(typeof(RectTransform));
            Attach(rect ? new RectTransform() : new Transform());
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => !destroyed && !isAsset;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            var before = live ? ActiveBehaviours() : null;
            activeSelfValue = value;
            if (live) Engine.Switched(before, ActiveBehaviours());
        }

        internal List<MonoBehaviour> ActiveBehaviours() =>
            SubtreeBehaviours().Where(b => b.gameObject.activeInHierarchy).ToList();

        internal IEnumerable<MonoBehaviour> SubtreeBehaviours() =>
            transform.Subtree().SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// DisallowMultipleComponent is not checked here, whereas Unity refuses a second such
        /// component with an error and returns null.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && live)
            {
                Engine.behaviours.Add(mb);
                if (Engine.deferAwake > 0) Engine.pendingAwake.Add(mb);
                else if (activeInHierarchy) mb.Activate();
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObjectValue = this;
            components.Add(c);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Subtree(includeInactive).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        /// <summary>
        /// The options argument is ignored, so a message with no receiver is not reported, whereas
        /// Unity logs an error under RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
            {
                if (c.destroyed) continue;
                var m = Engine.FindMethod(c.GetType(), methodName, value == null ? 0 : 1) ?? (value == null ? Engine.FindMethod(c.GetType(), methodName, 1) : null);
                if (m == null) continue;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, options);
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.live && o.tag == tag && o.activeInHierarchy);

        internal GameObject CloneHierarchy(Dictionary<Object, Object> map, Transform parent)
        {
            // The copy keeps the source's name, whereas Unity adds "(Clone)" to the name of the
            // root that Instantiate returns.
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.activeSelfValue = activeSelfValue;
            copy.layer = layer;
            copy.tag = tag;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.CopyLocal(transform);
            if (parent != null) copy.transform.AttachTo(parent);
            foreach (var c in components.Skip(1).Where(c => !c.destroyed)) map[c] = copy.AddComponent(c.GetType());
            foreach (var child in transform.children.ToList()) child.gameObject.CloneHierarchy(map, copy.transform);
            return copy;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (var c in components.ToList()) c.DestroyNow();
            destroyed = true;
            transform.AttachTo(null);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;
        public GameObject gameObject => gameObjectValue;
        public Transform transform => gameObjectValue?.transform;
        public override string name { get => gameObjectValue?.name; set => gameObjectValue.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal virtual void DestroyNow()
        {
            if (destroyed) return;
            if (this is MonoBehaviour mb) mb.Deactivate(true);
            destroyed = true;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform root => m_parent == null ? this : m_parent.root;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);
        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            float Div(float a, float b) => b == 0 ? 0 : a / b;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var pos = position; var rot = rotation; var scale = lossyScale;
            AttachTo(p);
            if (p != null) gameObject.dontDestroyOnLoad = false;
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            var ps = p == null ? Vector3.one : p.lossyScale;
            float Div(float a, float b) => b == 0 ? a : a / b;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }

        internal void AttachTo(Transform p)
        {
            var before = gameObject.live ? gameObject.ActiveBehaviours() : null;
            m_parent?.children.Remove(this);
            m_parent = p;
            p?.children.Add(this);
            if (gameObject.live) Engine.Switched(before, gameObject.ActiveBehaviours());
        }

        internal void CopyLocal(Transform t)
        {
            localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
            if (this is RectTransform r && t is RectTransform o) r.sizeDelta = o.sizeDelta;
        }

        /// <summary>A child by name, or by a path of names joined by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string n) => Find(n);

        internal IEnumerable<Transform> Subtree(bool includeInactive = true)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) yield break;
            yield return this;
            foreach (var c in children.ToList())
                foreach (var t in c.Subtree(includeInactive)) yield return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>The local x and y: anchors are not modelled.</summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && gameObject.live && gameObject.activeInHierarchy && mb.awoken)
                    if (value) mb.Call("OnEnable"); else mb.Call("OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Call(string message)
        {
            var method = Engine.FindMethod(GetType(), message);
            if (method != null) Engine.Guard(() => method.Invoke(this, null));
        }

        internal void Activate()
        {
            if (destroyed || !gameObject.activeInHierarchy) return;
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled && !destroyed) Call("OnEnable");
        }

        internal void Deactivate(bool destroying = false)
        {
            if (!awoken) return;
            Engine.StopRoutines(this);
            if (enabled && (destroying ? gameObject.activeInHierarchy : true)) Call("OnDisable");
            if (destroying) Call("OnDestroy");
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
        public void Invoke(string methodName, float time) => StartCoroutine(InvokeAfter(methodName, time));

        IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.FindMethod(GetType(), methodName).Invoke(this, null);
        }
    }

    /// <summary>Copies what Unity would serialize from one component to its clone.</summary>
    static class Cloner
    {
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform) return;
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            // A public field marked NonSerialized is still copied here, whereas Unity leaves such
            // fields out of a clone.
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                // A null comes through as null here. In Unity, a null string field comes back as
                // an empty string, and a null field of a Serializable class comes back as a new
                // default instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Delegate _: return null;
                case Events.UnityEventBase e: return e.CloneFor(map);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Copy(x, map));
                    return list;
            }
            var type = v.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)) return v;
            var copy = Activator.CreateInstance(type, true);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, Copy(f.GetValue(v), map));
            return copy;
        }
    }
}
