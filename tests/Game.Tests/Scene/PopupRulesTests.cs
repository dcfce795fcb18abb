using CoreScripts.PlayerData;
using Dordevel.Time_Management.Core;
using Game.Enums;
using Game.Tests.Data;
using Game.Units;
using UI.Elements;
using UI.Popups.GameScenePopups;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Scene.SceneKit;

namespace Game.Tests.Scene
{
    /// <summary>
    /// Each test starts from a fresh save (DataTest) in an empty world.
    /// </summary>
    public class PopupRulesTests : DataTest
    {
        public PopupRulesTests()
        {
            EngineHost.Reset();
        }

        private static DataBaseOfUnits Sprites() => Make<DataBaseOfUnits>("Sprites").Set("db", new[] { Sprite.Placeholder("a"), Sprite.Placeholder("b") });

        private static void TakeAllCoins() => PlayerData.DataResources.RemoveMoney(PlayerData.DataResources.Coins, TypeMoney.Coin, false, true);

        [Fact]
        public void StorePurchaseNeedsCoinsAndAFreeCell()
        {
            var resources = PlayerData.DataResources;
            var item = Make<StoreItem>("StoreItem");
            Part<Image>(item, "face");
            Part<Text>(item, "level");
            Part<Text>(item, "price");
            Part<BuyButton>(item, "buyButton").gameObject.AddComponent<Button>();
            EngineHost.Prefab(item.gameObject);
            var popup = Make<StorePopup>("Store").Set("heroFaces", Sprites()).Set("itemPrefab", item);
            popup.Set("content", popup.transform).InitializeStoreContent();
            var buy = popup.GetFirstStoreItem().GetBuyButton.GetButton.onClick;

            TakeAllCoins();
            int heroes = resources.GetAllTavernPlacesWithUnits(TypeGameUnit.Hero).Length;
            buy.Invoke();
            Assert.Equal(heroes, resources.GetAllTavernPlacesWithUnits(TypeGameUnit.Hero).Length);

            resources.AddMoney(1e12, TypeMoney.Coin, false);
            while (resources.HasEmptyPlacesAtTheTaver()) resources.AddNewHeroToTavern(0);
            buy.Invoke();
            Assert.Equal(1e12, resources.Coins);
            Assert.Equal(0UL, PlayerData.DataStatistic.NumberOfStoreCoinPurchases);

            resources.ClearPlaceAtTheTavern(0);
            buy.Invoke();
            Assert.True(resources.Coins < 1e12);
            Assert.False(resources.HasEmptyPlacesAtTheTaver());
            Assert.Equal(1UL, PlayerData.DataStatistic.NumberOfStoreCoinPurchases);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void UpgradePurchaseNeedsCoins()
        {
            var line = Make<UpgradeLine>("Line");
            foreach (var field in new[] { "upgradeName", "level", "value", "price" }) Part<Text>(line, field);
            Part<Button>(line, "buyButton");
            EngineHost.Prefab(line.gameObject);
            var popup = Make<UpgradesPopup>("Upgrades").Set("linePrefab", line);
            popup.Set("content", popup.transform).Initialize();
            var greed = popup.transform.GetChild(0).GetComponent<UpgradeLine>().GetBuyButton.onClick;

            TakeAllCoins();
            greed.Invoke();
            Assert.Equal(0, PlayerData.DataResources.GetUpgradeLevel(TypeUpgrade.Greed));

            PlayerData.DataResources.AddMoney(1e12, TypeMoney.Coin, false);
            greed.Invoke();
            Assert.Equal(1, PlayerData.DataResources.GetUpgradeLevel(TypeUpgrade.Greed));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void BlacksmithGivesNothingBeforeTheChestIsReady()
        {
            var popup = Make<BlacksmithPopup>("Blacksmith").Set("swordSprites", Sprites());
            Part<Text>(popup, "timer");
            Part<Image>(popup, "newSword");
            var take = Part<Button>(popup, "takeButton");
            popup.Initialize();

            take.onClick.Invoke();

            Assert.False(take.interactable);
            Assert.Equal(1, PlayerData.DataInventory.GetInventoryLength());

            TimeController.Instance.HardSetSyncTime(TimeController.Instance.GetCurrentTime() + 4 * 3600);
            take.onClick.Invoke();
            Assert.Equal(2, PlayerData.DataInventory.GetInventoryLength());
            Assert.True(PlayerData.DataResources.GetTimeTillNextGiftChest() > 0);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
