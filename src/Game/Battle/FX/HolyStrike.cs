/*
 * Plays a timed holy strike sequence: the dark overlay and sound start at once, a god light
 * follows after 1.5 s, then a fading, shrinking, spinning ring and particles after 3 s, and
 * finally a dissolve driven through the material's _Fill value. The caller's callback runs when
 * the dissolve ends, about 9.8 s after Show, and only then is the scene torn down and the static
 * IsActive cleared.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.Battle.FX
{
    public class HolyStrike : MonoBehaviour
    {
        /// <summary>
        /// Static, so every HolyStrike shares it; it reads true from Show until the sequence
        /// finishes.
        /// </summary>
        public static bool IsActive;

        [SerializeField] private GameObject darkOverlay;
        [SerializeField] private GameObject godLight;
        [SerializeField] private SpriteRenderer ring;
        [SerializeField] private GameObject particleEmitter;
        [SerializeField] private Material dissolveMaterial;
        [SerializeField] private SoundName holyStrikeSound;

        Color alpha = new Color(1, 1, 1, 0);

        public void Show(System.Action callback)
        {
            IsActive = true;
            darkOverlay.SetActive(true);
            particleEmitter.SetActive(false);
            SoundController.Play2D(holyStrikeSound);

            DOVirtual.DelayedCall(1.5f, () =>
            {
                godLight.SetActive(true);

                DOVirtual.DelayedCall(1.5f, () =>
                {
                    ring.gameObject.SetActive(true);
                    ring.color = alpha;
                    ring.DOColor(Color.white, 1);
                    ring.transform.localScale = new Vector3(2, 2, 2);
                    ring.transform.DOScale(Vector3.one * 0.71f, 1);
                    ring.transform.DOLocalRotate(new Vector3(0, 0, 360), 2, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);
                    particleEmitter.gameObject.SetActive(true);

                    // _Fill goes from 2 to -2 over 6 s after a 0.8 s delay; Reset puts it back to
                    // 2 for the next run.
                    DOVirtual.Float(2, -2, 6, v =>
                    {
                        dissolveMaterial.SetFloat("_Fill", v);

                    }).SetDelay(0.8f).OnComplete(() =>
                    {
                        callback();
                        particleEmitter.SetActive(false);
                        darkOverlay.SetActive(false);
                        godLight.SetActive(false);
                        ring.transform.DOKill();
                        ring.gameObject.SetActive(false);
                        IsActive = false;
                    });
                });
            });
        }

        public void Reset()
        {
            dissolveMaterial.SetFloat("_Fill", 2);
        }
    }
}
