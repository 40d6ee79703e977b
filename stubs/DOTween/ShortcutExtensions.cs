// Stands in for DOTween's shortcuts (DOScale, DORotate, DOMove, DOLocalMoveY, DOFade) and tween settings.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 s = default;
            return DOTween.Add(new Tweener(t, duration, () => s = t.localScale, f => t.localScale = Lerp(s, endValue, f)));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Fast turns each axis the short way; FastBeyond360 turns the whole way to endValue.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 s = default, e = endValue;
            return DOTween.Add(new Tweener(t, duration, () =>
            {
                s = t.eulerAngles;
                if (mode == RotateMode.Fast)
                    e = new Vector3(s.x + Delta(s.x, endValue.x), s.y + Delta(s.y, endValue.y), s.z + Delta(s.z, endValue.z));
            }, f => t.eulerAngles = Lerp(s, e, f)));
        }

        /// <summary>
        /// Takes no snapping argument, which DOTween's DOMove has.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 s = default;
            return DOTween.Add(new Tweener(t, duration, () => s = t.position, f => t.position = Lerp(s, endValue, f)));
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            float s = 0;
            return DOTween.Add(new Tweener(t, duration, () => s = t.localPosition.y, f =>
            {
                Vector3 p = t.localPosition;
                t.localPosition = new Vector3(p.x, s + (endValue - s) * f, p.z);
            }));
        }

        /// <summary>
        /// In this stub only Image gets DOFade, while DOTween offers it for other types as well.
        /// </summary>
        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            float s = 0;
            return DOTween.Add(new Tweener(image, duration, () => s = image.color.a, f =>
            {
                Color c = image.color;
                image.color = new Color(c.r, c.g, c.b, s + (endValue - s) * f);
            }));
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
        }

        /// <summary>The shortest signed turn from one angle to another, in degrees.</summary>
        static float Delta(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }
    }

    /// <summary>
    /// Only the one-argument SetLoops exists here, so every loop restarts. DOTween also takes a
    /// LoopType, such as Yoyo.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>-1 repeats forever; each loop restarts from the start.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }

        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }

        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }
}
