/*
 * Wraps saved player statistics: a session counter, purchase counters, a hand-merge counter and a
 * popup-seen flag. The purchase counters and the flag pass reads and writes straight through to
 * the save, while the session and hand-merge counts only go up by one per call through NewSession
 * and AddNumberOfHandMerges. Nothing here raises events.
 */
using CoreScripts.PlayerData.SaveModels.PlayerDatas;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas
{
    public class PlayerStatisticDataWrapper : System.IDisposable
    {
        private PlayerStatisticData playerStatisticData;

        public PlayerStatisticDataWrapper(PlayerStatisticData playerStatisticData)
        {
            this.playerStatisticData = playerStatisticData;
        }

        /// <summary>
        /// Adds one to the saved session count, and GetNowSession then reads the new value.
        /// </summary>
        public void NewSession()
        {
            playerStatisticData.Session++;
        }

        public int GetNowSession => playerStatisticData.Session;

        public ulong NumberOfQuickHeroPurchases
        {
            set => playerStatisticData.NumberOfQuickHeroPurchases = value;
            get => playerStatisticData.NumberOfQuickHeroPurchases;
        }
        
        public ulong NumberOfStoreCoinPurchases
        {
            set => playerStatisticData.NumberOfStoreCoinPurchases = value;
            get => playerStatisticData.NumberOfStoreCoinPurchases;
        }
        
        public ulong NumberOfStoreDiamondPurchases
        {
            set => playerStatisticData.NumberOfStoreDiamondPurchases = value;
            get => playerStatisticData.NumberOfStoreDiamondPurchases;
        }
        /// <summary>
        /// Read-only from outside; the count changes only through AddNumberOfHandMerges.
        /// </summary>
        public ulong NumberOfHandMerges => playerStatisticData.NumberOfHandMerges;

        public bool HasSeenDiscordPopup
        {
            set => playerStatisticData.HasSeenDiscordPopup = value;
            get => playerStatisticData.HasSeenDiscordPopup;
        }
        
        public void AddNumberOfHandMerges()
        {
            playerStatisticData.NumberOfHandMerges++;
        }

        /// <summary>
        /// Every member reads playerStatisticData, so any call after this throws.
        /// </summary>
        public void Dispose()
        {
            playerStatisticData = null;
        }
    }
}
