// Stand-in for DOTween's shortcut methods on engine types (DOAnchorPos3D, DOAnchorPosX,
// DOSizeDelta, DOLocalRotate, DOFade, DOColor): each makes a Tweener that moves the target's value
// from what it holds when the tween starts to the given end value over the duration.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored by all three RectTransform methods in this stub; in
        /// DOTween, true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(duration, () => from = target.anchoredPosition3D,
                f => target.anchoredPosition3D = from + (endValue - from) * f);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return new Tweener(duration, () => from = target.anchoredPosition.x,
                f => target.anchoredPosition = new Vector2(from + (endValue - from) * f, target.anchoredPosition.y));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = Vector2.zero;
            return new Tweener(duration, () => from = target.sizeDelta,
                f => target.sizeDelta = from + (endValue - from) * f);
        }

        /// <summary>Turns the local Euler angles the short way round on each axis.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            // DOTween's DOLocalRotate also takes a RotateMode, which this stub lacks; the
            // short-way turn matches its default, Fast.
            Vector3 from = Vector3.zero;
            Vector3 change = Vector3.zero;
            return new Tweener(duration, () =>
            {
                from = target.localEulerAngles;
                change = new Vector3(Mathf.DeltaAngle(from.x, endValue.x), Mathf.DeltaAngle(from.y, endValue.y), Mathf.DeltaAngle(from.z, endValue.z));
            },
                f => target.localRotation = Quaternion.Euler(from + change * f));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(duration, () => from = target.color.a, f =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * f;
                target.color = c;
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = Color.white;
            return new Tweener(duration, () => from = target.color, f => target.color = new Color(
                from.r + (endValue.r - from.r) * f, from.g + (endValue.g - from.g) * f,
                from.b + (endValue.b - from.b) * f, from.a + (endValue.a - from.a) * f));
        }
    }
}
