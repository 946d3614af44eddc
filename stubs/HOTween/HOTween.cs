// Stand-in for the HOTween tweening plug-in: HOTween.To tweens the named Vector3/float/Color properties or
// fields of a target once a frame (after Update), with delay, loops, easing and a completion callback.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public enum EaseType { EaseOutQuad, EaseInOutQuad, EaseOutCubic, EaseInBounce, EaseOutBounce, EaseOutElastic }

    public static class HOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static HOTween()
        {
            Engine.OnFrame += () => { foreach (var t in tweens.ToList()) if (!t.done) t.Advance(Time.deltaTime); tweens.RemoveAll(t => t.done); };
            Engine.OnReset += tweens.Clear;
        }
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            var t = new Tweener(target, duration, parms);
            tweens.Add(t);
            return t;
        }
    }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal float delay;
        internal int loops = 1;
        internal EaseType ease;
        internal TweenDelegate.TweenCallback onComplete;
        public TweenParms Prop(string name, object endValue) { props.Add(new KeyValuePair<string, object>(name, endValue)); return this; }
        public TweenParms Delay(float seconds) { delay = seconds; return this; }
        public TweenParms Loops(int count) { loops = count; return this; }
        public TweenParms Ease(EaseType type) { ease = type; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
    }

    public class Tweener
    {
        readonly object target;
        readonly float duration, delay;
        readonly int loops;
        readonly EaseType ease;
        readonly TweenDelegate.TweenCallback onComplete;
        readonly KeyValuePair<string, object>[] props;
        object[] from;
        float elapsed;
        internal bool done;

        internal Tweener(object target, float duration, TweenParms p)
        {
            this.target = target; this.duration = duration;
            delay = p.delay; loops = p.loops; ease = p.ease; onComplete = p.onComplete; props = p.props.ToArray();
        }

        /// <summary>Stops the tween where it is; its callback is not called.</summary>
        public void Kill() { done = true; }

        internal void Advance(float dt)
        {
            if (target is UnityEngine.Object o && !o) { done = true; return; }
            float t = (elapsed += dt) - delay;
            if (t < 0) return;
            if (from == null) from = props.Select(p => Member(p.Key, null)).ToArray();  // start values taken after the delay
            bool end = loops > 0 && t >= duration * loops - 1e-4f;  // frame times add up with float error
            float e = Curve(end ? 1 : t % duration / duration);
            for (int i = 0; i < props.Length; i++) Member(props[i].Key, Lerp(from[i], props[i].Value, e));
            if (end) { done = true; onComplete?.Invoke(); }
        }

        /// <summary>Reads the named property or field, or writes it when a value is given.</summary>
        object Member(string name, object value)
        {
            PropertyInfo p = target.GetType().GetProperty(name);
            FieldInfo f = target.GetType().GetField(name);
            if (value == null) return p != null ? p.GetValue(target) : f.GetValue(target);
            if (p != null) p.SetValue(target, value); else f.SetValue(target, value);
            return value;
        }

        /// <summary>
        /// Only float, Color and Vector3 end values tween in this stub, and any other type reaches
        /// the Vector3 cast and throws, whereas HOTween also tweens types such as int, Vector2 and
        /// Quaternion.
        /// </summary>
        static object Lerp(object a, object b, float e)
        {
            if (a is float f) return f + (Convert.ToSingle(b) - f) * e;
            if (a is Color c) { var d = (Color)b; return new Color(c.r + (d.r - c.r) * e, c.g + (d.g - c.g) * e, c.b + (d.b - c.b) * e, c.a + (d.a - c.a) * e); }
            var v = (Vector3)a;
            return v + ((Vector3)b - v) * e;
        }

        float Curve(float t)
        {
            switch (ease)
            {
                case EaseType.EaseInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case EaseType.EaseOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case EaseType.EaseInBounce: return 1 - Bounce(1 - t);
                case EaseType.EaseOutBounce: return Bounce(t);
                case EaseType.EaseOutElastic: return t >= 1 ? 1 : 1 - (float)(Math.Pow(2, -10 * t) * Math.Cos(t * 20.944));
                default: return t * (2 - t);
            }
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }
}

namespace Holoville.HOTween.Core
{
    public class TweenDelegate { public delegate void TweenCallback(); }
}

// Callers only import this namespace; it holds nothing they use.
namespace Holoville.HOTween.Plugins { class PlugVector3 { } }
