using Game.Enums;

namespace CoreScripts.PlayerData.SaveModels.GameItems
{
    /// <summary>
    /// Saved data of a unit in a tavern place or on the battlefield.
    /// </summary>
    public abstract class GameUnitData
    {
        public abstract TypeGameUnit GetTypeGameUnit { get; }
    }
}
