// Stand-in for the tween library (DG.Tweening): tweens move their target's value evenly from its
// value at their start to the end value over their duration, on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum LogBehaviour
    {
        ErrorsOnly
    }

    public interface IDOTweenInit
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static Runner runner;

        class Settings : IDOTweenInit
        {
        }

        /// <summary>
        /// Runs every playing tween from Update, as the library's own hidden object does.
        /// </summary>
        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (Tween tween in tweens.ToArray())
                {
                    if (tween.Advance(Time.deltaTime))
                    {
                        tweens.Remove(tween);
                    }
                }
            }
        }

        /// <summary>
        /// The three arguments are ignored here, unlike DOTween, which applies them as its
        /// recycling, safe-mode and logging settings; this stub only creates the hidden runner
        /// once.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (!runner)
            {
                var host = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(host);
                runner = host.AddComponent<Runner>();
            }
            return new Settings();
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Play(sequence);
            return sequence;
        }

        internal static void Play(Tween tween)
        {
            Init();
            tweens.Add(tween);
        }

        internal static void Stop(Tween tween)
        {
            tweens.Remove(tween);
        }
    }

    public abstract class Tween
    {
        internal float duration;
        float elapsed;

        /// <summary>
        /// Moves the tween on by deltaTime; true once it has ended.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            Goto(elapsed);
            return elapsed >= duration;
        }

        internal abstract void Goto(float time);
    }

    public class Tweener : Tween
    {
        readonly Object target;
        readonly Action begin;
        readonly Action<float> apply;
        bool begun;

        internal Tweener(Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override void Goto(float time)
        {
            if (!target)
            {
                return;
            }
            if (!begun)
            {
                begun = true;
                begin();
            }
            apply(duration <= 0f ? 1f : Mathf.Clamp01(time / duration));
        }
    }

    /// <summary>
    /// Appended tweens play one after another; a joined tween plays with the one appended last.
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> entries = new List<KeyValuePair<float, Tween>>();
        float lastStart;

        public Sequence Append(Tween tween)
        {
            lastStart = duration;
            return Insert(lastStart, tween);
        }

        public Sequence Join(Tween tween)
        {
            return Insert(lastStart, tween);
        }

        Sequence Insert(float start, Tween tween)
        {
            DOTween.Stop(tween);
            entries.Add(new KeyValuePair<float, Tween>(start, tween));
            duration = Math.Max(duration, start + tween.duration);
            return this;
        }

        internal override void Goto(float time)
        {
            foreach (KeyValuePair<float, Tween> entry in entries)
            {
                if (time >= entry.Key)
                {
                    entry.Value.Goto(time - entry.Key);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// No easing is applied, unlike DOTween, whose tweens use an OutQuad ease by default; the
        /// start value is read on the tween's first step.
        /// </summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            var tweener = new Tweener(target, duration, () => from = target.localScale, t => target.localScale = t < 1f ? Vector3.Lerp(from, endValue, t) : endValue);
            DOTween.Play(tweener);
            return tweener;
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = Color.clear;
            var tweener = new Tweener(target, duration, () => from = target.color, t => target.color = t < 1f ? Color.Lerp(from, endValue, t) : endValue);
            DOTween.Play(tweener);
            return tweener;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // The scripts import this namespace and use nothing from it.
    internal static class Placeholder
    {
    }
}
