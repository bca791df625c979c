// A small working replacement of the DOTween calls that the game's scripts make (DG.Tweening),
// written from those callers: tweens, sequences, eases, delays, loops and callbacks, played by the
// engine's frame loop through DOTween.ManualUpdate. Plain C#.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InBack, OutBack, OutBounce }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }

    public static class DOTween
    {
        /// <summary>Every live tween, nested ones included (those are driven by their sequence).</summary>
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        /// <summary>Kills the tweens whose target is the given object; returns how many.</summary>
        public static int Kill(object target, bool complete = false)
        {
            int count = 0;
            foreach (var t in tweens.ToArray())
                if (t.alive && t.target != null && ReferenceEquals(t.target, target)) { t.Kill(complete); count++; }
            return count;
        }

        /// <summary>Advances every top-level tween by the frame's time. Tweens made while this
        /// runs are not in the snapshot, so they start on the next frame.</summary>
        internal static void ManualUpdate(float deltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.alive || t.parent != null || t.completed) continue;
                if (t.TargetGone) { t.Die(); continue; }
                t.elapsed += deltaTime;
                t.Goto(t.elapsed);
                if (t.alive && t.completed && t.autoKill) t.Kill();
            }
            tweens.RemoveAll(t => !t.alive);
        }

        internal static float Evaluate(Ease ease, float x)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return x * (2 - x);
                case Ease.InBack: return x * x * ((s + 1) * x - s);
                case Ease.OutBack: x -= 1; return x * x * ((s + 1) * x + s) + 1;
                case Ease.OutBounce: return Bounce(x);
                default: return x;
            }
        }

        static float Bounce(float x)
        {
            const float k = 7.5625f, d = 2.75f;
            if (x < 1 / d) return k * x * x;
            if (x < 2 / d) { x -= 1.5f / d; return k * x * x + 0.75f; }
            if (x < 2.5f / d) { x -= 2.25f / d; return k * x * x + 0.9375f; }
            x -= 2.625f / d;
            return k * x * x + 0.984375f;
        }
    }

    /// <summary>Something that plays over time: a Tweener or a Sequence. Its time counts from
    /// when it starts playing and includes its delay.</summary>
    public abstract class Tween
    {
        internal const float Eps = 1e-4f;
        internal object target;
        internal Sequence parent;
        internal float delay, elapsed;
        internal int loops = 1, loopIndex;
        internal bool autoKill = true, alive = true, started, completed, killing;
        internal Ease ease;
        internal TweenCallback onComplete;

        protected Tween(object target, Ease ease)
        {
            this.target = target;
            this.ease = ease;
            DOTween.tweens.Add(this);
        }

        /// <summary>The length of one loop, without the delay.</summary>
        internal abstract float Duration { get; }
        /// <summary>The time it takes in a sequence: delay and all loops (one if endless).</summary>
        internal float Span => delay + Duration * Math.Max(1, loops);

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        /// <summary>Kills the tween; with complete it first jumps to the end and runs OnComplete.
        /// Safe to call from the tween's own callbacks.</summary>
        public void Kill(bool complete = false)
        {
            if (!alive || killing) return;
            killing = true;
            if (complete && !TargetGone) Goto(0, true);
            Die();
        }

        internal virtual void Die() => alive = false;

        /// <summary>Shows the tween at time t since it began playing (delay included), or at its
        /// end. Start values are taken the first time it gets past its delay.</summary>
        internal void Goto(float t, bool toEnd = false)
        {
            if (!toEnd && t < delay) return;
            float d = Duration, local = Math.Max(0, t - delay);
            bool done = toEnd || (loops >= 0 && local >= d * Math.Max(1, loops) - Eps);
            int loop = done ? loopIndex : d > 0 ? (int)(local / d) : 0;
            if (!started) { started = true; Begin(); }
            if (loop > loopIndex)
            {
                Render(d);
                if (!alive) return;
                loopIndex = loop;
                Restart();
            }
            Render(done ? d : local - loop * d);
            if (!alive) return;
            if (done && !completed)
            {
                completed = true;
                onComplete?.Invoke();
            }
        }

        /// <summary>Takes the start values.</summary>
        internal abstract void Begin();
        /// <summary>Shows the tween at a time within one loop.</summary>
        internal abstract void Render(float time);
        /// <summary>Goes back to the start values for the next loop.</summary>
        internal virtual void Restart() { completed = false; Render(0); }
    }

    /// <summary>A tween of one value from its start to an end value.</summary>
    public class Tweener : Tween
    {
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action begin, Action<float> apply, Ease ease = Ease.OutQuad)
            : base(target, ease)
        {
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override float Duration => duration;
        internal override void Begin() => begin();
        internal override void Render(float time) => apply(duration > 0 ? DOTween.Evaluate(ease, time / duration) : 1);
    }

    /// <summary>Tweens, intervals and callbacks laid out on one timeline.</summary>
    public class Sequence : Tween
    {
        class Item { public float position; public Tween tween; public TweenCallback callback; public bool fired; }

        readonly List<Item> items = new List<Item>();
        float duration, lastPosition, playhead;

        internal Sequence() : base(null, Ease.Linear) { }

        internal override float Duration => duration;

        /// <summary>Adds a tween at the end of the sequence.</summary>
        public Sequence Append(Tween t)
        {
            if (Adopt(t)) { lastPosition = duration; Add(duration, t); }
            return this;
        }

        /// <summary>Adds a tween that starts with the last appended one.</summary>
        public Sequence Join(Tween t)
        {
            if (Adopt(t)) Add(lastPosition, t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += Math.Max(0, interval);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { position = duration, callback = callback });
            return this;
        }

        bool Adopt(Tween t)
        {
            if (t == null || !t.alive || t == this || t.parent != null) return false;
            t.parent = this;
            return true;
        }

        void Add(float position, Tween t)
        {
            items.Add(new Item { position = position, tween = t });
            duration = Math.Max(duration, position + t.Span);
        }

        internal override void Begin() { }

        /// <summary>The sequence's ease maps its own timeline; nested tweens keep their eases. A
        /// nested tween is updated while the playhead is within its span, and once more when the
        /// playhead crosses it, so a finished one no longer holds its target.</summary>
        internal override void Render(float time)
        {
            float at = duration > 0 ? DOTween.Evaluate(ease, time / duration) * duration : time;
            float from = playhead;
            playhead = at;
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (item.tween != null)
                {
                    var t = item.tween;
                    if (!t.alive) continue;
                    if (t.TargetGone) { t.Die(); continue; }
                    float start = item.position, end = item.position + t.Span;
                    bool within = at >= start && at <= end;
                    bool crossed = (from < start) != (at < start) || (from > end) != (at > end);
                    if (within || crossed) t.Goto(at - item.position);
                }
                else if (!item.fired && at >= item.position - 1e-5f)
                {
                    item.fired = true;
                    item.callback?.Invoke();
                }
                if (!alive) return;
            }
        }

        internal override void Restart()
        {
            completed = false;
            playhead = 0;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var item = items[i];
                item.fired = false;
                var t = item.tween;
                if (t == null || !t.alive || !t.started) continue;
                if (t.TargetGone) { t.Die(); continue; }
                t.loopIndex = 0;
                t.Restart();
            }
        }

        internal override void Die()
        {
            alive = false;
            foreach (var item in items) item.tween?.Die();
        }
    }

    public static class TweenExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = Math.Max(0, delay); return t; }
        /// <summary>Loops restart from the start values; -1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        /// <summary>Tweens play on their own from the next frame; this only hands the tween back.</summary>
        public static T Play<T>(this T t) where T : Tween => t;

        /// <summary>For a coroutine: waits while the tween is alive and not complete.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new TweenWait(t);

        class TweenWait : CustomYieldInstruction
        {
            readonly Tween tween;
            public TweenWait(Tween tween) { this.tween = tween; }
            public override bool keepWaiting => tween != null && tween.alive && !tween.completed;
        }
    }

    /// <summary>The shortcuts on transforms, rect transforms and sprite renderers.</summary>
    public static class ShortcutExtensions
    {
        static Tweener Make(object target, float duration, Action begin, Action<float> apply) =>
            new Tweener(target, duration, begin, apply);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            return Make(t, duration, () => from = t.position, p => t.position = Vector3.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            return Make(t, duration, () => from = t.localPosition, p => t.localPosition = Vector3.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            float from = 0;
            return Make(t, duration, () => from = t.localPosition.x, p =>
            {
                var v = t.localPosition; v.x = Lerp(from, endValue, p); t.localPosition = v;
            });
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            float from = 0;
            return Make(t, duration, () => from = t.localPosition.y, p =>
            {
                var v = t.localPosition; v.y = Lerp(from, endValue, p); t.localPosition = v;
            });
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            return Make(t, duration, () => from = t.localScale, p => t.localScale = Vector3.LerpUnclamped(from, endValue, p));
        }

        /// <summary>Rotates to world Euler angles, each axis the short way round.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            var change = Vector3.zero;
            return Make(t, duration, () =>
            {
                from = t.eulerAngles;
                change = new Vector3(DeltaAngle(from.x, endValue.x), DeltaAngle(from.y, endValue.y), DeltaAngle(from.z, endValue.z));
            }, p => t.eulerAngles = from + change * p);
        }

        /// <summary>Moves in a straight line to endValue while y hops numJumps times by
        /// jumpPower (negative hops go down). Returns a sequence targeting the transform.</summary>
        public static Sequence DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            var from = Vector3.zero;
            int jumps = Math.Max(1, numJumps);
            var jump = new Tweener(t, duration, () => from = t.localPosition, p =>
            {
                float q = p * jumps - (float)Math.Floor(p * jumps);
                if (p >= 1) q = 0;
                var v = Vector3.LerpUnclamped(from, endValue, p);
                v.y += jumpPower * 4 * q * (1 - q);
                t.localPosition = v;
            }, Ease.Linear);
            var s = new Sequence { target = t, ease = Ease.OutQuad };
            return s.Append(jump);
        }

        /// <summary>Moves through the nodes, starting from where the transform is when the tween
        /// starts, at a steady speed along the path's length. Mode and gizmo colour change nothing.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var points = new List<Vector3>();
            var lengths = new List<float>();
            float total = 0;
            int steps = pathType == PathType.CatmullRom ? Math.Max(1, resolution) : 1;
            return Make(t, duration, () =>
            {
                points.Clear(); lengths.Clear(); total = 0;
                points.Add(t.position);
                points.AddRange(path ?? new Vector3[0]);
                for (int i = 0; i + 1 < points.Count; i++)
                {
                    float len = 0;
                    for (int k = 1; k <= steps; k++)
                        len += (PathPoint(points, i, (float)k / steps, pathType) - PathPoint(points, i, (float)(k - 1) / steps, pathType)).magnitude;
                    lengths.Add(len);
                    total += len;
                }
            }, p =>
            {
                if (lengths.Count == 0) return;
                float distance = p * total;
                int i = 0;
                while (i < lengths.Count - 1 && distance > lengths[i]) distance -= lengths[i++];
                float u = lengths[i] > 0 ? Mathf.Clamp01(distance / lengths[i]) : 1;
                t.position = PathPoint(points, i, u, pathType);
            });
        }

        /// <summary>The point at u (0..1) on the segment from points[i] to points[i + 1].</summary>
        static Vector3 PathPoint(List<Vector3> points, int i, float u, PathType type)
        {
            Vector3 p1 = points[i], p2 = points[i + 1];
            if (type == PathType.Linear) return Vector3.LerpUnclamped(p1, p2, u);
            Vector3 p0 = i > 0 ? points[i - 1] : p1, p3 = i + 2 < points.Count ? points[i + 2] : p2;
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * u2 + (3 * p1 - p0 - 3 * p2 + p3) * u3);
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
        {
            var from = Vector2.zero;
            return Make(t, duration, () => from = t.anchoredPosition, p => t.anchoredPosition = from + (endValue - from) * p);
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration)
        {
            float from = 0;
            return Make(t, duration, () => from = t.anchoredPosition.x,
                p => t.anchoredPosition = new Vector2(Lerp(from, endValue, p), t.anchoredPosition.y));
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        {
            float from = 0;
            return Make(t, duration, () => from = t.anchoredPosition.y,
                p => t.anchoredPosition = new Vector2(t.anchoredPosition.x, Lerp(from, endValue, p)));
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            float from = 0;
            return Make(r, duration, () => from = r.color.a, p =>
            {
                var c = r.color; c.a = Lerp(from, endValue, p); r.color = c;
            });
        }

        /// <summary>Kills every tween whose target is this component (for shortcuts made on a
        /// transform, the transform); with complete they first jump to their end.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        static float Lerp(float a, float b, float p) => a + (b - a) * p;

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360;
            if (d > 180) d -= 360;
            if (d < -180) d += 360;
            return d;
        }
    }
}
