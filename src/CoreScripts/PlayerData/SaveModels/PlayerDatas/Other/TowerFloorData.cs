namespace CoreScripts.PlayerData.SaveModels.PlayerDatas.Other
{
    /// <summary>
    /// The look of one tower floor.
    /// </summary>
    public class TowerFloorData
    {
        public enum Type
        {
            Citadel,
            Random
        }

        public Type TypeFloor;
    }
}
