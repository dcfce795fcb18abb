/*
 * Exposes three milestone flags from the saved user path, lets callers set each one, and raises
 * UserPathStateChangedEvent after every change. HeroWasOpenedHandler matches the creature
 * collection's event signature and sets the third-level-hero flag only for hero id 2.
 */
using System;
using CoreScripts.PlayerData.SaveModels.PlayerDatas;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other
{
    public class UserPathDataWrapper : IDisposable
    {
        private UserPathData userPathData;
        
        public UserPathDataWrapper(UserPathData userPathData)
        {
            this.userPathData = userPathData;
        }
        public event Action UserPathStateChangedEvent;

        public bool DidPlayerGetTheHeroOf3ThLevel => userPathData.HeroOf3ThLevelIsGotten;
        public bool IsFirstSendingToBattleComplite => userPathData.IsFirstSendingToBattleComplite;
        public bool IsTheFirstBossKilled => userPathData.IsTheFirstBossKilled;

        /// <summary>
        /// Every setter calls this so listeners hear about each change; nothing is invoked while
        /// there are no subscribers.
        /// </summary>
        private void Refresh()
        {
            if(UserPathStateChangedEvent == null)return;
            UserPathStateChangedEvent.Invoke();
        }
        
        public void HeroWasOpenedHandler(int idHero)
        {
            // Only id 2 counts; any other opened hero leaves the flag unchanged and raises no
            // event.
            if (idHero != 2) return;
            userPathData.HeroOf3ThLevelIsGotten = true;
            Refresh();
        }

        public void FirstSendingToBattleIsComplite()
        {
            userPathData.IsFirstSendingToBattleComplite = true;
            Refresh();
        }

        public void FirstBossIsKilled()
        {
            userPathData.IsTheFirstBossKilled = true;
            Refresh();
        }
        public void Dispose()
        {
        }
    }
}
