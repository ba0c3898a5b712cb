/*
 * Stands in for DOTween: fades and colour tweens over frame time (0 sets at once), then
 * OnComplete, unless killed first; a hidden behaviour advances them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        static List<Tween> s_Tweens = new List<Tween>();
        static TweenRunner s_Runner;
        object m_Target;
        Action<float> m_Apply;
        float m_fDuration, m_fElapsed;
        TweenCallback m_OnComplete;

        internal Tween(object target, float fDuration, Action<float> apply)
        {
            m_Target = target;
            m_fDuration = fDuration;
            m_Apply = apply;
            if (fDuration <= 0)
                apply(1);
            if (!s_Runner)
                s_Runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            s_Tweens.Add(this);
        }

        public Tween OnComplete(TweenCallback action) { m_OnComplete = action; return this; }

        internal static void Kill(object target) { s_Tweens.RemoveAll(tween => tween.m_Target == target); }

        internal static void Advance()
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                tween.m_fElapsed += Time.deltaTime;
                tween.m_Apply(Math.Min(tween.m_fElapsed / tween.m_fDuration, 1));
                if (tween.m_fElapsed >= tween.m_fDuration && s_Tweens.Remove(tween) && tween.m_OnComplete != null)
                    tween.m_OnComplete();
            }
        }
    }

    public class TweenRunner : MonoBehaviour
    {
        void Update() { Tween.Advance(); }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            Color to = target.color;
            to.a = endValue;
            return target.DOColor(to, duration);
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = target.color;
            return new Tween(target, duration, t => target.color = Color.Lerp(from, endValue, t));
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float fFrom = target.alpha;
            return new Tween(target, duration, t => target.alpha = fFrom + (endValue - fFrom) * t);
        }

        public static void DOKill(this Component target) { Tween.Kill(target); }
    }
}
