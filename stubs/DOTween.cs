// Stand-in for DOTween (DG.Tweening): Tween with Kill, SetUpdate and OnComplete, and
// RectTransform.DOSizeDelta as a linear tween of sizeDelta advanced by the engine's frame loop.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal System.Action<float> m_apply;
        internal float m_duration;
        internal float m_elapsed;
        internal bool m_unscaled;
        internal TweenCallback m_onComplete;

        /// <summary>
        /// Stops the tween; with complete set it jumps to the end and fires OnComplete.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (DOTween.s_tweens.Remove(this) && complete)
            {
                Complete();
            }
        }

        internal void Complete()
        {
            m_apply(1f);
            m_onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_tweens = new List<Tween>();

        internal static void Reset()
        {
            s_tweens.Clear();
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in s_tweens.ToList())
            {
                t.m_elapsed += t.m_unscaled ? unscaledDeltaTime : deltaTime;
                if (t.m_elapsed >= t.m_duration)
                {
                    t.Kill(true);
                }
                else
                {
                    t.m_apply(t.m_elapsed / t.m_duration);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// With isIndependentUpdate set the tween runs on unscaled time.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.m_unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = target.sizeDelta;
            var tween = new Tweener { m_duration = duration, m_apply = f => target.sizeDelta = Vector2.Lerp(start, endValue, f) };
            DOTween.s_tweens.Add(tween);
            return tween;
        }
    }
}
