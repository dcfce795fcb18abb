using Game.Enums;
using Newtonsoft.Json;

namespace CoreScripts.PlayerData.SaveModels.GameItems
{
    /// <summary>
    /// A hero of a level (the level is also its creature id). Damage and max health follow the
    /// level through Balance; IsBusy marks a hero in the party.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class HeroGameUnitData : GameUnitData
    {
        [JsonProperty] private readonly int level;
        [JsonProperty] private readonly uint uniqId;

        public HeroGameUnitData(int level, uint uniqId, ulong xp)
        {
            this.level = level;
            this.uniqId = uniqId;
            XP = xp;
            Health = TargetHealth;
        }

        public override TypeGameUnit GetTypeGameUnit => TypeGameUnit.Hero;

        public int GetLevel => level;

        public uint GetUniqId => uniqId;

        [JsonProperty] public ulong XP { get; }

        [JsonProperty] public bool IsBusy { get; set; }

        [JsonProperty] public double Health { get; set; }

        public double Damage => Balance.GetHeroDamage(level);

        public double TargetHealth => Balance.GetHeroHealth(level);
    }
}
