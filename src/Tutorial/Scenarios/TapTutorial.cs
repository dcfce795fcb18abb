/*
 * Runs a tutorial that moves a hand from a far point to just above the enemy and then clicks
 * there. It ends when the player taps the enemy, which is tagged as the tap target during this
 * step.
 */
using Game.Battle;
using UnityEngine;

namespace Tutorial.Scenarios
{
    public class TapTutorial : BaseTutorialScenario
    {
        [SerializeField]
        private BattleController battleController;
        [SerializeField]
        private EnemyController enemyController;

        public override Enums.TypeTutorialScenario GetTypeTutorialScenario
        {
            get => Enums.TypeTutorialScenario.Tap;
        }

        public override bool TryToActivateTutorialScenario()
        {
            // Calls the base start directly and reports true, so the controller marks this
            // scenario as started right away.
            base.StartTutorial();

            tutorialHand.gameObject.SetActive(true);
            tutorialHand.transform.position = tutorialHand.GetFarPosition();
            tutorialHand.Move(enemyController.GetEnemyPosition() + Vector3.up, 1, true, () =>
            {
                tutorialHand.Clicking(-1, 2f, null);
            });

            enemyController.GetEnemy().transform.tag = "Tappable";
            battleController.PlayerTapEvent += Finish;
            return true;
        }

        private void Finish()
        {
            // Unsubscribing first means later taps cannot finish the scenario again.
            battleController.PlayerTapEvent -= Finish;
            tutorialHand.StopClicking();
            tutorialHand.gameObject.SetActive(false);
            enemyController.GetEnemy().transform.tag = "Untagged";
            FinishTutorial();
        }
    }
}
