/*
 * Base for all popups. A CanvasGroup fade drives showing and hiding, and a static stack of shown
 * popups decides back-press order and gives the popup count. Init(parent) hides the popup and
 * subscribes it to back presses. SafeShow pushes it and plays Show, and Close fades it out.
 * OnCloseWindowComplete then raises ClosedEvent, deactivates the popup and removes it from the
 * stack. Input stays disabled while an animation runs. Dispose clears the events, the back-press
 * subscription and the tweens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Tools;
using UnityEngine;

namespace UI.Popups.Core
{
    [RequireComponent(typeof(CanvasGroup))]
    public class BasePopup : MonoBehaviour, IDisposable
    {
        [Header("Animation settings")]
        [SerializeField] protected RectTransform PopupWindowRectTransform;
        protected CanvasGroup Cg;
        protected RectTransform ParentRectTransform;

        [SerializeField] protected Ease EasyShow = Ease.Linear;
        [SerializeField] protected Ease EasyClose = Ease.Linear;
        protected float AnimTimeAppear = 0.3f;
        protected float AnimTimeDisappear = 0.3f;

        /// <summary>
        /// Static, so one stack is shared by every popup in every controller.
        /// </summary>
        private static Stack<BasePopup> stackPopups = new Stack<BasePopup>();
        public static event Action<int> NumberOfPopupsChangedEvent;

        /// <summary>
        /// Clears the static event, disposes each stacked popup and resets the stack; the popups
        /// are not deactivated or destroyed here.
        /// </summary>
        public static void Destroy()
        {
            NumberOfPopupsChangedEvent = null;

            //Здесь не работал Clear(), поэтому пришлось ручками убивать объекты
            BasePopup[] list = stackPopups.ToArray();

            for (int i = 0; i < list.Length; i++)
                list[i].Dispose();

            stackPopups = new Stack<BasePopup>();
        }

        public static int GetCountPopups => stackPopups.Count;

        public event Action YesEvent;
        public event Action NoEvent;
        public event Action OpenedEvent;
        public event Action<BasePopup> ClosedEvent;

        /// <summary>
        /// Настройка начального состояния
        /// </summary>
        public void Init(RectTransform parentRectTransform)
        {
            Cg = GetComponent<CanvasGroup>();
            Cg.alpha = 0;
            Cg.blocksRaycasts = false;
            gameObject.SetActive(false);
            ParentRectTransform = parentRectTransform;

            BackPressHandler.BackPressEvent += OnBackPress;

            Init();
        }

        protected virtual void OnBackPress()
        {
            // With several popups shown, only the top one reacts. For example, after A and then B
            // are shown, A sees that Peek() is B and returns, and B answers with PressNo. The
            // later checks also require a fully opened popup.
            if (GetCountPopups > 1 && stackPopups.Peek() != this) return;
            if (!gameObject.activeInHierarchy) return;
            if (!Cg.blocksRaycasts) return;
            if (!Cg.interactable) return;

            PressNo();
        }

        /// <summary>
        /// Показ попапа. При повторном вызове попап заного не показывается.
        /// Появление попапа в очередности взависимости от метода вызова. 
        /// </summary>
        public void SafeShow()
        {
            // A popup that is already active is neither pushed again nor replayed.
            if (gameObject.activeInHierarchy) return;

            Cg.blocksRaycasts = true;
            // Clicks are blocked and the popup is not interactable until the fade-in completes.
            Cg.interactable = false;
            gameObject.SetActive(true);
            stackPopups.Push(this);
            NumberOfPopupsChangedEvent?.Invoke(GetCountPopups);

            Show();
        }

        protected virtual void Init()
        {

        }

        protected virtual void Show()
        {
            Cg.DOFade(1, AnimTimeAppear).SetUpdate(true).OnComplete(OnOpenWindowComplete);
        }

        public virtual void Close()
        {
            if (!gameObject.activeInHierarchy) return;
            // Raycasts stay blocked while it is not interactable, so clicks during the fade-out
            // neither reach the popup nor fall through to what lies beneath.
            Cg.blocksRaycasts = true;
            Cg.interactable = false;
            Cg.DOFade(0, AnimTimeDisappear).SetUpdate(true).OnComplete(OnCloseWindowComplete);
        }

        protected virtual void OnOpenWindowComplete()
        {
            Cg.blocksRaycasts = true;
            Cg.interactable = true;

            OpenedEvent?.Invoke();
            // Cleared after firing, so subscribers run once per popup.
            OpenedEvent = null;
        }

        protected virtual void OnCloseWindowComplete()
        {
            ClosedEvent?.Invoke(this);
            ClosedEvent = null;
            gameObject.SetActive(false);

            // Takes this popup out of the stack, wherever it stands, and keeps the others' order.
            stackPopups = new Stack<BasePopup>(stackPopups.Where(popup => popup != this).Reverse());
            NumberOfPopupsChangedEvent?.Invoke(GetCountPopups);
        }

        protected virtual void OnPressYes()
        {

        }

        public void PressYes()
        {
            OnPressYes();
            YesEvent?.Invoke();
            Close();
        }

        protected virtual void OnPressNo()
        {

        }

        public void PressNo()
        {
            OnPressNo();
            NoEvent?.Invoke();
            Close();
        }

        /// <summary>
        /// Requires Init(RectTransform) to have run, because it uses Cg and ParentRectTransform;
        /// killing tweens on ParentRectTransform also stops any tween on that shared parent.
        /// </summary>
        public void Dispose()
        {
            YesEvent = null;
            NoEvent = null;
            ClosedEvent = null;
            OpenedEvent = null;
            BackPressHandler.BackPressEvent -= OnBackPress;

            Cg.DOKill(false);
            PopupWindowRectTransform.DOKill();
            ParentRectTransform.DOKill();
        }
    }
}
