using System;
using CoreScripts.PlayerData;
using UI.Popups.Controllers;
using UnityEngine;
using Dordevel.Time_Management.Core;

namespace Game.Controllers
{
    public class GameController : MonoBehaviour
    {
        private GameScenePopupController gameScenePopupController;
        private Managers.AutoCollectMoneyManager moneyBox = new Managers.AutoCollectMoneyManager();


        public void Init(GameScenePopupController gameScenePopupController)
        {
            this.gameScenePopupController = gameScenePopupController;
            PlayerData.DataProgress.CreatureCollection.NewHeroOpenedEvent += gameScenePopupController.OpenNewHeroPopup;

            if (Tutorial.TutorialController.WillTutorialBeStarted())
                return;

            StartGame();

            if (!PlayerData.DataStatistic.HasSeenDiscordPopup)
            {
#if IS_MOBILE_PLATFORM
                gameScenePopupController.ShowPopupByType(Enums.TypePopup.DiscordMessage);
#endif
            }
        }

        public void StartGame()
        {
            TimeController.AddHandlerOnSynchronizedTime(GiveRewardForAbsence);
        }

        private void TimerHandler(TimerObject timer)
        {
            
        }

        public void GiveRewardForAbsence()
        {
            if (!Tutorial.TutorialController.AreTheAllTutorialScenariosPassed())
                return;

            var syncTocalTime = TimeController.Instance.GetCurrentTime();
            var timeOfLastSave = PlayerData.GetSyncTimeOfLastSave;
            double absenceTimePeriod = syncTocalTime - timeOfLastSave;

            if (TimeSynchronizer.IsTimeSyncronized)
            {
                PlayerData.GetSyncTimeOfLastSave = syncTocalTime;

                if (timeOfLastSave <= 0)
                    return;
            }

            if (!TimeSynchronizer.IsTimeSyncronized)
            {
                TimeController.Instance.HardSetSyncTime(timeOfLastSave);
                return;
            }

            if (Math.Abs(absenceTimePeriod) < 1)
            {
                return;
            }

            gameScenePopupController.OpenBlacksmithPopup();
        }
    }
}
