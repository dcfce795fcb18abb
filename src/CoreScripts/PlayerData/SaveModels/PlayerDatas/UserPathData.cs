/*
 * Milestone flags of the player's path, all false in a fresh save.
 */
namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    public class UserPathData
    {
        public bool HeroOf3ThLevelIsGotten;
        public bool IsFirstSendingToBattleComplite;
        public bool IsTheFirstBossKilled;
    }
}
