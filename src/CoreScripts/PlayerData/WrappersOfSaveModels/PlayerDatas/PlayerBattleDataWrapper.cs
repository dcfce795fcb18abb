using System;
using System.Linq;
using CoreScripts.PlayerData.SaveModels.GameItems;
using CoreScripts.PlayerData.SaveModels.PlayerDatas;
using Dordevel.Time_Management.Core;
using Game.Enums;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas
{
    /// <summary>
    /// The location and its enemy, the party places, the party lock and the holy strike cooldown.
    /// The party holds the very hero objects of the tavern places (callers compare references);
    /// the save keeps their unique ids, which the constructor resolves, so it needs DataResources.
    /// </summary>
    public class PlayerBattleDataWrapper : IDisposable
    {
        private const int MaxPartyPlaces = 10;

        private PlayerBattleData playerBattleData;
        private readonly HeroGameUnitData[] party = new HeroGameUnitData[MaxPartyPlaces];
        private bool isPartyLocked;

        public PlayerBattleDataWrapper(PlayerBattleData playerBattleData)
        {
            this.playerBattleData = playerBattleData;
            var heroes = PlayerData.DataResources.GetAllTavernPlacesWithUnits(TypeGameUnit.Hero)
                .Select(x => (HeroGameUnitData) x.UnitData).ToArray();
            for (int i = 0; i < MaxPartyPlaces; i++)
            {
                SetPartyPlace(i, heroes.FirstOrDefault(x => x.GetUniqId == playerBattleData.PartyHeroIds[i]));
            }
        }

        public event Action LocationChangedEvent;
        public event Action ChangedPartyPlacesEvent;
        public event Action ChangedDamageOfPartyEvent;

        #region Location

        public ulong GetIdActualLocation => playerBattleData.IdActualLocation;

        public EnemyGameUnitData EnemyData
        {
            get => playerBattleData.EnemyData;
            set => playerBattleData.EnemyData = value;
        }

        /// <summary>
        /// A new enemy of the current location at full health, stronger further up.
        /// </summary>
        public void GenerateNewEnemyData()
        {
            ulong location = playerBattleData.IdActualLocation;
            EnemyData = new EnemyGameUnitData((int) location, Balance.GetEnemyHealth(location),
                Balance.GetEnemyHealPerTurn(location), Balance.GetEnemyDamage(location));
        }

        public void StartLocationAgain() => GenerateNewEnemyData();

        /// <summary>
        /// The tower follows through LocationChangedEvent.
        /// </summary>
        public void GoToNextLocation()
        {
            playerBattleData.IdActualLocation++;
            LocationChangedEvent?.Invoke();
        }

        #endregion

        #region Party

        public int GetNumberOfAvailablePartyPlaces => playerBattleData.NumberOfAvailablePartyPlaces;

        public int GetNumberOfBusyPartyPlaces => party.Count(x => x != null);

        public bool IsThereAFreePlaceInTheParty => GetNumberOfBusyPartyPlaces < GetNumberOfAvailablePartyPlaces;

        public double GetDamageOfParty => party.Where(x => x != null).Sum(x => x.Damage);

        public double GetHealthOfParty => party.Where(x => x != null).Sum(x => x.Health);

        /// <summary>
        /// Null for an empty place.
        /// </summary>
        public HeroGameUnitData GetHeroGameUnitDataFromPartyPlace(int index) => party[index];

        /// <summary>
        /// Takes the first free available place; does nothing when there is none.
        /// </summary>
        public void AddHeroToParty(HeroGameUnitData hero)
        {
            for (int i = 0; i < GetNumberOfAvailablePartyPlaces; i++)
            {
                if (party[i] != null) continue;
                SetPartyPlace(i, hero);
                RaisePartyChanged();
                return;
            }
        }

        public void RemoveHeroFromParty(HeroGameUnitData hero)
        {
            int index = Array.IndexOf(party, hero);
            if (index < 0) return;
            SetPartyPlace(index, null);
            RaisePartyChanged();
        }

        /// <summary>
        /// Empties the places whose hero is no longer in a tavern place.
        /// </summary>
        public void FixPartyPlace()
        {
            var heroes = PlayerData.DataResources.GetAllTavernPlacesWithUnits(TypeGameUnit.Hero).Select(x => x.UnitData).ToArray();
            bool changed = false;
            for (int i = 0; i < MaxPartyPlaces; i++)
            {
                if (party[i] == null || heroes.Contains(party[i])) continue;
                SetPartyPlace(i, null);
                changed = true;
            }

            if (changed) RaisePartyChanged();
        }

        public void AddPartyPlace()
        {
            if (playerBattleData.NumberOfAvailablePartyPlaces == MaxPartyPlaces) return;
            playerBattleData.NumberOfAvailablePartyPlaces++;
            ChangedPartyPlacesEvent?.Invoke();
        }

        /// <summary>
        /// The lock is not saved: it only covers the change to the next location.
        /// </summary>
        public bool IsPartyLocked() => isPartyLocked;

        public void LockParty() => isPartyLocked = true;

        public void UnlockParty() => isPartyLocked = false;

        private void SetPartyPlace(int index, HeroGameUnitData hero)
        {
            party[index] = hero;
            playerBattleData.PartyHeroIds[index] = hero == null ? 0 : hero.GetUniqId;
        }

        private void RaisePartyChanged()
        {
            ChangedPartyPlacesEvent?.Invoke();
            ChangedDamageOfPartyEvent?.Invoke();
        }

        #endregion

        #region Holy strike

        /// <summary>
        /// The last use plus the cooldown of the HolyStrike upgrade, minus now. A strike never used
        /// (time 0) is available, the clock being in Unix seconds.
        /// </summary>
        public double GetHolyStrikTimeLeft()
        {
            double cooldown = Balance.GetUpgradeValue(TypeUpgrade.HolyStrike, PlayerData.DataResources.GetUpgradeLevel(TypeUpgrade.HolyStrike));
            return playerBattleData.LastHolyStrikeTime + cooldown - TimeController.Instance.GetCurrentTime();
        }

        public bool IsHolyStrikeAvailable() => GetHolyStrikTimeLeft() <= 0;

        public void UseHolyStrike() => playerBattleData.LastHolyStrikeTime = TimeController.Instance.GetCurrentTime();

        #endregion

        public void Dispose()
        {
            LocationChangedEvent = null;
            ChangedPartyPlacesEvent = null;
            ChangedDamageOfPartyEvent = null;
            playerBattleData = null;
        }
    }
}
