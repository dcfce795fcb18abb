/*
 * Shows one pooled floating text at a position and moves it up one unit over a second; when the
 * move ends it marks itself inactive so the pool can reuse it.
 */
using DG.Tweening;
using TMPro;
using Tools;
using UnityEngine;

namespace Game.Battle.FX
{
    public class TextEffect : MonoBehaviour
    {
        public bool IsActive { get; private set; }

        [SerializeField] private RendererGroup group;
        [SerializeField] private TextMeshPro effectText;


        public void Show(Vector3 position, string value)
        {
            IsActive = true;
            effectText.text = value;
            group.gameObject.SetActive(true);
            group.transform.position = position;
            group.DoAlpha(0, 1);
            group.transform.DOLocalMove(group.transform.localPosition + Vector3.up, 1f)
                .OnComplete(() =>
                {
                    // Restores alpha so the next Show starts visible.
                    group.Alpha = 1;
                    IsActive = false;
                    group.gameObject.SetActive(false);
                });
        }
    }
}
