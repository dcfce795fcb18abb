/*
 * Waits for player data to finish loading, then initializes the game scene's controllers in
 * dependency order and starts analytics and session statistics. It also saves when the app loses
 * focus and manages a reminder notification across pause and resume.
 */
using System;
using CoreScripts.PlayerData;
using Game.Battle.FX;
using UI;
using UnityEngine;
using Dordevel.Time_Management.Core;

namespace Game.Controllers
{
    public class MainGameController : MonoBehaviour
    {
        [SerializeField] private Texture2D notificationIcoTexture2D;

        [SerializeField] private PoolOfUnits poolOfUnits;
        [SerializeField] private MergeController mergeController;
        [SerializeField] private Tavern.TavernController tavernController;
        [SerializeField] private Battle.BattleController battleController;
        [SerializeField] private GameSceneUIController gameSceneUIController;
        [SerializeField] private GameController gameController;
        [SerializeField] private Tutorial.TutorialController tutorialController;


        private void Start()
        {
            // Init runs only when PlayerDataInitedEvent fires, not in Start itself.
            PlayerData.PlayerDataInitedEvent += Init;
        }

        private void Init()
        {
            // The unit pool comes first because battle and tavern both take its GetUnit; battle
            // comes before tavern because the tavern is handed the battle's party controller.
            poolOfUnits.Init();
            battleController.Init(poolOfUnits.GetUnit);
            mergeController.Init();

            PlayerData.DataResources.TavernRefreshedEvent += tavernController.Refresh;
            tavernController.Init(poolOfUnits.GetUnit, battleController.GetPartyController, mergeController.TryMerge);
            // Refresh is subscribed for later refresh events and also called once, so the tavern
            // shows its current state now.
            tavernController.Refresh();
            tutorialController.Init();
            gameSceneUIController.Init();
            // The UI is initialized before GameController, which receives the UI's popup
            // controller.
            gameController.Init(gameSceneUIController.GetPopupController);
            new GameObject("CounterOfSeconds").AddComponent<Tools.CounterOfSecond>().Init();
            new Tools.ForEditor.TestOnMobileController().GenerateTestButton();
            AnaliticsScripts.Analitics.SessionStart();
            PlayerData.DataStatistic.NewSession();
        }

        public void OnApplicationFocus(bool focus)
        {
            if (!focus)
            {
                PlayerData.Save();
                return;
            }
        }

        private void OnApplicationPause(bool pause)
        {
            int timeUntillNotification = 14400; //4 часа

            // On resume, any pending notifications are cancelled; a failure there is caught and
            // ignored.
            if (!pause)
            {
                try
                {
                    LocalNotification.CancelAllNotifications();
                }
                catch (Exception e)
                {
                }

                return;
            }

            try
            {
                // While any tutorial scenario is unfinished, no reminder is scheduled; otherwise
                // pending ones are replaced by a single one with id 0.
                if (!Tutorial.TutorialController.AreTheAllTutorialScenariosPassed())
                    return;

                LocalNotification.CancelAllNotifications();
                LocalNotification.SendNotification(0, timeUntillNotification,
                    "A new sword!",
                    "A new epic sword is ready!\nGo back to the game ant take it!",
                    LocalNotification.AndroidSmallIcon.Chest,
                    notificationIcoTexture2D,
                    "Blacksmith",
                    true);
            }
            catch (Exception e)
            {
            }
        }
    }
}
