// The host's part of a run: setup, the frames, and the pointer driven by commands (click, tap,
// drag, show, state, wait), as Unity and a player's finger would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Frames a drag takes from the press to the release point.</summary>
    const int DragFrames = 12;

    public static void Setup(string prefsPath)
    {
        Engine.resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        Engine.prefsPath = prefsPath;
        LayerMask.SetLayerName(8, "GroundScrollLayer");
        Scenes.Register();
    }

    public static void Start(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Step();
    }

    public static void Wait(float seconds) => Engine.Run(seconds);

    /// <summary>An object by name, or by a path of names joined by '/', each found among the
    /// descendants of the one before; an active one first, and the newest (popups) first.</summary>
    public static GameObject Find(string path)
    {
        IEnumerable<Transform> found = SceneManager.GetActiveScene().GetRootGameObjects().Reverse().Select(o => o.transform).ToList();
        bool first = true;
        foreach (var name in path.Split('/'))
        {
            found = found.SelectMany(t => Descendants(t, first)).Where(t => t.name == name).ToList();
            first = false;
        }
        return found.OrderBy(t => t.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault()?.gameObject;
    }

    static IEnumerable<Transform> Descendants(Transform root, bool self)
    {
        var queue = new Queue<Transform>();
        if (self) yield return root;
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            var t = queue.Dequeue();
            for (int i = t.childCount - 1; i >= 0; i--)
            {
                yield return t.GetChild(i);
                queue.Enqueue(t.GetChild(i));
            }
        }
    }

    /// <summary>Where an object is on screen: a 2D collider's centre, else its position.</summary>
    public static Vector2 ScreenPoint(GameObject go)
    {
        var collider = go.GetComponent<Collider2D>();
        var world = collider != null ? collider.bounds.center : go.transform.position;
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>Whether a finger can reach the object's point: it is on the screen.</summary>
    public static bool OnScreen(GameObject go)
    {
        var p = ScreenPoint(go);
        return p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height;
    }

    /// <summary>Presses and releases the pointer on an object: a UI click through the event
    /// system, or a tap on a 2D object. An object off the screen is not pressed.</summary>
    public static bool Click(GameObject go)
    {
        if (!OnScreen(go)) return false;
        var p = ScreenPoint(go);
        Engine.SetPointer(p, true);
        Engine.Step();
        Engine.SetPointer(p, false);
        Engine.Step();
        return true;
    }

    /// <summary>Drags from an object to where the target is when the drag starts, through the
    /// via object's point first when one is given (to go round what is in the way); only on the
    /// screen.</summary>
    public static bool Drag(GameObject from, GameObject to, GameObject via = null)
    {
        if (!OnScreen(from) || !OnScreen(to) || via != null && !OnScreen(via)) return false;
        Vector2 start = ScreenPoint(from), end = ScreenPoint(to);
        Engine.SetPointer(start, true);
        Engine.Step();
        foreach (var leg in via == null ? new[] { end } : new[] { ScreenPoint(via), end })
        {
            for (int i = 1; i <= DragFrames; i++)
            {
                Engine.SetPointer(start + (leg - start) * ((float)i / DragFrames), true);
                Engine.Step();
            }
            start = leg;
        }
        Engine.Step();
        Engine.SetPointer(end, false);
        Engine.Step();
        return true;
    }

    public static string Show(GameObject go)
    {
        var text = $"{go.name}: {(go.activeInHierarchy ? "active" : "inactive")}, at {go.transform.position}";
        var sr = go.GetComponent<SpriteRenderer>();
        if (sr != null) text += $", sprite {sr.sprite?.name ?? "none"}, {(sr.enabled ? "" : "hidden, ")}color {sr.color}";
        var image = go.GetComponent<Image>();
        if (image != null) text += $", sprite {image.sprite?.name ?? "none"}, color {image.color}";
        var raw = go.GetComponent<RawImage>();
        if (raw != null) text += $", texture {raw.texture?.name ?? "none"}";
        var painter = go.GetComponent<RenderTexturePainter>();
        if (painter != null) text += $", painted {painter.m_paintedShare:P0}";
        return text;
    }

    public static string State()
    {
        var state = GameState.Instance;
        var lines = new List<string>
        {
            $"scene {Engine.sceneName}, mode {state.GetMode()}, subject {state.GetSubject()}, character {state.GetCharaterIndex()}, level {(int)state.GetLevel()}"
        };
        foreach (GameState.MatchType type in Enum.GetValues(typeof(GameState.MatchType)))
            lines.Add($"  {type}: {state.GetMatchCustomIndex(type)} (start {state.GetMatchInitIndex(type)}, target {state.GetTargetIndex(type)})");
        foreach (var pref in PlayerPrefs.All) lines.Add($"  pref {pref.Key} = {pref.Value}");
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>Runs one command line; what it has to say goes to the writer.</summary>
    public static void Execute(string line, TextWriter output)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        GameObject Named(int i, bool pressed = true)
        {
            var go = words.Length > i ? Find(words[i]) : null;
            if (go == null) output.WriteLine("no object " + (words.Length > i ? words[i] : "given"));
            else if (pressed && !OnScreen(go)) { output.WriteLine("off screen " + words[i]); return null; }
            return go;
        }
        switch (words[0])
        {
            case "wait":
                Wait(words.Length > 1 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var s) ? s : 1);
                break;
            case "click":
            case "tap":
                var target = Named(1);
                if (target != null) Click(target);
                break;
            case "drag":
                var from = Named(1);
                var to = from == null ? null : Named(2);
                var via = to == null || words.Length < 4 ? null : Named(3);
                if (to != null && (via != null || words.Length < 4)) Drag(from, to, via);
                break;
            case "show":
                var shown = Named(1, false);
                if (shown != null) output.WriteLine(Show(shown));
                break;
            case "state":
                output.WriteLine(State());
                break;
            default:
                output.WriteLine("unknown command " + words[0]);
                break;
        }
    }
}
