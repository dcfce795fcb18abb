using System;
using System.Linq;
using Game.Enums;

namespace CoreScripts
{
    /// <summary>
    /// The game's numbers. A hero's level is also its creature id. A merged hero (one level up)
    /// doubles damage, health and reward, while the enemy grows x1.5 per location, so going up the
    /// tower needs merges. A level-0 hero with the first sword kills the location-0 enemy in about
    /// 10 s and earns the first hero's price meanwhile.
    /// </summary>
    public static class Balance
    {
        public static double GetHeroDamage(int level) => 10 * Math.Pow(2, level);

        public static double GetHeroHealth(int level) => 100 * Math.Pow(2, level);

        /// <summary>
        /// Coins a party hero earns per hit, once a turn.
        /// </summary>
        public static double GetReward(int level) => Math.Pow(2, level);

        /// <summary>
        /// Each purchase of a hero raises its next price by 15%.
        /// </summary>
        public static double GetPriceHero(int idHero)
        {
            int timesPurchased = PlayerData.PlayerData.DataProgress.CreatureCollection.GetCreatureCollectionItem(idHero).TimesPurchased;
            return 8 * Math.Pow(2.5, idHero) * Math.Pow(1.15, timesPurchased);
        }

        /// <summary>
        /// The hero on sale: two levels below the highest collected one, and always an id the
        /// collection holds (id 0 is always there).
        /// </summary>
        public static int GetOptimalHeroId()
        {
            var collection = PlayerData.PlayerData.DataProgress.CreatureCollection;
            int id = collection.GetCreatureCollectionItems.Max(x => x.IdCreature) - 2;
            while (id > 0 && !collection.IsCreatureInCollection(id))
            {
                id--;
            }

            return Math.Max(id, 0);
        }

        public static double GetEnemyHealth(ulong location) => 80 * Math.Pow(1.5, location);

        /// <summary>
        /// EnemyController heals 0.7 x this per second, so the enemy regains 1.4% of its health a
        /// second.
        /// </summary>
        public static double GetEnemyHealPerTurn(ulong location) => GetEnemyHealth(location) * 0.02;

        public static double GetEnemyDamage(ulong location) => 5 * Math.Pow(1.5, location);

        public static double GetSwordDamage(int level) => 1 + 0.25 * level;

        public static float GetSwordCriticalChance(int level) => 0.05f + 0.01f * level;

        /// <summary>
        /// Greed, PowerTap and CriticalDamage give multipliers; HolyStrike gives its cooldown in
        /// seconds.
        /// </summary>
        public static double GetUpgradeValue(TypeUpgrade type, int level)
        {
            switch (type)
            {
                case TypeUpgrade.Greed:
                    return 1 + 0.25 * level;
                case TypeUpgrade.HolyStrike:
                    return 300 * Math.Pow(0.9, level);
                case TypeUpgrade.CriticalDamage:
                    return 2 + 0.25 * level;
                case TypeUpgrade.PowerTap:
                default:
                    return 1 + 0.5 * level;
            }
        }

        public static double GetUpgradePrice(TypeUpgrade type, int level) => (type == TypeUpgrade.HolyStrike ? 100 : 50) * Math.Pow(1.8, level);
    }
}
