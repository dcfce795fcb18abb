/*
 * The game scene's popup controller, with one method per popup. Each method opens the popup
 * through the base OpenPopup, casts it to its concrete type and passes in its data. The prefab
 * assigned to each type in DataBaseOfPopups must carry the matching component, because the as-cast
 * otherwise gives null. Back presses are answered by each popup's own BasePopup.OnBackPress, and
 * this override does nothing.
 */
using UI.Popups.Core;

namespace UI.Popups.Controllers
{
    public class GameScenePopupController : PopupsController
    {
        protected override void OnBackPressHandler()
        {
        }

        public void OpenStartCollectPopup(double coins)
        {
            var popup = OpenPopup(Enums.TypePopup.StartCollect) as GameScenePopups.StartCollectPopup;

            popup.SetCoins(coins);
        }

        public void OpenNewHeroPopup(int idNewHero)
        {
            var popup = OpenPopup(Enums.TypePopup.NewHeroPopup) as NewHeroPopup;

            popup.SetIdNewHero(idNewHero);
        }

        public void OpenPlayerLevelUpPopup(CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other.PlayerLevelUpData levelUpData)
        {
            var popup = OpenPopup(Enums.TypePopup.PlayerLevelUp) as PlayerLevelUpPopup;

            // The level shown is read from player data, not from levelUpData.
            popup.SetLevel(CoreScripts.PlayerData.PlayerData.DataResources.GetPlayerLevel, levelUpData);
        }

        public void OpenDiscordPopup() => OpenPopup(Enums.TypePopup.DiscordPopup);

        public void OpenStorePopup() => (OpenPopup(Enums.TypePopup.StorePopup) as GameScenePopups.StorePopup).InitializeStoreContent();

        public void OpenUpgradesPopup() => (OpenPopup(Enums.TypePopup.Upgrades) as GameScenePopups.UpgradesPopup).Initialize();

        public void OpenInventoryPopup()
        {
            // Marks the inventory as checked before opening; the inventory attention marker reads
            // this flag.
            CoreScripts.PlayerData.PlayerData.DataInventory.InventoryIsChecked();

            (OpenPopup(Enums.TypePopup.Inventory) as GameScenePopups.InventoryPopup).InitializeStoreContent();
        }

        public void OpenBlacksmithPopup() => (OpenPopup(Enums.TypePopup.Blacksmith) as GameScenePopups.BlacksmithPopup).Initialize();

        public void OpenEnemyDefeatPopup(System.Action onCloseCallBack)
        {
            var popup = OpenPopup(Enums.TypePopup.EnemyDefeat) as GameScenePopups.EnemyDefeatPopup;
            popup.SetEnemy(CoreScripts.PlayerData.PlayerData.DataBattle.EnemyData.GetLevel);
            // ClosedEvent fires once the close fade completes, so the callback runs after a yes, a
            // no or a back press alike.
            popup.ClosedEvent += (value) => onCloseCallBack.Invoke();
        }

        public void OpenNewLocationPopup(int actualLocation)
        {
            var popup = OpenPopup(Enums.TypePopup.NewLocation) as GameScenePopups.NewLocationPopup;

            popup.SetLocation(actualLocation);
        }
    }
}
