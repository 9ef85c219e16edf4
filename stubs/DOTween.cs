// Stand-in for DOTween (DG.Tweening), a Unity tweening plug-in that no registry here serves: small
// working tweens of a transform, moved by the frame loop, and the DOTweenAnimation component.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only two of DOTween's eases exist in this stub; DOTween has many more.
    /// </summary>
    public enum Ease { Linear, OutQuad }
    public enum RotateMode { Fast }

    public class Tween
    {
        internal Transform target;
        internal object id;
        internal float duration, elapsed;
        internal bool paused, autoKill = true;
        internal Ease ease = Ease.OutQuad;
        internal Func<Action<float>> setup;
        internal Action<float> apply;
    }

    public class Tweener : Tween
    {
        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>The from-values are taken when the tween first moves, as DOTween does.</summary>
        internal static Tweener To(Transform target, float duration, Func<Action<float>> setup)
        {
            var t = new Tweener { target = target, duration = duration, setup = setup };
            tweens.Add(t);
            return t;
        }

        public static int Play(object id)
        {
            List<Tween> found = tweens.Where(t => Equals(t.id, id)).ToList();
            found.ForEach(t => t.paused = false);
            return found.Count;
        }

        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (t.paused || dt <= 0f) continue;
                t.apply ??= t.setup();
                t.elapsed += dt;
                float k = t.duration <= 0f ? 1f : Math.Min(1f, t.elapsed / t.duration);
                t.apply(t.ease == Ease.Linear ? k : 1f - (1f - k) * (1f - k));
                if (k >= 1f && t.autoKill) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here. In DOTween, true snaps the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.To(t, duration, () => { Vector3 from = t.position; return k => t.position = Vector3.LerpUnclamped(from, endValue, k); });

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.To(t, duration, () => { Vector3 from = t.localPosition; return k => t.localPosition = Vector3.LerpUnclamped(from, endValue, k); });

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) => DOLocalMoveAxis(t, 0, endValue, duration);

        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration, bool snapping = false) => DOLocalMoveAxis(t, 2, endValue, duration);

        private static Tweener DOLocalMoveAxis(Transform t, int axis, float endValue, float duration) =>
            DOTween.To(t, duration, () =>
            {
                float from = t.localPosition[axis];
                return k => { Vector3 p = t.localPosition; p[axis] = from + (endValue - from) * k; t.localPosition = p; };
            });

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(t, duration, () => { Quaternion from = t.rotation; return k => t.rotation = Quaternion.Lerp(from, Quaternion.Euler(endValue), k); });

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(t, duration, () => { Quaternion from = t.localRotation; return k => t.localRotation = Quaternion.Lerp(from, Quaternion.Euler(endValue), k); });

        /// <summary>Shakes around the start position, fading out, and ends back on it.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness) =>
            DOTween.To(t, duration, () =>
            {
                Vector3 from = t.position;
                return k => t.position = k >= 1f ? from : from + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * strength * (1f - k);
            });

        public static int DOPause(this Component c)
        {
            List<Tween> found = DOTween.tweens.Where(tw => tw.target == c.transform).ToList();
            found.ForEach(tw => tw.paused = true);
            return found.Count;
        }
    }

    /// <summary>The plug-in's component: one tween of its object's local position to endValue,
    /// kept to be played, rewound and restarted.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public Vector3 endValue;
        public float duration = 1f;
        private Tween tween;
        private Vector3 origin;

        private Tween Made()
        {
            if (tween != null) return tween;
            origin = transform.localPosition;
            tween = transform.DOLocalMove(endValue, duration).SetEase(Ease.Linear);
            tween.id = id;
            tween.paused = true;
            tween.autoKill = false;
            return tween;
        }

        public void DOPlay() => Made().paused = false;

        public void DORewind()
        {
            Made().paused = true;
            tween.elapsed = 0f;
            transform.localPosition = origin;
        }

        public void DORestart()
        {
            DORewind();
            DOPlay();
        }

        public void DORestartById(string id)
        {
            foreach (DOTweenAnimation a in FindObjectsOfType<DOTweenAnimation>().Where(a => a.id == id)) a.DORestart();
        }
    }
}
