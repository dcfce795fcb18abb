/*
 * Runs a tutorial that waits until the tavern holds two heroes of the same level, one busy and one
 * free. It then shows a hand tapping the busy hero's cell, and afterwards a hand sliding from that
 * cell to the free hero's cell. Activation only subscribes to popup-count and tavern-refresh
 * events, schedules one short delayed check and reports false. Every check runs the same search,
 * and once a pair is found it unsubscribes and starts. The steps then chain through events: a
 * change in party damage, then the next tavern refresh, which ends the tutorial.
 */
using System.Linq;
using Game.Tavern;
using UI.Popups.Core;
using CoreScripts.PlayerData;
using Game.Enums;
using UnityEngine;
using System;
using CoreScripts.PlayerData.SaveModels.GameItems;
using DG.Tweening;

namespace Tutorial.Scenarios
{
    public class RevertHeroScenario : BaseTutorialScenario
    {
        [SerializeField]
        private TavernController tavernController;

        /// <summary>
        /// Cells found by the start search; cellBusy stays null until a pair is found, and the
        /// later steps read both.
        /// </summary>
        private TavernCell cellBusy;
        private TavernCell cellUnbusy;

        public override Enums.TypeTutorialScenario GetTypeTutorialScenario
        {
            get => Enums.TypeTutorialScenario.RevertHero;
        }

        public override bool TryToActivateTutorialScenario()
        {
            BasePopup.NumberOfPopupsChangedEvent += CheckConditionsForStart;
            PlayerData.DataResources.TavernRefreshedEvent += CheckConditionsForStart;
            // The delayed check covers conditions that already hold when no event fires; the true
            // argument makes DOTween ignore time scale. Returning false leaves the controller's
            // active scenario at None until this scenario starts itself.
            DOVirtual.DelayedCall(0.2f, WaitAMoment, true);
            return false;
        }

        public void WaitAMoment()
        {
            CheckConditionsForStart();
        }

        /// <summary>
        /// Popup-count overload: it goes on only when the count has dropped to zero, for example
        /// when the last popup closes.
        /// </summary>
        private void CheckConditionsForStart(int value)
        {
            if (value != 0) return;

            CheckConditionsForStart();
        }

        private void CheckConditionsForStart()
        {
            // Never starts over another tutorial or while any popup is open; a later event retries
            // the check.
            if (TutorialController.IsTutorialActive()) return;
            if (BasePopup.GetCountPopups != 0) return;

            var heroPlaces = PlayerData.DataResources.GetAllTavernPlacesWithUnits(TypeGameUnit.Hero);

            // Groups heroes by level, keeps only levels with at least two heroes and tries the
            // highest level first.
            var heroGroups = heroPlaces
                .GroupBy(x => (x.UnitData as HeroGameUnitData).GetLevel)
                .Where(x => x.Count() >= 2)
                .OrderByDescending(x => x.Key)
                .ToArray();

            if (heroGroups.Length == 0) return;

            // Takes the first group that holds both a busy and a free hero. For example, a level 5
            // group with two busy heroes is skipped, and a level 3 group with one busy and one
            // free hero is chosen.
            for (int i = 0; i < heroGroups.Length; i++)
            {
                var heroes = heroGroups[i].ToArray();

                var busyHero = heroes.FirstOrDefault(x => (x.UnitData as HeroGameUnitData).IsBusy);
                if (busyHero == null) continue;

                var freeHero = heroes.FirstOrDefault(x => !(x.UnitData as HeroGameUnitData).IsBusy);
                if (freeHero == null) continue;

                cellBusy = tavernController.GetTavernCellByUnit(busyHero.UnitData);
                cellUnbusy = tavernController.GetTavernCellByUnit(freeHero.UnitData);
                break;
            }

            if (cellBusy == null) return;

            // Unsubscribing before the start keeps later events from running the search again
            // while the tutorial is running.
            BasePopup.NumberOfPopupsChangedEvent -= CheckConditionsForStart;
            PlayerData.DataResources.TavernRefreshedEvent -= CheckConditionsForStart;
            StartTutorial();
        }

        protected override void StartTutorial()
        {
            base.StartTutorial();

            SetHandAboveBusyCell();
        }


        private void SetHandAboveBusyCell()
        {
            // The tag marks this cell as the tap target while the controller's OnlyTappable mode
            // is on.
            cellBusy.gameObject.tag = "Tappable";
            tutorialHand.gameObject.SetActive(true);
            tutorialHand.transform.position = Camera.main.WorldToScreenPoint(cellBusy.transform.position);
            tutorialHand.Clicking(-1, 1f, null);

            // A change in party damage is taken as the sign that the busy hero was tapped.
            PlayerData.DataBattle.ChangedDamageOfPartyEvent += PartyRefreshed;
        }

        private void PartyRefreshed()
        {
            PlayerData.DataBattle.ChangedDamageOfPartyEvent -= PartyRefreshed;

            tutorialHand.StopClicking();
            // The next tavern refresh is taken as the sign that the merge has happened.
            PlayerData.DataResources.TavernRefreshedEvent += MergeHandler;

            // Runs the search again to find the group holding the unit now in cellBusy, then picks
            // a different free hero of that level as the slide target.
            var heroPlaces = PlayerData.DataResources.GetAllTavernPlacesWithUnits(TypeGameUnit.Hero);

            var heroGroups = heroPlaces
                .GroupBy(x => (x.UnitData as HeroGameUnitData).GetLevel)
                .Where(x => x.Count() >= 2)
                .OrderByDescending(x => x.Key)
                .ToArray();

            for (int i = 0; i < heroGroups.Length; i++)
            {
                var heroes = heroGroups[i].ToArray();

                var busyHero = heroes.FirstOrDefault(x => x.UnitData == cellBusy.GetActualUnit.GetGameUnitData);

                if (busyHero == null) continue;

                var freeHero = heroes
                    .First(x => x.UnitData != busyHero.UnitData && !(x.UnitData as HeroGameUnitData).IsBusy);

                cellUnbusy = tavernController.GetTavernCellByUnit(freeHero.UnitData);
                break;
            }

            Vector3 handClickPosition()
            {
                return Camera.main.WorldToScreenPoint(cellBusy.transform.position);
            }

            Vector3 handMergePosition()
            {
                return Camera.main.WorldToScreenPoint(cellUnbusy.transform.position);
            }

            // The positions are passed as functions, so the hand reads them each time it calls
            // them rather than getting fixed points now.
            tutorialHand.StartSliding(handClickPosition, handMergePosition);
        }


        private void MergeHandler()
        {
            PlayerData.DataResources.TavernRefreshedEvent -= MergeHandler;

            tutorialHand.StopSliding();
            tutorialHand.gameObject.SetActive(false);
            cellBusy.gameObject.tag = "Untagged";

            FinishTutorial();
        }
    }
}
