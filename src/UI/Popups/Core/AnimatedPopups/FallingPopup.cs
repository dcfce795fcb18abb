/*
 * Slides the popup window down from one parent height above its rest position on show, and slides
 * it a parent height below on close. The fade and stack handling stay in BasePopup.
 */
using DG.Tweening;
using CoreScripts.BaseScripts;

namespace UI.Popups.Core.AnimatedPopups
{
    public class FallingPopup : BasePopup
    {
        protected override void Show()
        {
            // For example, with a parent height of 1920 the window starts at y = 1920 and eases to
            // 0; SetUpdate(true) keeps the slide running on unscaled time.
            PopupWindowRectTransform.anchoredPosition = PopupWindowRectTransform.anchoredPosition.SetY(ParentRectTransform.sizeDelta.y);
            PopupWindowRectTransform.DOAnchorPosY(0, AnimTimeAppear).SetEase(EasyShow).SetUpdate(true);

            base.Show();
        }

        public override void Close()
        {
            PopupWindowRectTransform.DOAnchorPosY(-ParentRectTransform.sizeDelta.y, AnimTimeDisappear).SetEase(EasyClose);

            base.Close();
        }
    }
}
