// Stand-in for the DOTween library (DG.Tweening): tweens that run on the frame loop from a hidden
// persistent object, linear, with the calls this game makes. Not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum UpdateType
    {
        Normal,
        Fixed
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool killed;
        internal bool isIndependentUpdate;
        internal UpdateType updateType;
        internal TweenCallback onComplete;
        internal Func<Action<float>> startup;
        Action<float> _apply;

        /// <summary>Takes the start value on the first step, ends on the end value, then calls OnComplete.</summary>
        internal bool Step(float dt)
        {
            if (killed || (!(target is null) && !target)) return true;
            if (!started)
            {
                started = true;
                _apply = startup?.Invoke();
            }
            elapsed += dt;
            // Progress is linear in this stub, whereas DOTween's default ease is OutQuad, so
            // motion here lacks the slowing near the end.
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            _apply?.Invoke(t);
            if (t < 1) return false;
            killed = true;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween { }

    public sealed class Sequence : Tween { }

    public static class DOTween
    {
        static DOTweenComponent _component;

        static DOTweenComponent Component
        {
            get
            {
                if (!_component)
                {
                    var go = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    _component = go.AddComponent<DOTweenComponent>();
                }
                return _component;
            }
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            Component.Tweens.Add(tween);
            return tween;
        }

        internal static Tweener Make<T>(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, Func<T, float, T> valueAt)
        {
            return Add(new Tweener
            {
                target = target,
                startup = () =>
                {
                    T start = getter();
                    return t => setter(valueAt(start, t));
                }
            });
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            Tweener tween = Make(null, getter, setter, (start, t) => start + (endValue - start) * t);
            tween.duration = duration;
            return tween;
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            Tweener tween = Make(null, getter, setter, (start, t) => start + (endValue - start) * t);
            tween.duration = duration;
            return tween;
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Tweener tween = Make(null, getter, setter, (start, t) => start + (endValue - start) * t);
            tween.duration = duration;
            return tween;
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static void Kill(UnityEngine.Object target)
        {
            foreach (Tween tween in Component.Tweens)
            {
                if (tween.target == (object)target) tween.killed = true;
            }
        }
    }

    /// <summary>The hidden persistent object whose Update and FixedUpdate run the tweens.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> Tweens = new List<Tween>();

        void Update()
        {
            Run(UpdateType.Normal);
        }

        void FixedUpdate()
        {
            Run(UpdateType.Fixed);
        }

        void Run(UpdateType type)
        {
            foreach (Tween tween in Tweens.ToArray())
            {
                if (tween.updateType != type) continue;
                float dt = type == UpdateType.Fixed ? Time.fixedDeltaTime
                    : tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                try
                {
                    if (tween.Step(dt)) Tweens.Remove(tween);
                }
                catch (Exception e)
                {
                    Tweens.Remove(tween);
                    Debug.LogException(e);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            t.updateType = updateType;
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener With(Tweener tween, float duration)
        {
            tween.duration = duration;
            return tween;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return With(DOTween.Make(target, () => target.position, x => target.position = x,
                (start, t) => start + (endValue - start) * t), duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 end = Vector3.one * endValue;
            return With(DOTween.Make(target, () => target.localScale, x => target.localScale = x,
                (start, t) => start + (end - start) * t), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // This stub tweens localRotation; DOTween's DORotate tweens the world rotation
            // (DOLocalRotate is its local one), which differs for objects with a rotated parent.
            return With(DOTween.Make(target, () => target.localRotation, x => target.localRotation = x,
                (start, t) => mode == RotateMode.LocalAxisAdd
                    ? start * Quaternion.Euler(endValue * t)
                    : Quaternion.Euler(start.eulerAngles + (endValue - start.eulerAngles) * t)), duration);
        }

        /// <summary>Swings the scale by punch and back to where it started.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            // vibrato and elasticity are ignored here, and the scale makes one sine swing that
            // shrinks back to the start: at t=0.5 it gives start plus half the punch. DOTween
            // instead oscillates vibrato times.
            return With(DOTween.Make(target, () => target.localScale, x => target.localScale = x,
                (start, t) => start + punch * ((float)Math.Sin(Math.PI * t) * (1 - t))), duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return With(DOTween.Make(target, () => target.color.a, x => target.color.a = x,
                (start, t) => start + (endValue - start) * t), duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return With(DOTween.Make(target, () => target.alpha, x => target.alpha = x,
                (start, t) => start + (endValue - start) * t), duration);
        }

        /// <summary>
        /// complete is ignored and 0 is always returned. In DOTween, complete true jumps the tweens
        /// to their end first, and the return value is the number of tweens killed.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target);
            return 0;
        }
    }
}
