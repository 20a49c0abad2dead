// Stand-in for DOTween: scale tweens that the frame loop moves along their ease, in scaled time.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only OutBack and InBack exist here; DOTween's Ease has many more, Linear and OutQuad among
    /// them.
    /// </summary>
    public enum Ease
    {
        OutBack,
        InBack
    }

    public delegate void TweenCallback();

    public class Tweener
    {
        private const float Back = 1.70158f;
        private readonly Transform target;
        private readonly Vector3 from, to;
        private readonly float duration;
        private float elapsed;
        /// <summary>
        /// An ease that is never set stays OutBack, the enum's first value, whereas DOTween's
        /// default ease is OutQuad.
        /// </summary>
        private Ease ease;
        private TweenCallback onComplete;

        internal Tweener(Transform target, Vector3 to, float duration)
        {
            this.target = target;
            from = target.localScale;
            this.to = to;
            this.duration = duration;
            Host.tickers.Add(Tick);
        }

        public Tweener SetEase(Ease value)
        {
            ease = value;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>One frame of the tween; false once it is over or its target is gone.</summary>
        private bool Tick()
        {
            if (!target)
            {
                return false;
            }
            elapsed += Time.deltaTime;
            float t = Math.Min(elapsed / duration, 1f);
            float u = t - 1f;
            float k = ease == Ease.InBack ? (Back + 1f) * t * t * t - Back * t * t : 1f + (Back + 1f) * u * u * u + Back * u * u;
            target.localScale = from + (to - from) * k;
            if (t < 1f)
            {
                return true;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, endValue, duration);
        }
    }
}
