// Stand-in for DOTween (DG.Tweening tweening library): Transform tweens advanced by a hidden runner on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool active = true;
        internal TweenCallback onComplete;
        internal Transform target;

        // Stops the tween where it is; with complete, puts it at its end and calls its OnComplete first.
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && target != null)
            {
                if (!started) { started = true; Start(); }
                Apply(1f);
                active = false;
                onComplete?.Invoke();
            }
            active = false;
        }

        internal abstract void Start();
        internal abstract void Apply(float t);
    }

    public class Tweener : Tween
    {
        internal Action start;
        internal Action<float> apply;

        internal override void Start() => start?.Invoke();
        internal override void Apply(float t) => apply(t);
    }

    // The hidden object whose Update advances every tween.
    internal class DOTweenRunner : MonoBehaviour
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenRunner s_Runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (s_Runner == null)
            {
                // The old runner went with its objects (Frames.Reset or a destroy): its tweens went with it.
                s_Tweens.Clear();
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<DOTweenRunner>();
            }
            s_Tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            if (s_Runner != this) return;
            float dt = Time.deltaTime;
            foreach (var tween in s_Tweens.ToArray())
            {
                if (!tween.active || tween.target == null)
                {
                    // Killed, or its target was destroyed: it ends silently.
                    tween.active = false;
                    s_Tweens.Remove(tween);
                    continue;
                }
                if (!tween.started) { tween.started = true; tween.Start(); }
                tween.elapsed += dt;
                float t = tween.duration > 0f ? Mathf.Clamp01(tween.elapsed / tween.duration) : 1f;
                tween.Apply(t);
                if (t < 1f || !tween.active) continue;
                s_Tweens.Remove(tween);
                tween.active = false;
                tween.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        // DOTween's default ease (Ease.OutQuad).
        static float OutQuad(float t) => 1f - (1f - t) * (1f - t);

        // A punch: swings towards "punch" and back, "vibrato" times a second, each swing weaker; swings past the start are scaled by "elasticity".
        static float Punch(float t, int vibrato, float duration, float elasticity)
        {
            if (t >= 1f) return 0f;
            int swings = Math.Max(1, (int)(vibrato * duration));
            int swing = Math.Min(swings - 1, (int)(t * swings));
            float strength = 1f - (float)swing / swings;
            float wave = MathF.Sin(MathF.PI * swings * t);
            if (wave < 0f) wave *= elasticity;
            return wave * strength;
        }

        static Tweener Make(Transform target, float duration)
        {
            return new Tweener { target = target, duration = duration };
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var tween = Make(target, duration);
            Vector3 from = default;
            tween.start = () => from = target.localPosition;
            tween.apply = t =>
            {
                var v = Vector3.LerpUnclamped(from, endValue, OutQuad(t));
                if (snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
                target.localPosition = v;
            };
            return DOTweenRunner.Add(tween);
        }

        /// <summary>
        /// mode is ignored here: every rotation slerps by the shortest path from the rotation it
        /// had at start, as RotateMode.Fast does in DOTween, whose FastBeyond360 and the two
        /// AxisAdd modes turn the transform differently.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tween = Make(target, duration);
            Quaternion from = default;
            Quaternion to = Quaternion.Euler(endValue);
            tween.start = () => from = target.rotation;
            tween.apply = t => target.rotation = Quaternion.Slerp(from, to, OutQuad(t));
            return DOTweenRunner.Add(tween);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            var tween = Make(target, duration);
            Vector3 from = default;
            tween.start = () => from = target.localPosition;
            tween.apply = t =>
            {
                var v = from + punch * Punch(t, vibrato, duration, elasticity);
                if (snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
                target.localPosition = v;
            };
            return DOTweenRunner.Add(tween);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var tween = Make(target, duration);
            Vector3 from = default;
            tween.start = () => from = target.localScale;
            tween.apply = t => target.localScale = from + punch * Punch(t, vibrato, duration, elasticity);
            return DOTweenRunner.Add(tween);
        }
    }

    public static class TweenSettingsExtensions
    {
        // Tweens here are always killed when they complete, as SetAutoKill() asks.
        public static T SetAutoKill<T>(this T t) where T : Tween => t;

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
