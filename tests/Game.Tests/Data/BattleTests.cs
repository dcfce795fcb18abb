/*
 * Checks the battle part of the player data: party places and the events they raise, the move to
 * the next location with its new enemy, and the holy strike's cooldown against the synced time.
 * Each test starts from the fresh save DataTest loads, so the counts below start from that save's
 * state.
 */
using CoreScripts;
using CoreScripts.PlayerData;
using Dordevel.Time_Management.Core;
using Game.Battle;
using Game.Enums;
using UnityEngine;
using Xunit;

namespace Game.Tests.Data
{
    public class BattleTests : DataTest
    {
        [Fact]
        public void PartyTakesHeroesUpToItsPlaces()
        {
            var battle = PlayerData.DataBattle;
            // Place 0 of a fresh tavern already holds a hero and this call fills place 1, so
            // HeroAt(0) and HeroAt(1) give two heroes.
            PlayerData.DataResources.AddNewHeroToTavern(1);
            var first = HeroAt(0);
            var second = HeroAt(1);
            int placeEvents = 0, damageEvents = 0;
            battle.ChangedPartyPlacesEvent += () => placeEvents++;
            battle.ChangedDamageOfPartyEvent += () => damageEvents++;

            battle.AddHeroToParty(first);
            // A fresh save has one party place (two after AddPartyPlace below), so one hero fills
            // it and the controller then refuses the second.
            Assert.False(battle.IsThereAFreePlaceInTheParty);
            var party = new GameObject("Party").AddComponent<PartyController>();
            Assert.False(party.TryAddHeroToParty(second));

            battle.AddPartyPlace();
            battle.AddHeroToParty(second);
            Assert.Same(second, battle.GetHeroGameUnitDataFromPartyPlace(1));
            Assert.Equal(2, battle.GetNumberOfBusyPartyPlaces);
            Assert.Equal(2, battle.GetNumberOfAvailablePartyPlaces);
            Assert.Equal(first.Damage + second.Damage, battle.GetDamageOfParty);

            battle.RemoveHeroFromParty(first);
            // Removal empties place 0 without moving the second hero down from place 1.
            Assert.Null(battle.GetHeroGameUnitDataFromPartyPlace(0));
            Assert.True(battle.IsThereAFreePlaceInTheParty);
            // Four place events (two adds, the new place and the removal) but three damage events,
            // since adding a place changes no damage.
            Assert.Equal(4, placeEvents);
            Assert.Equal(3, damageEvents);

            battle.LockParty();
            Assert.False(party.TryAddHeroToParty(first));
            battle.UnlockParty();
            Assert.False(battle.IsPartyLocked());

            // A hero that left the tavern leaves the party.
            PlayerData.DataResources.ClearPlaceAtTheTavern(1);
            // The second hero sat in tavern place 1, which is now cleared, and FixPartyPlace drops
            // it from the party.
            battle.FixPartyPlace();
            Assert.Equal(0, battle.GetNumberOfBusyPartyPlaces);
        }

        [Fact]
        public void NextLocationBringsAStrongerEnemy()
        {
            var battle = PlayerData.DataBattle;
            int changes = 0;
            battle.LocationChangedEvent += () => changes++;
            battle.GenerateNewEnemyData();
            var first = battle.EnemyData;

            battle.GoToNextLocation();
            battle.GenerateNewEnemyData();
            // One move from location 0 gives id 1 and a single LocationChangedEvent.
            Assert.Equal(1UL, battle.GetIdActualLocation);
            Assert.Equal(1, changes);
            Assert.True(battle.EnemyData.TargetHealth > first.TargetHealth);
            Assert.True(battle.EnemyData.HealPerTurn > first.HealPerTurn);

            battle.EnemyData.Health = 1;
            battle.StartLocationAgain();
            Assert.Equal(1UL, battle.GetIdActualLocation);
            Assert.Equal(battle.EnemyData.TargetHealth, battle.EnemyData.Health);
        }

        [Fact]
        public void HolyStrikeWaitsForItsCooldown()
        {
            var battle = PlayerData.DataBattle;
            Assert.True(battle.IsHolyStrikeAvailable());

            battle.UseHolyStrike();
            Assert.False(battle.IsHolyStrikeAvailable());
            double cooldown = Balance.GetUpgradeValue(TypeUpgrade.HolyStrike, 0);
            // A range, since a little time passes between using the strike and reading its time
            // left at upgrade level 0.
            Assert.InRange(battle.GetHolyStrikTimeLeft(), cooldown - 1, cooldown);

            PlayerData.DataResources.BuyUpgrade(TypeUpgrade.HolyStrike);
            Assert.True(battle.GetHolyStrikTimeLeft() < cooldown - 1);

            TimeController.Instance.HardSetSyncTime(TimeController.Instance.GetCurrentTime() + cooldown);
            Assert.True(battle.IsHolyStrikeAvailable());
        }
    }
}
