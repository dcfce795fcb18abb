/*
 * Starts the quick-buy tutorial as soon as coins reach the price of hero 0, checking on every
 * money change whatever the currency. The hand flies in from off-screen to the quick-buy button
 * and clicks there. The tutorial finishes on a tavern refresh that arrives while the
 * quick-purchase counter reads zero.
 */
using CoreScripts;
using CoreScripts.PlayerData;
using DG.Tweening;
using Game.Enums;
using Tutorial.Enums;
using UnityEngine;

namespace Tutorial.Scenarios
{
    public class BuyHeroScenario : BaseTutorialScenario
    {
        [SerializeField] private GameObject QuickBuyHeroButton;

        public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.BuyHero;

        public override bool TryToActivateTutorialScenario()
        {
            PlayerData.DataResources.ChangedMoneyValue += CheckMoney;

            return false;
        }

        private void CheckMoney(TypeMoney typeMoney)
        {
            if (PlayerData.DataResources.Coins < Balance.GetPriceHero(0))
            {
                return;
            }
            
            PlayerData.DataResources.ChangedMoneyValue -= CheckMoney;
            
            StartTutorial();

            QuickBuyHeroButton.transform.tag = "Tappable";
            
            tutorialHand.gameObject.SetActive(true);
            tutorialHand.transform.position = Vector3.zero;
            tutorialHand.transform.position = tutorialHand.GetFarPosition();
            tutorialHand.Move(
                QuickBuyHeroButton.transform.position,
                1f,
                onComplete: () => tutorialHand.Clicking(-1, 2f));
            
            PlayerData.DataResources.TavernRefreshedEvent += CheckTavern;
        }

        /// <summary>
        /// Refreshes with a nonzero counter are ignored, and the handler stays subscribed. The hand
        /// object is left active; MergeHeroScenario repositions only a hidden hand, so its fly-in
        /// would start from here.
        /// </summary>
        private void CheckTavern()
        {
            if (PlayerData.DataStatistic.NumberOfQuickHeroPurchases != 0)
            {
                return;
            }

            PlayerData.DataResources.TavernRefreshedEvent -= CheckTavern;
            
            QuickBuyHeroButton.transform.tag = "Untagged";
            
            tutorialHand.StopClicking();
            
            FinishTutorial();
        }
    }
}
