/*
 * Checks that buying from the store needs a free tavern place. The test builds a store item prefab
 * with its serialized parts and lets the store popup fill its content from it. It then presses the
 * first item's buy button twice. With every place taken, the press must leave coins and the
 * purchase count unchanged. Once one place is cleared, the press must spend coins, fill that place
 * and count one purchase.
 */
using CoreScripts.PlayerData;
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
            // xUnit builds a new instance for each test, so the host is reset before every test.
            EngineHost.Reset();
        }

        private static DataBaseOfUnits Sprites() => Make<DataBaseOfUnits>("Sprites").Set("db", new[] { Sprite.Placeholder("a"), Sprite.Placeholder("b") });

        [Fact]
        public void StorePurchaseNeedsAFreeCell()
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

            // A huge balance means money cannot be what blocks the first press, so the full tavern
            // is the only thing left to stop it.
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
    }
}
