namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other
{
    /// <summary>
    /// What a player level-up gives; the level-up popup receives it.
    /// </summary>
    public class PlayerLevelUpData
    {
    }
}
