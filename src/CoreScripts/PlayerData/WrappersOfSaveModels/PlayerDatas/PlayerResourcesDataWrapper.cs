/*
 * Fronts the saved player resources: coins and diamonds, a tavern the code treats as twelve slots
 * holding heroes and crates, upgrade levels, the merge counter and the gift chest timer. Balances
 * live in SDouble fields copied from the save at construction, and the save fields are updated
 * from them only in RefreshSaveMoney. Tavern slots are null until a place opens, and each opened
 * place holds at most one unit. Most changes raise events so listeners can refresh, and placing a
 * hero or crate also calls PlayerData.Save(true).
 */
using System;
using System.Linq;
using CoreScripts.PlayerData.SaveModels.GameItems;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other;
using Game.Enums;
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData.SaveModels.PlayerDatas;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using Dordevel.Time_Management.Core;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas
{
    public class PlayerResourcesDataWrapper : IDisposable
    {
        /// <summary>
        /// Created with each wrapper and disposed together with it.
        /// </summary>
        private CoinsPerSecond coinsPerSecond = new CoinsPerSecond();
        /// <summary>
        /// Working balances; the save's Money and Diamonds lag behind these until RefreshSaveMoney
        /// is called.
        /// </summary>
        private SDouble sCoins;
        private SDouble sDiamond;
        private PlayerResourcesData playerResourcesData;

        public PlayerResourcesDataWrapper(PlayerResourcesData playerResourcesData)
        {
            this.playerResourcesData = playerResourcesData;
            sCoins = playerResourcesData.Money;
            sDiamond = playerResourcesData.Diamonds;
            // Runs before any handler can subscribe, so opening places here raises no
            // TavernRefreshedEvent.
            CheckTavernPlaces();
        }
        
        public event Action<double, TypeMoney> AddMoneyEvent;
        public event Action<double, TypeMoney> RemoveMoneyEvent;
        public event Action<TypeMoney> ChangedMoneyValue;
        public event Action TavernRefreshedEvent;
        public event Action NumberOfMergesChangedEvent;
        public event Action<PlayerLevelUpData> PlayerLevelUpEvent;

        public CoinsPerSecond CoinsPerSecond => coinsPerSecond;

        public int GetNumberOfAvailableTavernPlaces => playerResourcesData.OpenedTavernPlaces;
        public int GetPlayerLevel => playerResourcesData.LevelOfPlayer;
        public ulong GetNumberOfMerges => playerResourcesData.NumberOfMerges;

        /// <summary>
        /// Makes the saved OpenedTavernPlaces agree with the number of non-null slots. The count is
        /// reduced first because each AddNewTavernPlace increments it again. For example, a saved
        /// count of 5 with 3 slots filled gives placesToOpen 2, which drops the count to 3 and then
        /// opens two places back to 5. With 5 slots filled and a saved count of 3, placesToOpen is
        /// -2, the count rises to 5 and the loop does nothing.
        /// </summary>
        private void CheckTavernPlaces()
        {
            int openedPlaces = playerResourcesData.OpenedTavernPlaces;
            int placesToOpen = openedPlaces - GetNumberOfActiveTavernPlaces();
            playerResourcesData.OpenedTavernPlaces -= placesToOpen;

            for (int i = 0; i < placesToOpen; i++)
            {
                AddNewTavernPlace();
            }
        }
        
        private int GetNumberOfActiveTavernPlaces()
        {
            int count = 0;
            for (int i = 0; i < playerResourcesData.TavernPlaces.Length; i++)
            {
                if (playerResourcesData.TavernPlaces[i] != null)
                {
                    count++;
                }
            }
            
            return count;
        }
        /// <summary>
        /// Refuses once the count reaches 12. Otherwise it opens the first null slot, increments
        /// the count and raises TavernRefreshedEvent. It returns false when no null slot is left.
        /// </summary>
        public bool AddNewTavernPlace()
        {
            if (GetNumberOfAvailableTavernPlaces == 12) return false;
            for (int i = 0; i < playerResourcesData.TavernPlaces.Length; i++)
            {
                if (playerResourcesData.TavernPlaces[i] != null) continue;
                playerResourcesData.TavernPlaces[i] = new TavernPlace();
                playerResourcesData.OpenedTavernPlaces++;
                if (TavernRefreshedEvent == null) return true;
                TavernRefreshedEvent();
                
                return true;
            }

            return false;
        }
        /// <summary>
        /// Ids above 11 give null, and so does an unopened slot, while a negative id throws.
        /// </summary>
        public TavernPlace GetTavernPlaceData(int idPlace) => idPlace > 11 ? null : playerResourcesData.TavernPlaces[idPlace];
        private int GetNumberOpenedTavernPlaces() => playerResourcesData.TavernPlaces.Count(x => x != null);
        public bool HasEmptyPlacesAtTheTaver() => GetFreeTaverPlace() != null;
        /// <summary>
        /// Scans slots 0 to 11 in order and returns the first opened place that has no unit, or
        /// null when every opened place is taken.
        /// </summary>
        private TavernPlace GetFreeTaverPlace()
        {
            for (int i = 0; i < 12; i++)
            {
                if (playerResourcesData.TavernPlaces[i] == null) continue;
                if (playerResourcesData.TavernPlaces[i].UnitData != null) continue;
                return playerResourcesData.TavernPlaces[i];
            }
            return null;
        }

        /// <summary>
        /// An index from 0 to 11 targets that slot even if it already holds a unit, which is
        /// replaced. Any other index, including the default -1, takes the first free place. Nothing
        /// happens if the chosen slot is unopened or no place is free. The hero's id comes from the
        /// progress counter, and PlayerData.Save(true) runs after the event.
        /// </summary>
        public void AddNewHeroToTavern(int levelHero, int index = -1, ulong xp=1)
        {
            TavernPlace tavernPlace = index >= 0 && index < 12 ? playerResourcesData.TavernPlaces[index] : GetFreeTaverPlace();
            if (tavernPlace == null)
            {
                return;
            }
            HeroGameUnitData hero = new HeroGameUnitData(levelHero, PlayerData.DataProgress.GetNextUniqIndexCreature, xp);
            tavernPlace.UnitData = hero;
            if(TavernRefreshedEvent != null) TavernRefreshedEvent();
            
            PlayerData.Save(true);
        }
        /// <summary>
        /// Follows the same slot rules as AddNewHeroToTavern; the crate also records the current
        /// TimeController time.
        /// </summary>
        public void AddNewCrateToTavern(int levelHero, int index = -1, ulong xp=1)
        {
            TavernPlace tavernPlace = index >= 0 && index < 12 ? playerResourcesData.TavernPlaces[index] : GetFreeTaverPlace();
            if (tavernPlace == null)
            {
                return;
            }
            double timeStamp = TimeController.Instance.GetCurrentTime();
            CrateGameUnitData crate = new CrateGameUnitData(levelHero, PlayerData.DataProgress.GetNextUniqIndexCreature, xp, timeStamp);
            tavernPlace.UnitData = crate;
            if (TavernRefreshedEvent != null) TavernRefreshedEvent();
            
            PlayerData.Save(true);
        }
        /// <summary>
        /// Skips unopened and empty places, so the result can hold fewer than twelve entries.
        /// </summary>
        public TavernPlace[] GetAllTavernPlacesWithUnits(TypeGameUnit typeGameUnit)
        {
            return playerResourcesData.TavernPlaces.Where((tavernPlace) => tavernPlace != null && tavernPlace.UnitData != null && tavernPlace.UnitData.GetTypeGameUnit == typeGameUnit).ToArray();
        }

        /// <summary>
        /// Empties a place without closing it. Indices outside 0 to 11 and unopened slots are
        /// ignored, and then no event is raised.
        /// </summary>
        public void ClearPlaceAtTheTavern(int index)
        {
            if(index < 0 || index >= 12) return;
            if(playerResourcesData.TavernPlaces[index] == null) return;
            playerResourcesData.TavernPlaces[index].UnitData = null;
            if(TavernRefreshedEvent==null) return;
            TavernRefreshedEvent();
        }

        /// <summary>
        /// Replaces whatever unit an opened slot holds, and a null unitData empties it. Returns
        /// false, with no event, for an index outside 0 to 11 or an unopened slot.
        /// </summary>
        public bool SetUnitDataToTavernPlace(GameUnitData unitData, int index)
        {
            if (index < 0 || index >= 12) return false;
            if (playerResourcesData.TavernPlaces[index] == null) return false;
            playerResourcesData.TavernPlaces[index].UnitData = unitData;
            if (TavernRefreshedEvent == null) return true;
            TavernRefreshedEvent();
            
            return true;
        }

        /// <summary>
        /// Each listed type raises its own saved level by one, and any other type changes nothing.
        /// No event is raised.
        /// </summary>
        public void BuyUpgrade(TypeUpgrade type)
        {
            if (type == TypeUpgrade.Greed) playerResourcesData.GreedUpgradeLevel++;
            if (type == TypeUpgrade.HolyStrike) playerResourcesData.HolyStrikeUpgradeLevel++;
            if (type == TypeUpgrade.CriticalDamage) playerResourcesData.CriticalDamageLevel++;
            if (type == TypeUpgrade.PowerTap) playerResourcesData.PowerTapLevel++;
        }

        /// <summary>
        /// Any type not listed here reads as level 0.
        /// </summary>
        public int GetUpgradeLevel(TypeUpgrade type)
        {
            if (type == TypeUpgrade.Greed) return playerResourcesData.GreedUpgradeLevel;
            if (type == TypeUpgrade.HolyStrike) return playerResourcesData.HolyStrikeUpgradeLevel;
            if (type == TypeUpgrade.CriticalDamage) return playerResourcesData.CriticalDamageLevel;
            if (type == TypeUpgrade.PowerTap) return playerResourcesData.PowerTapLevel;

            return 0;
        }

        /// <summary>
        /// Adds the score to the merge counter and raises the event.
        /// </summary>
        public void AddMerge(ulong score = 1)
        {
            playerResourcesData.NumberOfMerges += score;
            if (NumberOfMergesChangedEvent == null) return;
            NumberOfMergesChangedEvent.Invoke();
        }

        /// <summary>
        /// Adds percent of each hero's TargetHealth to its Health and caps the result at
        /// TargetHealth. The percent is a fraction, so 0.25 with a target of 200 adds 50. Only
        /// heroes in opened places are healed, and no event fires.
        /// </summary>
        public void HealEveryOne(float percent)
        {
            for (int i = 0; i < 12; i++)
            {
                if (playerResourcesData.TavernPlaces[i] == null) continue;
                if (playerResourcesData.TavernPlaces[i].UnitData == null) continue;
                if (playerResourcesData.TavernPlaces[i].UnitData.GetTypeGameUnit != TypeGameUnit.Hero) continue;

                HeroGameUnitData heroGameUnitData = playerResourcesData.TavernPlaces[i].UnitData as HeroGameUnitData;
                double maxHealth = heroGameUnitData.TargetHealth;
                heroGameUnitData.Health += maxHealth * percent;
                if (heroGameUnitData.Health > maxHealth)
                {
                    heroGameUnitData.Health = maxHealth;
                }
            }
        }

        public bool NoAds
        {
            set => playerResourcesData.NoAds = value;
            get => playerResourcesData.NoAds;
        }

        /// <summary>
        /// Other money types change no balance but still raise both events. Coins are made
        /// non-negative after adding, so a negative count larger than the balance flips the sign:
        /// 10 plus -30 gives 20. Diamonds get no such step. visual=false suppresses only
        /// AddMoneyEvent, while ChangedMoneyValue still fires.
        /// </summary>
        public void AddMoney(double count, TypeMoney typeGoods, bool visual = true)
        {
            switch (typeGoods)
            {
                case TypeMoney.Diamond:
                    sDiamond += count;
                    break;
                case TypeMoney.Coin:
                    sCoins += count;
                    sCoins = Math.Abs(sCoins);
                    break;
            }

            if (AddMoneyEvent != null && visual)
            {
                AddMoneyEvent(count, typeGoods);
            }
            if (ChangedMoneyValue == null) return;
            ChangedMoneyValue(typeGoods);
        }

        /// <summary>
        /// With hardRemove the removal always succeeds and is clamped at zero. Otherwise, unless
        /// the balance covers count, it returns false with no change and no event. Example: with 50
        /// coins, removing 80 returns false, but a hard remove leaves 0 and returns true.
        /// </summary>
        public bool RemoveMoney(double count, TypeMoney typeGoods, bool visual = true, bool hardRemove = false)
        {
            if (hardRemove)
            {
                HardRemoveMoney(count, typeGoods, visual);
                return true;
            }
            if (!IsEnoughtMoneyForRemove(count, typeGoods))
            {
                return false;
            }
            switch (typeGoods)
            {
                case TypeMoney.Diamond:
                    sDiamond -= count;
                    break;
                case TypeMoney.Coin:
                    sCoins -= count;
                    break;
            }
            if (RemoveMoneyEvent != null && visual)
            {
                RemoveMoneyEvent(count, typeGoods);
            }
            if (ChangedMoneyValue == null) return true;
            ChangedMoneyValue(typeGoods);
            return true;
        }

        /// <summary>
        /// Events report the requested count even when the balance was clamped: removing 80 from 50
        /// still reports 80.
        /// </summary>
        private void HardRemoveMoney(double count, TypeMoney typeGoods, bool visual = true)
        {
            switch (typeGoods)
            {
                case TypeMoney.Diamond:
                    sDiamond -= count;
                    if (sDiamond <= 0) sDiamond = 0d;
                    break;
                case TypeMoney.Coin:
                    sCoins -= count;
                    if (sCoins <= 0) sCoins = 0d;
                    break;
            }
            if (RemoveMoneyEvent != null && visual)
            {
                RemoveMoneyEvent(count, typeGoods);
            }
            if (ChangedMoneyValue == null) return;
            ChangedMoneyValue(typeGoods);
        }

        /// <summary>
        /// Types other than Diamond and Coin always report false.
        /// </summary>
        public bool IsEnoughtMoneyForRemove(double count, TypeMoney typeGoods)
        {
            switch (typeGoods)
            {
                case TypeMoney.Diamond:
                    return sDiamond >= count;
                case TypeMoney.Coin:
                    return sCoins >= count;
            }

            return false;
        }

        public double Coins
        {
            get { return sCoins; }
        }

        /// <summary>
        /// Converts through double to ulong, dropping any fraction.
        /// </summary>
        public ulong Diamonds
        {
            get { return (ulong)(double) sDiamond; }
        }

        /// <summary>
        /// Returns how much of the 14400 interval since the last opening remains on
        /// TimeController's clock, and the result goes negative once the interval has passed. With
        /// no stored time yet, the interval starts now, so the first call returns 14400.
        /// </summary>
        public double GetTimeTillNextGiftChest()
        {
            double now = TimeController.Instance.GetCurrentTime();
            if (playerResourcesData.LastGiftChestTime <= 0)
            {
                playerResourcesData.LastGiftChestTime = now;
            }
            return playerResourcesData.LastGiftChestTime + 14400 - now;
        }

        /// <summary>
        /// Restarts the interval from the current time.
        /// </summary>
        public void OpenGiftChest()
        {
            double now = TimeController.Instance.GetCurrentTime();
            playerResourcesData.LastGiftChestTime = now;
        }

        /// <summary>
        /// Copies the working balances into the save model; diamonds are cut to a whole ulong.
        /// </summary>
        public void RefreshSaveMoney()
        {
            playerResourcesData.Diamonds = (ulong)(double) sDiamond;
            playerResourcesData.Money = sCoins;
        }

        /// <summary>
        /// Drops every event handler and releases the balances and the save reference, so any later
        /// member call fails.
        /// </summary>
        public void Dispose()
        {
            AddMoneyEvent = null;
            RemoveMoneyEvent = null;
            TavernRefreshedEvent = null;
            ChangedMoneyValue = null;
            NumberOfMergesChangedEvent = null;
            PlayerLevelUpEvent = null;

            coinsPerSecond.Dispose();
            coinsPerSecond = null;

            sCoins = null;
            sDiamond = null;
            playerResourcesData = null;
        }
    }
}
