/*
 * Runs a tutorial that starts at once and points a clicking hand at the first tavern cell that
 * holds a unit. It ends when the party's damage changes, which also records the first send to
 * battle in the player's path data.
 */
using Game.Battle;
using Game.Tavern;
using CoreScripts.PlayerData;
using UnityEngine;

namespace Tutorial.Scenarios
{
    public class SendToBattleScenario : BaseTutorialScenario
    {
        [SerializeField]
        private TavernController tavern;

        [SerializeField]
        private Transform partyPlace;

        [SerializeField]
        private BattleController battleController;

        private TavernCell NotEmptyCell;

        public override Enums.TypeTutorialScenario GetTypeTutorialScenario
        {
            get => Enums.TypeTutorialScenario.SendToBattle;
        }

        public override bool TryToActivateTutorialScenario()
        {
            StartTutorial();
            return true;
        }

        protected override void StartTutorial()
        {
            base.StartTutorial();

            // The chosen cell is kept so that the same cell is tagged now and untagged at the end.
            NotEmptyCell = tavern.GetFirstNotEmptyCell();
            SetHandAboveCell1();
        }

        private void SetHandAboveCell1()
        {
            NotEmptyCell.gameObject.tag = "Tappable";
            tutorialHand.gameObject.SetActive(true);
            tutorialHand.transform.position = Camera.main.WorldToScreenPoint(NotEmptyCell.transform.position);
            tutorialHand.Clicking(-1, 2f, null);

            PlayerData.DataBattle.ChangedDamageOfPartyEvent += PartyRefreshed;
        }

        private void PartyRefreshed()
        {
            PlayerData.DataBattle.ChangedDamageOfPartyEvent -= PartyRefreshed;
            // Progress is recorded before cleanup and before FinishTutorial hands control back to
            // the controller.
            PlayerData.DataProgress.UsersPathData.FirstSendingToBattleIsComplite();

            tutorialHand.StopClicking();
            tutorialHand.gameObject.SetActive(false);
            NotEmptyCell.gameObject.tag = "Untagged";

            FinishTutorial();
        }
    }
}
