using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;

namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    /// <summary>
    /// Money, the twelve tavern places (null = not opened), upgrade levels and the gift chest time.
    /// A fresh save opens four places, enough for the tutorial's buys and merges.
    /// </summary>
    public class PlayerResourcesData
    {
        public double Money;
        public ulong Diamonds;
        public int OpenedTavernPlaces = 4;
        public TavernPlace[] TavernPlaces = new TavernPlace[12];
        public int LevelOfPlayer;
        public ulong NumberOfMerges;
        public int GreedUpgradeLevel;
        public int HolyStrikeUpgradeLevel;
        public int CriticalDamageLevel;
        public int PowerTapLevel;
        public bool NoAds;
        public double LastGiftChestTime;
    }
}
