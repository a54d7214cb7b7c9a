// Stand-in for the HOTween tween library: moves the named field or property of the target to the given value
// over the duration through the engine's frame step (linear for every ease), then calls OnComplete.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core.TweenDelegate;
using UnityEngine;

namespace Holoville.HOTween.Core.TweenDelegate
{
    public delegate void TweenCallback();
}

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInOutBounce,
        EaseOutBounce
    }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal TweenCallback onComplete;

        public TweenParms Prop(string name, object endValue)
        {
            props.Add(new KeyValuePair<string, object>(name, endValue));
            return this;
        }

        /// <summary>
        /// This stub ignores the ease, so the chosen type changes nothing, whereas HOTween shapes
        /// the tween's progress by it.
        /// </summary>
        public TweenParms Ease(EaseType ease)
        {
            return this;
        }

        public TweenParms OnComplete(TweenCallback callback)
        {
            onComplete = callback;
            return this;
        }
    }

    public class Tweener
    {
        internal object target;
        internal bool killed;
        private readonly TweenParms parms;
        private readonly int frames;
        private readonly List<object> starts = new List<object>();
        private int frame;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.parms = parms;
            frames = Math.Max(1, (int)Math.Round(duration / Time.deltaTime));
            foreach (KeyValuePair<string, object> prop in parms.props)
            {
                starts.Add(Get(prop.Key));
            }
        }

        public void Kill()
        {
            killed = true;
        }

        internal bool Advance()
        {
            if (killed || target is UnityEngine.Object && (UnityEngine.Object)target == null)
            {
                return false;
            }
            frame++;
            float t = (float)frame / frames;
            for (int i = 0; i < parms.props.Count; i++)
            {
                Set(parms.props[i].Key, Lerp(starts[i], parms.props[i].Value, t));
            }
            if (frame < frames)
            {
                return true;
            }
            HOTween.tweens.Remove(this);
            if (parms.onComplete != null)
            {
                parms.onComplete();
            }
            return false;
        }

        private static object Lerp(object from, object to, float t)
        {
            if (to is Color)
            {
                Color a = (Color)from;
                Color b = (Color)to;
                return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
            }
            // Only colours are blended over the frames; any other value keeps its start until the
            // last frame and then takes the end value at once, whereas HOTween moves numbers and
            // vectors gradually as well.
            return t >= 1 ? to : from;
        }

        private object Get(string name)
        {
            FieldInfo field = target.GetType().GetField(name);
            return field != null ? field.GetValue(target) : target.GetType().GetProperty(name).GetValue(target, null);
        }

        private void Set(string name, object value)
        {
            FieldInfo field = target.GetType().GetField(name);
            if (field != null)
            {
                field.SetValue(target, value);
            }
            else
            {
                target.GetType().GetProperty(name).SetValue(target, value, null);
            }
        }
    }

    public static class HOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tweener = new Tweener(target, duration, parms);
            tweens.Add(tweener);
            Engine.AddFrameHook(tweener.Advance);
            return tweener;
        }

        public static int Kill(object target)
        {
            int count = 0;
            foreach (Tweener tweener in tweens.ToArray())
            {
                if (tweener.target == target)
                {
                    tweener.Kill();
                    tweens.Remove(tweener);
                    count++;
                }
            }
            return count;
        }
    }
}
