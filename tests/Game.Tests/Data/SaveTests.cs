/*
 * Changes one of each kind of saved data, saves, reloads through Restart and checks that the
 * reload gives the same values back. The second test checks how a save time written into the save
 * JSON is read back and then replaced.
 */
using CoreScripts.PlayerData;
using Game.Enums;
using Tutorial.Enums;
using Xunit;

namespace Game.Tests.Data
{
    public class SaveTests : DataTest
    {
        [Fact]
        public void ARestartRestoresWhatWasSaved()
        {
            PlayerData.DataResources.AddMoney(123, TypeMoney.Coin);
            PlayerData.DataResources.AddNewHeroToTavern(1);
            var hero = HeroAt(1);
            hero.IsBusy = true;
            PlayerData.DataBattle.AddHeroToParty(hero);
            var sword = PlayerData.DataInventory.AddRandomSwordToInventory(2);
            PlayerData.DataInventory.EquipSword(sword.GetUniqueID());
            PlayerData.DataBattle.GoToNextLocation();
            PlayerData.DataBattle.GenerateNewEnemyData();
            PlayerData.DataBattle.EnemyData.Health = 5;
            PlayerData.DataProgress.SetTypeTutorialScenarioAsPass(TypeTutorialScenario.Tap);
            PlayerData.Save();

            Restart();

            Assert.Equal(123, PlayerData.DataResources.Coins);
            // Two heroes: the one a fresh save has in place 0 and the one added at place 1.
            Assert.Equal(2, PlayerData.DataResources.GetAllTavernPlacesWithUnits(TypeGameUnit.Hero).Length);
            var restored = HeroAt(1);
            Assert.Equal(hero.GetUniqId, restored.GetUniqId);
            Assert.Equal(1, restored.GetLevel);
            Assert.True(restored.IsBusy);
            // After the reload, the party's place 0 refers to the same object as tavern place 1,
            // not to a separate copy.
            Assert.Same(restored, PlayerData.DataBattle.GetHeroGameUnitDataFromPartyPlace(0));

            // The fresh save's sword plus the added one.
            Assert.Equal(2, PlayerData.DataInventory.GetInventoryLength());
            var equipped = PlayerData.DataInventory.GetCurrentEquippedSword();
            Assert.Equal(sword.GetUniqueID(), equipped.GetUniqueID());
            Assert.Equal(sword.DamageModifier, equipped.DamageModifier);
            Assert.Equal(sword.Name, equipped.Name);

            Assert.Equal(1UL, PlayerData.DataBattle.GetIdActualLocation);
            Assert.Equal(5, PlayerData.DataBattle.EnemyData.Health);
            Assert.True(PlayerData.DataProgress.IsTypeTutorialScenarioPassed(TypeTutorialScenario.Tap));
            Assert.Equal(1, PlayerData.DataProgress.GetCountPassedTutorialScenarios());
        }

        [Fact]
        public void TheOldSaveTimeFieldIsReadOnceAndTheNextSavesTimeCountsAfterIt()
        {
            PlayerData.Save();
            // Rewrites the saved JSON under the key "Data" so that its SaveTime field reads 100
            // instead of 0 before the reload.
            SPlayerPrefs.SetString("Data", SPlayerPrefs.GetString("Data", "").Replace("\"SaveTime\":0.0", "\"SaveTime\":100.0"));
            Restart();
            Assert.Equal(100, PlayerData.GetSyncTimeOfLastSave);

            PlayerData.Save();
            Restart();
            // The next Save writes a time after that 100.
            Assert.True(PlayerData.GetSyncTimeOfLastSave > 100);
        }
    }
}
