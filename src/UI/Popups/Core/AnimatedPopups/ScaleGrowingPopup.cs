/*
 * Grows the popup window from startScale to full size on show and shrinks it back on close. Both
 * animations take 0.25 seconds instead of the base 0.3.
 */
using DG.Tweening;
using UnityEngine;

namespace UI.Popups.Core.AnimatedPopups
{
    public class ScaleGrowingPopup : BasePopup
    {
        [Header("Settings of popup window")]
        [SerializeField] private float startScale = 0.05f;

        protected override void Init()
        {
            // Set before base.Init; BasePopup calls this Init at the end of Init(RectTransform),
            // so the times are in place before any show.
            AnimTimeAppear = AnimTimeDisappear = 0.25f;

            base.Init();
        }

        protected override void Show()
        {
            PopupWindowRectTransform.localScale = new Vector3(startScale, startScale, startScale);
            PopupWindowRectTransform.DOScale(1f, AnimTimeAppear).SetEase(EasyShow).SetUpdate(true);

            base.Show();
        }

        public override void Close()
        {
            PopupWindowRectTransform.DOScale(startScale, AnimTimeDisappear).SetEase(EasyClose);

            base.Close();
        }
    }
}
