/*
 * Abstract base that tracks which popups one scene has open. OpenPopup creates a popup through
 * PopupsManager, shows it and records it, then removes it when it closes;
 * ChangedCountOfActivePopupEvent is raised on both changes. Init must run for the subclass to
 * receive back presses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tools;
using UI.Popups.Core;
using UI.Popups.Enums;
using UnityEngine;

namespace UI.Popups.Controllers
{
    public abstract class PopupsController : MonoBehaviour
    {
        public event Action ChangedCountOfActivePopupEvent;

        [SerializeField] private PopupsManager popupsManager;

        private List<BasePopup> activePopups = new List<BasePopup>();

        public void Init()
        {
            BackPressHandler.BackPressEvent += OnBackPressHandler;
        }

        private void OnDestroy()
        {
            // Drops all subscribers and leaves the back press, so nothing keeps a reference to this
            // destroyed controller.
            ChangedCountOfActivePopupEvent = null;
            BackPressHandler.BackPressEvent -= OnBackPressHandler;
        }

        /// <summary>
        /// в случает необходимоти обработать попап как "открытый"
        /// </summary>
        protected BasePopup OpenPopup(TypePopup type)
        {
            var popup = popupsManager.OpenPopup(type);

            popup.SafeShow();

            // PopupsManager subscribed its dispose-and-destroy handler first, so that handler runs
            // first. This handler still runs, because the invocation list was captured before
            // Dispose cleared the event.
            popup.ClosedEvent += (popupTemp) =>
            {
                activePopups.Remove(popupTemp);
                ChangedCountOfActivePopupEvent?.Invoke();
            };

            activePopups.Add(popup);
            ChangedCountOfActivePopupEvent?.Invoke();

            return popup;
        }

        /// <summary>
        /// Returns the earliest-opened active popup of type T, or null if there is none.
        /// </summary>
        public T GetActivePopup<T>() where T : BasePopup
        {
            var popup = activePopups.FirstOrDefault(x => x is T);
            return popup as T;
        }

        protected abstract void OnBackPressHandler();
    }
}
