// Stand-in for DOTween's shortcuts (DG.Tweening.ShortcutExtensions): the DO... methods on the Unity
// stand-in's components. Shakes and punches swing along their strength and end where they began.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Kills every tween whose target is this component.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        /// <summary>
        /// DOTween's move shortcuts also take a snapping flag that rounds to whole numbers; these
        /// have none and never round.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            To(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            To(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            To(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            To(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>
        /// FastBeyond360: the Euler angles go straight to the end value, beyond 360 if it says so.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            To(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);

        /// <summary>
        /// DOTween's DOPunchScale also takes an elasticity and gives vibrato a default; this one
        /// has no elasticity and requires vibrato.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato) =>
            Swing(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, true);

        /// <summary>
        /// Randomness and snapping are not played: the shake is a regular swing.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut) =>
            Swing(target, () => target.localPosition, v => target.localPosition = v, strength, duration, vibrato, fadeOut);

        /// <summary>
        /// The randomness is ignored and the swing always fades out, whereas DOTween's shake is
        /// random and takes a fadeOut argument.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness) =>
            Swing(target, () => target.localScale, v => target.localScale = v, new Vector3(strength, strength, strength), duration, vibrato, true);

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color a = target.color;
                return f => target.color = new Color(a.r + (endValue.r - a.r) * f, a.g + (endValue.g - a.g) * f,
                    a.b + (endValue.b - a.b) * f, a.a + (endValue.a - a.a) * f);
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            To(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            To(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);

        private static Tweener To(Component target, Func<float> get, Action<float> set, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float a = get();
                return f => set(a + (endValue - a) * f);
            });
        }

        private static Tweener To(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 a = get();
                return f => set(a + (endValue - a) * f);
            });
        }

        /// <summary>
        /// Swings vibrato half-waves around where it began along strength, fading out if asked, and ends there.
        /// </summary>
        private static Tweener Swing(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 strength, float duration, int vibrato, bool fadeOut)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 a = get();
                return f => set(f >= 1 ? a : a + strength * ((fadeOut ? 1 - f : 1) * (float) Math.Sin(f * vibrato * Math.PI)));
            }, Ease.Linear);
        }
    }
}
