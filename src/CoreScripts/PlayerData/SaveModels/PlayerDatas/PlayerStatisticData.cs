/*
 * Saved counters of sessions, purchases and hand merges, plus a popup-seen flag. A fresh save
 * starts them at zero or false.
 */
namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    public class PlayerStatisticData
    {
        public int Session;
        public ulong NumberOfQuickHeroPurchases;
        public ulong NumberOfStoreCoinPurchases;
        public ulong NumberOfStoreDiamondPurchases;
        public ulong NumberOfHandMerges;
        public bool HasSeenDiscordPopup;
    }
}
