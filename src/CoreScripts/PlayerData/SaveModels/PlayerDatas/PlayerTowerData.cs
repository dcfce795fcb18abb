using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;

namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    /// <summary>
    /// The floors shown from the current one up; null until the tower wrapper makes them.
    /// </summary>
    public class PlayerTowerData
    {
        public TowerFloorData[] Floors;
    }
}
