// Stand-in for DOTween (namespace DG.Tweening).
// It holds only what src/ calls: Transform.DOMove with OnComplete and SetEase (Linear only).
// A tween moves the transform linearly in scaled time on the engine's frame loop,
// run by a TweenRunner component on the target's GameObject, and is dropped with it.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var runner = target.gameObject.GetComponent<TweenRunner>();
            if (!runner)
                runner = target.gameObject.AddComponent<TweenRunner>();
            var tweener = new Tweener(target, endValue, duration);
            runner.Add(tweener);
            return tweener;
        }
    }

    public class Tweener
    {
        private readonly Transform _target;
        private readonly Vector3 _startValue;
        private readonly Vector3 _endValue;
        private readonly float _duration;
        private float _elapsed;
        private TweenCallback _onComplete;

        internal Tweener(Transform target, Vector3 endValue, float duration)
        {
            _target = target;
            _startValue = target.position;
            _endValue = endValue;
            _duration = duration;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            _onComplete = action;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            return this;
        }

        // Advances the tween; returns true once it has reached the end and called back.
        internal bool Step(float deltaTime)
        {
            _elapsed += deltaTime;
            var t = _elapsed >= _duration ? 1f : _elapsed / _duration;
            _target.position = _startValue + (_endValue - _startValue) * t;
            if (t < 1f)
                return false;
            if (_onComplete != null)
                _onComplete();
            return true;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private readonly List<Tweener> _tweens = new List<Tweener>();

        internal void Add(Tweener tweener)
        {
            _tweens.Add(tweener);
        }

        private void Update()
        {
            foreach (var tweener in _tweens.ToArray())
            {
                if (tweener.Step(Time.deltaTime))
                    _tweens.Remove(tweener);
            }
        }
    }
}
