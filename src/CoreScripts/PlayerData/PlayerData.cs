using System;
using CoreScripts.PlayerData.SaveModels;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas;
using CoreScripts.Saves;
using Dordevel.Time_Management.Core;

namespace CoreScripts.PlayerData
{
    /// <summary>
    /// The player's data: LoadSaves reads the save model (a fresh one when there is none), Init
    /// wraps its parts, Save writes it back under the key "Data".
    /// </summary>
    public static class PlayerData
    {
        private const string SaveKey = "Data";

        private static PlayerSaveData saveData;
        private static bool isNewSave;
        private static bool isInited;
        private static Action playerDataInitedEvent;
        private static PlayerTimersDataWrapper dataTimers;

        /// <summary>
        /// A handler added after Init ran is called at once: the Game scene subscribes after the
        /// Init scene ran Init.
        /// </summary>
        public static event Action PlayerDataInitedEvent
        {
            add
            {
                if (isInited) value();
                else playerDataInitedEvent += value;
            }
            remove => playerDataInitedEvent -= value;
        }

        public static PlayerProgressDataWrapper DataProgress { get; private set; }
        public static PlayerResourcesDataWrapper DataResources { get; private set; }
        public static PlayerInventoryDataWrapper DataInventory { get; private set; }
        public static PlayerStatisticDataWrapper DataStatistic { get; private set; }
        public static PlayerTowerDataWrapper DataTower { get; private set; }
        public static PlayerBattleDataWrapper DataBattle { get; private set; }

        /// <summary>
        /// The synchronized time of the last save.
        /// </summary>
        public static double GetSyncTimeOfLastSave
        {
            get => dataTimers.SaveTime;
            set => dataTimers.SaveTime = value;
        }

        public static void LoadSaves()
        {
            saveData = SaveController.LoadPrefData<PlayerSaveData>(SaveKey);
            isNewSave = saveData == null;
            if (isNewSave) saveData = new PlayerSaveData();
        }

        /// <summary>
        /// The inventory takes its first sword's id from DataProgress, and the battle data finds
        /// its party heroes in DataResources. A fresh save gets one level-0 hero outside the party.
        /// </summary>
        public static void Init()
        {
            DataProgress = new PlayerProgressDataWrapper(saveData.Progress);
            DataStatistic = new PlayerStatisticDataWrapper(saveData.Statistic);
            DataResources = new PlayerResourcesDataWrapper(saveData.Resources);
            DataInventory = new PlayerInventoryDataWrapper(saveData.Inventory);
            DataTower = new PlayerTowerDataWrapper(saveData.Tower);
            dataTimers = new PlayerTimersDataWrapper(saveData.Timers);
            DataBattle = new PlayerBattleDataWrapper(saveData.Battle);
            if (isNewSave) DataResources.AddNewHeroToTavern(0);

            isInited = true;
            playerDataInitedEvent?.Invoke();
        }

        /// <summary>
        /// immediately also flushes the prefs to disk, for saves that must not wait for the app
        /// to be paused.
        /// </summary>
        public static void Save(bool immediately = false)
        {
            DataResources.RefreshSaveMoney();
            dataTimers.SaveTime = TimeController.Instance.GetCurrentTime();
            SaveController.SavePrefData(SaveKey, saveData);
            if (immediately) SPlayerPrefs.Save();
        }

        public static void ClearAllSaves() => SaveController.DeleteSaveGame();

        /// <summary>
        /// Forgets the data and the init handlers, so that LoadSaves and Init start over.
        /// </summary>
        public static void Destroy()
        {
            DataProgress?.Dispose();
            DataResources?.Dispose();
            DataInventory?.Dispose();
            DataStatistic?.Dispose();
            DataBattle?.Dispose();
            dataTimers?.Dispose();
            DataProgress = null;
            DataResources = null;
            DataInventory = null;
            DataStatistic = null;
            DataTower = null;
            DataBattle = null;
            dataTimers = null;
            saveData = null;
            isInited = false;
            playerDataInitedEvent = null;
        }
    }
}
