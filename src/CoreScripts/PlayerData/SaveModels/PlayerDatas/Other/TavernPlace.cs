using CoreScripts.PlayerData.SaveModels.GameItems;

namespace CoreScripts.PlayerData.SaveModels.PlayerDatas.Other
{
    /// <summary>
    /// An opened tavern cell; UnitData is null when the cell is empty.
    /// </summary>
    public class TavernPlace
    {
        public GameUnitData UnitData;
    }
}
