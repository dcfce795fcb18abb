/*
 * Field initializers make every part, so the fresh save that LoadSaves creates gives Init a
 * non-null part for each wrapper.
 */
using CoreScripts.PlayerData.SaveModels.PlayerDatas;

namespace CoreScripts.PlayerData.SaveModels
{
    /// <summary>
    /// Everything saved under the key "Data", one part per wrapper.
    /// </summary>
    public class PlayerSaveData
    {
        public PlayerProgressData Progress = new PlayerProgressData();
        public PlayerResourcesData Resources = new PlayerResourcesData();
        public PlayerInventoryData Inventory = new PlayerInventoryData();
        public PlayerStatisticData Statistic = new PlayerStatisticData();
        public PlayerTowerData Tower = new PlayerTowerData();
        public PlayerTimersData Timers = new PlayerTimersData();
        /// <summary>
        /// A fresh Battle part has no enemy yet and one party place; GenerateNewEnemyData supplies
        /// the enemy.
        /// </summary>
        public PlayerBattleData Battle = new PlayerBattleData();
    }
}
