using CoreScripts.PlayerData.SaveModels.GameItems;

namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    /// <summary>
    /// The location, its enemy, the party places and the last holy strike time.
    /// </summary>
    public class PlayerBattleData
    {
        public ulong IdActualLocation;
        public EnemyGameUnitData EnemyData;
        public int NumberOfAvailablePartyPlaces = 1;
        /// <summary>
        /// Unique ids of the heroes in the ten party places; 0 marks an empty place, since unique
        /// ids start at 1.
        /// </summary>
        public uint[] PartyHeroIds = new uint[10];
        public double LastHolyStrikeTime;
    }
}
