/*
 * A saved sword whose unique id and level are fixed when it is made, while its name, sprite index,
 * modifiers and effect text are settable and saved with it.
 */
using Newtonsoft.Json;

namespace CoreScripts.PlayerData.SaveModels.GameItems
{
    /// <summary>
    /// A sword of the inventory; the equipped one multiplies the heroes' damage by DamageModifier.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SwordData
    {
        [JsonProperty] private readonly uint uniqueId;
        [JsonProperty] private readonly int level;

        /// <summary>
        /// Only the id and level are set here; the other properties stay null or zero until a
        /// caller assigns them.
        /// </summary>
        public SwordData(uint uniqueId, int level)
        {
            this.uniqueId = uniqueId;
            this.level = level;
        }

        public uint GetUniqueID() => uniqueId;

        [JsonProperty] public string Name { get; set; }

        [JsonProperty] public int SpriteID { get; set; }

        [JsonProperty] public double DamageModifier { get; set; }

        [JsonProperty] public float CriticalChance { get; set; }

        [JsonProperty] public string AdditionalEffect { get; set; }
    }
}
