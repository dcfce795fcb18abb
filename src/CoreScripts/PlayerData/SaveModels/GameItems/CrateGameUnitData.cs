using Game.Enums;
using Newtonsoft.Json;

namespace CoreScripts.PlayerData.SaveModels.GameItems
{
    /// <summary>
    /// A crate in the tavern that opens into a hero of its level; it keeps the time it was made.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CrateGameUnitData : GameUnitData
    {
        [JsonProperty] private readonly int level;
        [JsonProperty] private readonly uint uniqId;
        [JsonProperty] private readonly double timeStamp;

        public CrateGameUnitData(int level, uint uniqId, ulong xp, double timeStamp)
        {
            this.level = level;
            this.uniqId = uniqId;
            this.timeStamp = timeStamp;
            XP = xp;
        }

        public override TypeGameUnit GetTypeGameUnit => TypeGameUnit.Box;

        public int GetLevel => level;

        public uint GetUniqId => uniqId;

        [JsonProperty] public ulong XP { get; }
    }
}
