// Stand-in for the tween library (DG.Tweening), which can't be had here: tweens that move a value
// to an end value over time, run by a hidden behaviour made with the first tween.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween also has an Incremental loop type; only Restart and Yoyo exist here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween offers many more eases; this stub has only these four, with OutQuad as the default.
    /// </summary>
    public enum Ease { OutQuad, Linear, InOutSine, OutBounce }

    public class Tween
    {
        internal readonly object target;
        private readonly float _duration;
        private readonly Action _begin;
        private readonly Action<float> _apply;
        private float _elapsed;
        private bool _started, _unscaled;
        private int _loops = 1;
        private LoopType _loopType;
        private Ease _ease;
        private Action _onComplete;

        /// <summary>begin reads the start value at the first update; apply sets the value at an eased 0..1.</summary>
        internal Tween(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            _duration = duration;
            _begin = begin;
            _apply = apply;
            TweenRunner.Add(this);
        }

        /// <summary>-1 loops endlessly.</summary>
        public Tween SetLoops(int loops, LoopType loopType) { _loops = loops; _loopType = loopType; return this; }
        public Tween SetEase(Ease ease) { _ease = ease; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { _unscaled = isIndependentUpdate; return this; }
        public Tween OnComplete(Action action) { _onComplete = action; return this; }

        /// <summary>Advances the tween; true once it has completed.</summary>
        internal bool Step()
        {
            if (!_started) { _started = true; _begin(); }
            _elapsed += _unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            bool done = _loops >= 0 && _elapsed >= _duration * _loops;
            float cycles = _duration <= 0 ? 1 : (done ? _loops : _elapsed / _duration);
            int loop = done ? Math.Max(_loops - 1, 0) : (int)cycles;
            float t = done ? 1 : cycles - loop;
            if (_loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            _apply(Eased(t));
            if (done) _onComplete?.Invoke();
            return done;
        }

        private float Eased(float t)
        {
            switch (_ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return (float)(1 - Math.Cos(Math.PI * t)) / 2;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default: return t * (2 - t);
            }
        }

        internal static Tween To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 start = default;
            return new Tween(target, duration, () => start = get(), t => set(start + (end - start) * t));
        }

        internal static Tween To(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float start = 0;
            return new Tween(target, duration, () => start = get(), t => set(start + (end - start) * t));
        }
    }

    /// <summary>The hidden behaviour that steps every running tween once a frame.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner _runner;
        private readonly List<Tween> _tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (!_runner) _runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            _runner._tweens.Add(tween);
        }

        internal static void Kill(object target) => _runner?._tweens.RemoveAll(t => t.target == target);

        void Update()
        {
            foreach (var tween in _tweens.ToList())
                if (tween.Step()) _tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Stops the target's tweens where they are.</summary>
        public static void DOKill(this Component target) => TweenRunner.Kill(target);

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Tween.To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Tween.To(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Tween.To(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            Tween.To(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration);

        public static Tween DOFade(this Image target, float endValue, float duration) =>
            Tween.To(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);

        public static Tween DOFade(this Material target, float endValue, float duration) =>
            Tween.To(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
    }
}
