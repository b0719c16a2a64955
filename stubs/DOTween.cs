// Stands in for DOTween (DG.Tweening): a small working tween engine with the calls the game's scripts use,
// ticked each frame by a hidden MonoBehaviour on a "[DOTween]" GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Every tween here moves linearly.</summary>
    public enum Ease
    {
        Linear
    }

    public enum RotateMode
    {
        /// <summary>Takes the short way to the end angles.</summary>
        Fast,
        /// <summary>Interpolates the Euler angles literally (0 to -360 is a full turn).</summary>
        FastBeyond360
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenTicker ticker;

        /// <summary>A new empty sequence; it plays by itself once the tweens are appended.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
            if (!ticker)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                ticker = go.AddComponent<DOTweenTicker>();
            }
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        internal static void Tick()
        {
            float dt = Time.deltaTime;
            float unscaled = Time.unscaledDeltaTime;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.killed && tween.TargetGone)
                {
                    tween.Kill();
                }
                if (!tween.killed)
                {
                    tween.Advance(tween.isIndependentUpdate ? unscaled : dt);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        /// <summary>The ticker went away with the scene: its tweens go with it.</summary>
        internal static void KillAll()
        {
            foreach (Tween tween in tweens)
            {
                tween.Kill();
            }
            tweens.Clear();
        }
    }

    /// <summary>Drives every running tween once a frame.</summary>
    public class DOTweenTicker : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Tick();
        }

        private void OnDestroy()
        {
            DOTween.KillAll();
        }
    }

    public class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal bool nested;
        internal bool killed;
        private float elapsed;
        private bool started;
        private int completedLoops;

        internal Tween(float duration, bool nested)
        {
            this.duration = duration;
            this.nested = nested;
            if (!nested)
            {
                DOTween.Add(this);
            }
        }

        /// <summary>Stops the tween for good.</summary>
        public void Kill()
        {
            killed = true;
        }

        public bool IsPlaying()
        {
            return !killed;
        }

        /// <summary>Tweens play from the start and nothing pauses them; a killed one stays dead.</summary>
        public void Play()
        {
        }

        internal virtual bool TargetGone
        {
            get { return false; }
        }

        /// <summary>
        /// Runs the tween on by dt seconds. Returns the time left over once its last loop is done, or -1 while it runs on.
        /// </summary>
        internal float Advance(float dt)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            while (true)
            {
                float before = dt;
                float left = Step(dt);
                if (left < 0f)
                {
                    return -1f;
                }
                completedLoops++;
                if (loops > 0 && completedLoops >= loops)
                {
                    if (!nested)
                    {
                        killed = true;
                    }
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                    return left;
                }
                RestartLoop();
                if (left >= before)
                {
                    // A loop that takes no time waits for the next frame.
                    return -1f;
                }
                dt = left;
            }
        }

        /// <summary>Rewinds a nested tween so its sequence can play it again.</summary>
        internal void Rewind()
        {
            completedLoops = 0;
            RestartLoop();
        }

        /// <summary>Captures the start values when the tween first starts.</summary>
        private protected virtual void Startup()
        {
        }

        /// <summary>Moves on within the current loop; returns the time left over when the loop ends, or -1.</summary>
        private protected virtual float Step(float dt)
        {
            elapsed += dt;
            if (elapsed < duration)
            {
                Render(elapsed / duration);
                return -1f;
            }
            Render(1f);
            return elapsed - duration;
        }

        private protected virtual void RestartLoop()
        {
            elapsed = 0f;
        }

        /// <summary>Puts the target where it is at progress p (0..1) of a loop.</summary>
        private protected virtual void Render(float p)
        {
        }
    }

    /// <summary>Tweens one value of one target.</summary>
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly Func<Action<float>> setup;
        private Action<float> apply;

        /// <param name="setup">Called when the tween starts: reads the start values and returns the setter for a progress.</param>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
            : base(duration, false)
        {
            this.target = target;
            this.setup = setup;
        }

        internal override bool TargetGone
        {
            get { return target == null; }
        }

        private protected override void Startup()
        {
            if (!TargetGone)
            {
                apply = setup();
            }
        }

        private protected override void Render(float p)
        {
            if (apply != null && !TargetGone)
            {
                apply(p);
            }
        }
    }

    /// <summary>Plays its tweens one after another.</summary>
    public class Sequence : Tween
    {
        private readonly List<Tween> items = new List<Tween>();
        private int current;

        internal Sequence()
            : base(0f, false)
        {
        }

        public Sequence Append(Tween tween)
        {
            if (tween != null)
            {
                DOTween.Remove(tween);
                tween.nested = true;
                items.Add(tween);
            }
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            items.Add(new Tween(interval, true));
            return this;
        }

        internal override bool TargetGone
        {
            get { return items.Exists(t => t.TargetGone); }
        }

        private protected override float Step(float dt)
        {
            while (current < items.Count)
            {
                float left = items[current].Advance(dt);
                if (left < 0f)
                {
                    return -1f;
                }
                current++;
                dt = left;
            }
            return dt;
        }

        private protected override void RestartLoop()
        {
            base.RestartLoop();
            current = 0;
            foreach (Tween tween in items)
            {
                tween.Rewind();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Plays the tween this many times (-1: forever), restarting it from its start values each time.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            return t;
        }

        /// <summary>Accepted for the callers; every tween is linear.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        /// <summary>true: the tween advances by Time.unscaledDeltaTime, so it runs while timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 end = new Vector3(endValue, endValue, endValue);
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p => target.localScale = Vector3.Lerp(start, end, p);
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localEulerAngles;
                Vector3 change = endValue - start;
                if (mode == RotateMode.Fast)
                {
                    change = new Vector3(ShortAngle(change.x), ShortAngle(change.y), ShortAngle(change.z));
                }
                return p => target.localEulerAngles = start + change * p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p => target.localPosition = Vector3.Lerp(start, endValue, p);
            });
        }

        /// <summary>Fades the image's colour alpha.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    target.color = new Color(c.r, c.g, c.b, Mathf.Lerp(start, endValue, p));
                };
            });
        }

        /// <summary>The same turn as the angle, within -180..180.</summary>
        private static float ShortAngle(float angle)
        {
            float a = angle % 360f;
            if (a > 180f)
            {
                a -= 360f;
            }
            else if (a < -180f)
            {
                a += 360f;
            }
            return a;
        }
    }
}
