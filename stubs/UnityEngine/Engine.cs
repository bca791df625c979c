// Stand-in for the Unity engine (UnityEngine): the frame loop that the host steps with a fixed
// delta time, coroutines and invokes, time, the log, scene loading through builders that the host
// registers, Resources, PlayerPrefs in a file, pointer input and the screen. Plain C#.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host drives: setup, registrations, frames and the pointer.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        internal static int deferAwake, buildingAsset;
        static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static float deltaTime = 1f / 30f;
        public static string resourcesFolder = "Resources";
        public static string prefsPath = "game.prefs";
        public static string sceneName = "";
        /// <summary>Everything the stand-in logs, in order; the host prints it as it comes.</summary>
        public static readonly List<string> log = new List<string>();
        public static event Action<string> onLog;

        public static void Log(string line)
        {
            log.Add(line);
            onLog?.Invoke(line);
        }

        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;
        public static void RegisterPrefab(string name, Func<GameObject> template) => prefabs[name] = template;

        /// <summary>Loads a scene now, as the first scene of a run.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = name;
            LoadPendingScene();
        }

        internal static void RequestScene(string name) => pendingScene = name;

        static void LoadPendingScene()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.Where(o => o.live && o.transform.parent == null && !o.dontDestroyOnLoad).ToList())
                go.DestroyNow();
            sceneName = name;
            Log("scene " + name);
            if (!scenes.TryGetValue(name, out var build))
            {
                Log("scene " + name + " has no scripts here");
                return;
            }
            deferAwake++;
            try { build(); }
            finally { deferAwake--; }
            AwakePending();
        }

        internal static void AwakePending()
        {
            if (deferAwake > 0) return;
            var list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var b in list) b.Activate();
        }

        internal static void Switched(List<MonoBehaviour> before, List<MonoBehaviour> after)
        {
            foreach (var b in before.Except(after)) b.Deactivate();
            if (deferAwake > 0) return;
            foreach (var b in after.Except(before)) b.Activate();
        }

        /// <summary>Runs one frame: scene load, input and UI events, Start and Update, tweens,
        /// coroutines and invokes in the order they were started, then the frame's destroys.</summary>
        public static void Step()
        {
            LoadPendingScene();
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;
            Input.BeginFrame();
            Guard(EventSystems.EventSystem.Process);
            foreach (var b in behaviours.ToList())
                if (!b.started && b.awoken && Ready(b)) { b.started = true; b.Call("Start"); }
            foreach (var b in behaviours.ToList())
                if (b.started && Ready(b)) b.Call("Update");
            Guard(() => DG.Tweening.DOTween.ManualUpdate(deltaTime));
            foreach (var r in routines.ToList())
                if (!r.done && r.Ready()) Guard(r.Step);
            routines.RemoveAll(r => r.done);
            foreach (var d in destroyQueue.Where(d => d.time <= Time.time + 1e-4f).ToList())
            {
                destroyQueue.Remove(d);
                Object.DestroyImmediate(d.obj);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Log("exception " + (e is TargetInvocationException t ? t.InnerException : e)); }
        }

        static bool Ready(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Steps frames for the given time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / deltaTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>A message handler by name and number of parameters, as Unity finds them.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters = 0)
        {
            if (methods.TryGetValue((type, name + parameters), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            return methods[(type, name + parameters)] = m;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            r.Step();
            return r.handle;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (var r in routines.Where(r => r.owner == (object)owner)) r.done = true;
        }

        /// <summary>Pointer input that the host drives, in screen pixels.</summary>
        public static void SetPointer(Vector2 position, bool pressed)
        {
            Input.pointer = position;
            Input.pressed = pressed;
        }

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            internal readonly Coroutine handle = new Coroutine();
            internal bool done;
            object waitFor;
            float resumeAt;

            internal bool Ready()
            {
                if (owner.destroyed) { done = true; return false; }
                switch (waitFor)
                {
                    case WaitForSeconds _: return Time.time >= resumeAt - 1e-4f;
                    case Coroutine c: return c.done;
                    case CustomYieldInstruction y: return !y.keepWaiting;
                    default: return true;
                }
            }

            internal void Step()
            {
                while (stack.Count > 0)
                {
                    var it = stack.Peek();
                    bool more;
                    try { more = it.MoveNext(); }
                    catch { done = handle.done = true; throw; }
                    if (!more) { stack.Pop(); continue; }
                    waitFor = it.Current;
                    if (waitFor is IEnumerator nested) { stack.Push(nested); continue; }
                    if (waitFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                    if (waitFor is Coroutine c && c.done) continue;
                    if (waitFor is CustomYieldInstruction y && !y.keepWaiting) continue;
                    return;
                }
                done = handle.done = true;
                foreach (var r in routines.Where(r => !r.done && r.waitFor == handle).ToList()) r.Step();
            }
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal bool done; }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public static class Time
    {
        /// <summary>
        /// Time.time and Time.deltaTime are writable fields here, moved only by Engine.Step by a
        /// fixed step, unlike Unity, where they are read-only and follow real frame time.
        /// </summary>
        public static float time;
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is a fixed 1024 by 768 that anyone can overwrite, unlike Unity, where
        /// Screen.width and Screen.height are read-only and report the real display.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
    }

    public static class Input
    {
        internal static Vector2 pointer;
        internal static bool pressed;
        static bool wasPressed, down, up;

        internal static void BeginFrame()
        {
            down = pressed && !wasPressed;
            up = !pressed && wasPressed;
            wasPressed = pressed;
        }

        public static Vector3 mousePosition => new Vector3(pointer.x, pointer.y, 0);
        /// <summary>
        /// Only button 0 is ever reported pressed in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// At most one touch is counted here, whereas Unity can report several touches at once.
        /// </summary>
        public static int touchCount => pressed ? 1 : 0;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>Prefabs come from the templates the host registered, text from the files under
        /// the resources folder, named without their extension; art and sound are blank
        /// placeholders named after their path.</summary>
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue(type.Name + ":" + path, out var hit) && hit) return hit;
            Object result = null;
            if (type == typeof(TextAsset))
            {
                string folder = Path.Combine(Engine.resourcesFolder, Path.GetDirectoryName(path));
                string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
                if (file != null) result = new TextAsset(File.ReadAllText(file)) { name = path };
            }
            else if (type == typeof(Sprite)) result = Sprite.Placeholder(path);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) result = new Texture2D(100, 100) { name = path };
            else if (type == typeof(AudioClip)) result = new AudioClip { name = path };
            else if (Engine.prefabs.TryGetValue(path, out var template))
            {
                GameObject go;
                Engine.buildingAsset++;
                try { go = template(); }
                finally { Engine.buildingAsset--; }
                result = type.IsAssignableFrom(typeof(GameObject)) ? go : go.GetComponent(type);
            }
            if (result != null) cache[type.Name + ":" + path] = result;
            return result;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(Engine.prefsPath))
                    foreach (var line in File.ReadAllLines(Engine.prefsPath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        /// <summary>
        /// Every set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save() => File.WriteAllLines(Engine.prefsPath, Values.Select(kv => kv.Key + "\t" + kv.Value));
        /// <summary>All keys and values, for the host's state command.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All => Values.OrderBy(kv => kv.Key, StringComparer.Ordinal);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        /// <summary>The root objects: the open scene's and those kept across loads.</summary>
        public GameObject[] GetRootGameObjects() => Engine.objects.Where(o => o.live && o.transform.parent == null).ToArray();
    }

    /// <summary>
    /// This AsyncOperation has no isDone or progress, and a coroutine yielding it resumes on the
    /// next frame; in Unity it resumes only once the load has finished.
    /// </summary>
    public class AsyncOperation : YieldInstruction { }

    /// <summary>Loads take effect at the start of the next frame: what is not kept with
    /// DontDestroyOnLoad goes, and the host's builder for the name makes the new scene.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) { Engine.RequestScene(sceneName); return new AsyncOperation(); }
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
