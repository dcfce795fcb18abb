/*
 * Shows a drag from the second tavern cell onto the first. The hand flies to cell2, then slides
 * between the two cells' screen positions until any tavern refresh tears it down and finishes the
 * tutorial. Unlike the other scenarios, it returns true and starts at once instead of waiting for
 * an event.
 */
using System;
using CoreScripts.PlayerData;
using DG.Tweening;
using Game;
using Game.Tavern;
using Tutorial.Enums;
using UnityEngine;

namespace Tutorial.Scenarios
{
    public class MergeHeroScenario : BaseTutorialScenario
    {
        [SerializeField] private TavernCell cell1;
        [SerializeField] private TavernCell cell2;

        public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.MergeHero;
        public override bool TryToActivateTutorialScenario()
        {
            // A hand that is already visible, for example one left active by another scenario,
            // flies from where it stands; only a hidden hand is first placed off-screen.
            if (!tutorialHand.gameObject.activeSelf)
            {
                tutorialHand.gameObject.SetActive(true);
                tutorialHand.transform.position = tutorialHand.GetFarPosition();
            }
            
            cell2.gameObject.tag = "Tappable";
            
            tutorialHand.Move(cell2.transform.position, 1f, onComplete: HandAboveCell2);
            
            PlayerData.DataResources.TavernRefreshedEvent += MergeHandler;

            return true;
        }

        public void HandAboveCell2()
        {
            tutorialHand.StopMove();
            
            Func<Vector3> getFirstPosition = () => Camera.main.WorldToScreenPoint(cell2.transform.position);
            Func<Vector3> getSecondPosition = () => Camera.main.WorldToScreenPoint(cell1.transform.position);
                
            tutorialHand.StartSliding(getFirstPosition, getSecondPosition);
        }

        public void MergeHandler()
        {
            PlayerData.DataResources.TavernRefreshedEvent -= MergeHandler;
            
            // StopMove runs first, so a refresh arriving mid-flight kills the tween before
            // HandAboveCell2 can start sliding.
            tutorialHand.StopMove();
            tutorialHand.StopSliding();
            
            tutorialHand.gameObject.SetActive(false);

            cell2.gameObject.tag = "Untagged";
            
            FinishTutorial();
        }
    }
}
