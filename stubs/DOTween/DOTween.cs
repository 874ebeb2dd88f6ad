// Stand-in for the DOTween tween library (DG.Tweening): tweens of ints, floats and a transform's
// scale, and sequences of them, advanced by the engine stand-in's frames; each reaches its end value
// at its duration. Every tween eases out (quad), DOTween's default and the one ease the game sets.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub defines only OutQuad, unlike DOTween, whose Ease enum has many curves.
    /// </summary>
    public enum Ease { OutQuad }
    /// <summary>
    /// Only Restart and Yoyo are defined here, unlike DOTween, which also has Incremental.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);

    public abstract class Tween
    {
        internal float m_fDuration;
        internal float m_fElapsed;
        internal int m_iLoops = 1;
        internal LoopType m_eLoopType = LoopType.Restart;
        internal bool m_isPlaying = true;
        internal bool m_isKilled;
        internal bool m_isNested;

        internal abstract void Apply(float t);
        internal virtual void Begin() { }
        internal virtual float Length { get { return m_fDuration; } }

        public bool IsPlaying() { return m_isPlaying && !m_isKilled; }
        public void Kill(bool complete = false)
        {
            if (complete && !m_isKilled) Apply(1f);
            m_isKilled = true;
        }
        public Tween Play() { m_isPlaying = true; return this; }
        /// <summary>
        /// This stub ignores its argument and always uses the OutQuad curve of Eased, unlike
        /// DOTween, which sets the tween's ease to the given value.
        /// </summary>
        public Tween SetEase(Ease ease) { return this; }
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { m_iLoops = loops; m_eLoopType = loopType; return this; }

        internal static float Eased(float t) { return 1f - (1f - t) * (1f - t); }

        /// <summary>Moves the tween on by dt; false once it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (m_isKilled) return false;
            if (!m_isPlaying) return true;
            float length = Length;
            if (m_fElapsed == 0f) Begin();
            m_fElapsed += dt;
            int loop = length <= 0f ? int.MaxValue : (int)(m_fElapsed / length);
            if (m_iLoops > 0 && loop >= m_iLoops)
            {
                Apply(m_eLoopType == LoopType.Yoyo && m_iLoops % 2 == 0 ? 0f : 1f);
                m_isPlaying = false;
                m_isKilled = true;
                return false;
            }
            float t = (m_fElapsed - loop * length) / length;
            Apply(m_eLoopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
            return true;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Action<float> m_pApply;
        readonly Action m_pBegin;
        internal Tweener(float duration, Action begin, Action<float> apply) { m_fDuration = duration; m_pBegin = begin; m_pApply = apply; }
        internal override void Begin() { m_pBegin?.Invoke(); }
        internal override void Apply(float t) { m_pApply(Eased(t)); }
    }

    public sealed class Sequence : Tween
    {
        class Part { public Tween tween; public float start; public Action callback; }
        readonly List<Part> m_lParts = new List<Part>();
        float m_fLastStart;
        float m_fApplied = -1f;

        internal override float Length { get { return m_fDuration; } }

        public Sequence Append(Tween t) { Nest(t); m_fLastStart = m_fDuration; m_lParts.Add(new Part { tween = t, start = m_fDuration }); m_fDuration += t.Length; return this; }
        public Sequence Join(Tween t) { Nest(t); m_lParts.Add(new Part { tween = t, start = m_fLastStart }); m_fDuration = Math.Max(m_fDuration, m_fLastStart + t.Length); return this; }
        public Sequence AppendCallback(Action callback) { m_lParts.Add(new Part { callback = callback, start = m_fDuration }); return this; }

        static void Nest(Tween t) { t.m_isNested = true; }

        internal override void Apply(float t)
        {
            float now = t * m_fDuration;
            foreach (Part p in m_lParts.ToArray())
            {
                if (m_isKilled) return;
                if (p.callback != null)
                {
                    if (now >= p.start && m_fApplied < p.start) p.callback();
                    continue;
                }
                if (now < p.start) continue;
                float length = p.tween.Length;
                if (m_fApplied < p.start) p.tween.Begin();
                p.tween.Apply(length <= 0f ? 1f : Math.Min(1f, (now - p.start) / length));
            }
            m_fApplied = now >= m_fDuration ? -1f : now;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static bool s_isHooked;

        static T Add<T>(T t) where T : Tween
        {
            if (!s_isHooked) { Engine.OnFrame += Tick; s_isHooked = true; }
            s_tweens.Add(t);
            return t;
        }

        static void Tick()
        {
            foreach (Tween t in s_tweens.ToArray())
                if (t.m_isNested || !t.Advance(Time.deltaTime)) s_tweens.Remove(t);
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return Add(new Tweener(duration, () => from = getter(), t => setter(from + (endValue - from) * t)));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(new Tweener(duration, () => from = getter(), t => setter((int)Math.Round(from + (endValue - from) * t))));
        }

        internal static Tweener Scale(Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Add(new Tweener(duration, () => from = target.localScale, t => { if (target != null) target.localScale = from + (endValue - from) * t; }));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) { return DOTween.Scale(target, new Vector3(endValue, endValue, endValue), duration); }
    }
}
