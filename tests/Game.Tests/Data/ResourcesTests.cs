/*
 * Checks the money and tavern-place rules of PlayerData.DataResources on a fresh save: refused and
 * forced withdrawals, and heroes placed, moved and cleared across the four open places.
 */
using CoreScripts.PlayerData;
using Game.Enums;
using Xunit;

namespace Game.Tests.Data
{
    public class ResourcesTests : DataTest
    {
        [Fact]
        public void MoneyIsAddedAndRemovedButNeverOverdrawn()
        {
            var resources = PlayerData.DataResources;
            int changes = 0;
            resources.ChangedMoneyValue += type => changes++;

            resources.AddMoney(100, TypeMoney.Coin);
            Assert.True(resources.RemoveMoney(30, TypeMoney.Coin));
            Assert.Equal(70, resources.Coins);

            Assert.False(resources.RemoveMoney(71, TypeMoney.Coin));
            Assert.Equal(70, resources.Coins);
            // Only the add and the one paid removal raise ChangedMoneyValue; the refused 71 from
            // 70 raises none.
            Assert.Equal(2, changes);

            // With hardRemove a sum above the balance is taken anyway, and the coins stop at 0,
            // not at 70 - 500 = -430.
            Assert.True(resources.RemoveMoney(500, TypeMoney.Coin, hardRemove: true));
            Assert.Equal(0, resources.Coins);
        }

        [Fact]
        public void TavernPlacesTakeMoveAndClearUnits()
        {
            var resources = PlayerData.DataResources;
            Assert.Equal(4, resources.GetNumberOfAvailableTavernPlaces);
            Assert.Equal(0, HeroAt(0).GetLevel);
            Assert.False(HeroAt(0).IsBusy);
            // Index 4 is past the four open places, so there is no place data.
            Assert.Null(resources.GetTavernPlaceData(4));

            resources.AddNewHeroToTavern(1);
            var hero = HeroAt(1);
            Assert.Equal(1, hero.GetLevel);

            // A move as MergeController.Replace does it; a closed place refuses.
            Assert.False(resources.SetUnitDataToTavernPlace(hero, 4));
            Assert.True(resources.SetUnitDataToTavernPlace(hero, 3));
            resources.SetUnitDataToTavernPlace(null, 1);
            Assert.Same(hero, HeroAt(3));
            Assert.Null(resources.GetTavernPlaceData(1).UnitData);

            resources.ClearPlaceAtTheTavern(3);
            Assert.Null(resources.GetTavernPlaceData(3).UnitData);

            resources.AddNewHeroToTavern(2, 2);
            Assert.Equal(2, HeroAt(2).GetLevel);
            // Places 0 and 2 are taken, so these two heroes go into places 1 and 3, leaving none
            // empty.
            resources.AddNewHeroToTavern(0);
            resources.AddNewHeroToTavern(0);
            Assert.NotNull(HeroAt(1));
            Assert.NotNull(HeroAt(3));
            Assert.False(resources.HasEmptyPlacesAtTheTaver());
        }
    }
}
