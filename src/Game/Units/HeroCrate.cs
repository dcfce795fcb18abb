/*
 * A crate shown through the hero view. Init converts crate data into hero data with the same
 * level, id and XP, without the skin, sword and animator setup that UnitHero.Init does.
 */
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;

namespace Game.Units
{
    public class HeroCrate : UnitHero
    {
        public override TypeGameUnit GetTypeGameUnit => TypeGameUnit.Box;

        public override void Init(GameUnitData data)
        {
            var crateData = data as CrateGameUnitData;

            heroData = new HeroGameUnitData(crateData.GetLevel, crateData.GetUniqId, crateData.XP);
        }
    }
}
