using CoreScripts.BaseScripts;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Tools
{
    /// <summary>
    /// Fades every sprite and text under this object (itself included) together.
    /// </summary>
    public class RendererGroup : MonoBehaviour
    {
        private float alpha = 1f;
        private Tween fade;

        /// <summary>
        /// Sets the alpha at once, stopping a running fade.
        /// </summary>
        public float Alpha
        {
            set
            {
                fade?.Kill();
                ApplyAlpha(value);
            }
        }

        public void DoAlpha(float endAlpha, float duration)
        {
            fade?.Kill();
            fade = DOVirtual.Float(alpha, endAlpha, duration, ApplyAlpha);
        }

        private void ApplyAlpha(float value)
        {
            alpha = value;

            foreach (var sprite in GetComponentsInChildren<SpriteRenderer>(true)) sprite.color = sprite.color.SetAlpha(value);
            foreach (var text in GetComponentsInChildren<TextMesh>(true)) text.color = text.color.SetAlpha(value);
            foreach (var text in GetComponentsInChildren<TextMeshPro>(true)) text.color = text.color.SetAlpha(value);
        }
    }
}
