/*
 * Saved state of a location's enemy. Health is the only member with a setter; the others are fixed
 * when the enemy is made.
 */
using Game.Enums;
using Newtonsoft.Json;

namespace CoreScripts.PlayerData.SaveModels.GameItems
{
    /// <summary>
    /// The enemy of a location. HealPerTurn is the heal rate that EnemyController scales per
    /// fixed step.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EnemyGameUnitData : GameUnitData
    {
        [JsonProperty] private readonly int level;

        /// <summary>
        /// With no parameterless constructor, Newtonsoft builds the object through this one by
        /// matching parameter names to saved members, then restores Health through its setter.
        /// </summary>
        public EnemyGameUnitData(int level, double targetHealth, double healPerTurn, double damage)
        {
            this.level = level;
            TargetHealth = targetHealth;
            HealPerTurn = healPerTurn;
            Damage = damage;
            // A fresh enemy starts at full health.
            Health = targetHealth;
        }

        public override TypeGameUnit GetTypeGameUnit => TypeGameUnit.Enemy;

        public int GetLevel => level;

        [JsonProperty] public double Health { get; set; }

        [JsonProperty] public double TargetHealth { get; }

        [JsonProperty] public double HealPerTurn { get; }

        [JsonProperty] public double Damage { get; }
    }
}
