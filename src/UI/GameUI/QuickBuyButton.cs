/*
 * Briefly swaps the eyes image to the second sprite when pressed and restores the first after 0.15
 * seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.GameUI
{
    public class QuickBuyButton : MonoBehaviour
    {
        [SerializeField] private Image eyesImage;
        [SerializeField] private Sprite[] eyesSprites;

        public void OnPressed()
        {
            // eyesSprites needs at least two entries.
            eyesImage.sprite = eyesSprites[1];

            // Killing the pending tween restarts the wait, so the eyes reset 0.15 seconds after
            // the last press.
            delayedTween?.Kill();
            delayedTween = DOVirtual.DelayedCall(0.15f, () =>
            {
                eyesImage.sprite = eyesSprites[0];
                delayedTween = null;
            });
        }

        private Tween delayedTween;
    }
}
