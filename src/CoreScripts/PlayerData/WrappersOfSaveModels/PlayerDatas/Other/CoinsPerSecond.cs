using System;
using Tools;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other
{
    /// <summary>
    /// The coins per second the party earns in battle. It is computed when read, since it is made
    /// before the battle data exists, and checked once a second to raise
    /// CoinsPerSecondChangedEvent when it changed.
    /// </summary>
    public class CoinsPerSecond : IDisposable
    {
        private double lastValue;

        public CoinsPerSecond()
        {
            CounterOfSecond.SecondChangedEvent += CheckValue;
        }

        public event Action CoinsPerSecondChangedEvent;

        public static explicit operator double(CoinsPerSecond coinsPerSecond) => coinsPerSecond.GetValue();

        private void CheckValue(ulong seconds)
        {
            double value = GetValue();
            if (value == lastValue) return;
            lastValue = value;
            CoinsPerSecondChangedEvent?.Invoke();
        }

        /// <summary>
        /// BattleController pays each party hero its reward once a turn, and a turn lasts 0.6 s
        /// plus 0.5 s per available party place.
        /// </summary>
        private double GetValue()
        {
            var dataBattle = PlayerData.DataBattle;
            double rewardPerTurn = 0;
            for (int i = 0; i < dataBattle.GetNumberOfAvailablePartyPlaces; i++)
            {
                var hero = dataBattle.GetHeroGameUnitDataFromPartyPlace(i);
                if (hero != null) rewardPerTurn += Balance.GetReward(hero.GetLevel);
            }

            return rewardPerTurn / (0.6 + 0.5 * dataBattle.GetNumberOfAvailablePartyPlaces);
        }

        public void Dispose()
        {
            CounterOfSecond.SecondChangedEvent -= CheckValue;
            CoinsPerSecondChangedEvent = null;
        }
    }
}
