/*
 * Instantiates a popup prefab under popupsParent, resets its local position and scale, and
 * initializes it, which leaves it hidden until the caller runs SafeShow. Each instance is disposed
 * and destroyed when it finishes closing, and none is reused.
 */
using UI.Popups.Core;
using UI.Popups.Enums;
using UnityEngine;

namespace UI.Popups.Controllers
{
    public class PopupsManager : MonoBehaviour
    {
        [SerializeField] private RectTransform popupsParent;
        [SerializeField] private DataBaseOfPopups dataBaseOfPopups;

        public BasePopup OpenPopup(TypePopup popup)
        {
            var prefab = dataBaseOfPopups.GetPopupPrefab(popup);
            // A null prefab from DataBaseOfPopups reaches Instantiate here unchanged.
            var activePopup = Instantiate(prefab, popupsParent);

            activePopup.transform.localPosition = Vector3.zero;
            activePopup.transform.localScale = Vector3.one;

            activePopup.ClosedEvent += ClosedPopupHandler;
            activePopup.Init(popupsParent);

            return activePopup;
        }

        private void ClosedPopupHandler(BasePopup popupObject)
        {
            popupObject.Dispose();
            Destroy(popupObject.gameObject);
        }
    }
}
