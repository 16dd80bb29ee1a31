// A small working replacement for the HOTween tween plug-in, not the plug-in itself: only what the
// menus call. HOTween.To moves a Transform's rotation, given as Euler angles, over the engine's
// frames with an out-elastic ease, then sets the end value exactly and calls OnComplete.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween
{
    public enum EaseType { OutElastic }

    public class TweenParms
    {
        internal string property;
        internal Vector3 value;
        internal bool relative;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string propertyName, object endValue, bool isRelative)
        {
            property = propertyName;
            value = (Vector3)endValue;
            relative = isRelative;
            return this;
        }

        // Out-elastic is the only ease the scripts ask for.
        public TweenParms Ease(EaseType easeType) => this;

        public TweenParms OnComplete(TweenDelegate.TweenCallback function)
        {
            onComplete = function;
            return this;
        }
    }

    public class HOTween
    {
        static HOTweenRunner runner;

        public static void To(object target, float duration, TweenParms parms)
        {
            if (!runner) runner = new GameObject("HOTween").AddComponent<HOTweenRunner>();
            PropertyInfo property = target.GetType().GetProperty(parms.property);
            Vector3 from = ((Quaternion)property.GetValue(target)).eulerAngles;
            runner.tweens.Add(new Tween
            {
                target = target, property = property, duration = duration, parms = parms,
                from = from, to = parms.relative ? from + parms.value : parms.value
            });
        }

        // Penner's out-elastic: overshoots the end, then settles on it.
        internal static float OutElastic(float t)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            const double period = 0.3;
            return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4) * 2 * Math.PI / period) + 1);
        }
    }

    class Tween
    {
        public object target;
        public PropertyInfo property;
        public float duration, elapsed;
        public TweenParms parms;
        public Vector3 from, to;

        // Moves on by one frame; true once the time is up.
        public bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            Vector3 now = from + (to - from) * HOTween.OutElastic(elapsed / duration);
            property.SetValue(target, Quaternion.Euler(now.x, now.y, now.z));
            return elapsed >= duration;
        }
    }

    class HOTweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.Advance(Time.deltaTime)) continue;
                tweens.Remove(tween);
                tween.parms.onComplete?.Invoke();
            }
        }
    }
}
