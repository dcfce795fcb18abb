/*
 * Keeps the hand clicking on the quick-buy button, placed directly at its screen position, until
 * the purchase count condition is met. Start checks come from a 0.2 s delayed call and from each
 * popup-count change that reaches zero. The check that passes unsubscribes from popup changes,
 * tags the button Tappable and subscribes to tavern refreshes before calling StartTutorial.
 */
using CoreScripts.PlayerData;
using DG.Tweening;
using Tutorial.Enums;
using UI.Popups.Core;
using UnityEngine;

namespace Tutorial.Scenarios
{
    /// <summary>
    /// Waits until no other tutorial is active and no popup is open, then finishes when the
    /// quick-purchase counter has reached 2.
    /// </summary>
    public class BuyHeroTwoTimesScenario : BaseTutorialScenario
    {
        [SerializeField] private GameObject QuickBuyHeroButton;
        
        public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.BuyHeroTwoTimes;

        public override bool TryToActivateTutorialScenario()
        {
            // The delayed call gives a first check even if the popup count never changes.
            DOVirtual.DelayedCall(0.2f, () => WaitAMoment());
            
            BasePopup.NumberOfPopupsChangedEvent += CheckConditionsForStart;

            return false;
        }

        public void WaitAMoment()
        {
            CheckConditionsForStart();
        }

        /// <summary>
        /// Non-zero counts are ignored, and the subscription stays until a full check passes.
        /// </summary>
        private void CheckConditionsForStart(int value)
        {
            if (value != 0)
            {
                return;
            }

            CheckConditionsForStart();
        }
        
        private void CheckConditionsForStart()
        {
            if (TutorialController.IsTutorialActive())
            {
                return;
            }
            
            if (BasePopup.GetCountPopups != 0)
            {
                return;
            }
            
            BasePopup.NumberOfPopupsChangedEvent -= CheckConditionsForStart;
            
            QuickBuyHeroButton.transform.tag = "Tappable";
            
            tutorialHand.gameObject.SetActive(true);
            tutorialHand.transform.position = Camera.main.WorldToScreenPoint(QuickBuyHeroButton.transform.position);
            tutorialHand.Clicking(-1, 2f);
            
            PlayerData.DataResources.TavernRefreshedEvent += CheckTavern;

            StartTutorial();
        }

        /// <summary>
        /// Checked on every tavern refresh. Below 2 the handler stays subscribed; at 2 or more it
        /// resets the tag, stops and hides the hand, and finishes.
        /// </summary>
        private void CheckTavern()
        {
            if (PlayerData.DataStatistic.NumberOfQuickHeroPurchases < 2)
            {
                return;
            }

            PlayerData.DataResources.TavernRefreshedEvent -= CheckTavern;
            
            QuickBuyHeroButton.transform.tag = "Untagged";
            
            tutorialHand.StopClicking();
            
            tutorialHand.gameObject.SetActive(false);
            
            FinishTutorial();
        }
    }
}
