// Stand-in for DOTween (DG.Tweening): delayed calls and scale tweens run by a hidden runner on the frame driver.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        private readonly float _duration;
        private readonly bool _ignoreTimeScale;
        /// <summary>The engine object the tween drives; when destroyed the tween stops. Null for delayed calls.</summary>
        private readonly Object _target;
        private float _elapsed;

        protected Tween(float duration, bool ignoreTimeScale, Object target)
        {
            _duration = duration;
            _ignoreTimeScale = ignoreTimeScale;
            _target = target;
            DOTweenComponent.Add(this);
        }

        /// <summary>Applies the eased progress 0..1 to the target.</summary>
        protected abstract void Apply(float progress);

        protected virtual void OnCompleted() { }

        /// <summary>Advances by the frame's scaled or unscaled time; false once the tween is over.</summary>
        internal bool Step(float scaledDelta, float unscaledDelta)
        {
            if (_target is object && !_target) return false;
            _elapsed += _ignoreTimeScale ? unscaledDelta : scaledDelta;
            if (_elapsed < _duration)
            {
                float t = _elapsed / _duration;
                Apply(1 - (1 - t) * (1 - t)); // DOTween's default ease, OutQuad
                return true;
            }
            Apply(1);
            OnCompleted();
            return false;
        }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener(float duration, bool ignoreTimeScale, Object target) : base(duration, ignoreTimeScale, target) { }
    }

    /// <summary>Calls back once after a delay.</summary>
    internal sealed class DelayedCallTween : Tween
    {
        private readonly TweenCallback _callback;

        public DelayedCallTween(float delay, TweenCallback callback, bool ignoreTimeScale) : base(delay, ignoreTimeScale, null)
        {
            _callback = callback;
        }

        protected override void Apply(float progress) { }

        protected override void OnCompleted() => _callback?.Invoke();
    }

    /// <summary>Moves a transform's localScale from its value at the first step to a uniform end value.</summary>
    internal sealed class ScaleTweener : Tweener
    {
        private readonly Transform _transform;
        private readonly Vector3 _end;
        private Vector3? _start;

        public ScaleTweener(Transform transform, float endValue, float duration) : base(duration, false, transform)
        {
            _transform = transform;
            _end = new Vector3(endValue, endValue, endValue);
        }

        protected override void Apply(float progress)
        {
            _start ??= _transform.localScale;
            _transform.localScale = Vector3.Lerp(_start.Value, _end, progress);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new DelayedCallTween(delay, callback, ignoreTimeScale);
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new ScaleTweener(target, endValue, duration);
    }

    /// <summary>Hidden DontDestroyOnLoad runner, created with the first tween, that advances the live tweens each Update.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent _instance;
        private static readonly List<Tween> _tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (_instance == null)
            {
                _tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<DOTweenComponent>();
            }
            _tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (!tween.Step(Time.deltaTime, Time.unscaledDeltaTime)) _tweens.Remove(tween);
            }
        }
    }
}
