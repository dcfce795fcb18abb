using System.Collections.Generic;
using Dordevel.Time_Management.Core;

namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    /// <summary>
    /// Saved timers and the synchronized time of the last save (SaveTime is the older field that
    /// PlayerTimersDataWrapper moves into NewSaveTime).
    /// </summary>
    public class PlayerTimersData
    {
        public List<TimerObject> Timers;
        public double SaveTime;
        public double NewSaveTime;
    }
}
