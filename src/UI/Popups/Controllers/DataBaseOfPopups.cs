/*
 * Maps each TypePopup to a popup prefab assigned in the inspector, and PopupsManager instantiates
 * whatever this returns. A new popup type needs both a field and a case here.
 */
using UI.Popups.Core;
using UI.Popups.Enums;
using UnityEngine;

namespace UI.Popups.Controllers
{
    public class DataBaseOfPopups : MonoBehaviour
    {
        [SerializeField] private BasePopup startCollectPopupPrefab;
        [SerializeField] private BasePopup newHeroPopupPrefab;
        [SerializeField] private BasePopup playerLevelUpPrefab;

        [SerializeField] private BasePopup storePopup;
        [SerializeField] private BasePopup discordPopup;

        [SerializeField] private BasePopup enemyDefeatPopup;
        [SerializeField] private BasePopup newLocationPopup;

        [SerializeField] private BasePopup inventoryPopup;
        [SerializeField] private BasePopup upgradesPopup;
        [SerializeField] private BasePopup blacksmithPopup;

        public BasePopup GetPopupPrefab(TypePopup popup)
        {
            switch (popup)
            {
                case TypePopup.StartCollect: return startCollectPopupPrefab;
                case TypePopup.NewHeroPopup: return newHeroPopupPrefab;
                case TypePopup.PlayerLevelUp: return playerLevelUpPrefab;

                case TypePopup.StorePopup: return storePopup;
                case TypePopup.DiscordPopup: return discordPopup;
                
                case TypePopup.EnemyDefeat: return enemyDefeatPopup;
                case TypePopup.NewLocation: return newLocationPopup;

                case TypePopup.Inventory: return inventoryPopup;
                case TypePopup.Upgrades: return upgradesPopup;
                case TypePopup.Blacksmith: return blacksmithPopup;

                // Any type without a case yields null.
                default: return null;
            }
        }
    }
}
