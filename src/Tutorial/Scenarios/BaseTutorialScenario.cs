/*
 * Base for tutorial scenarios, holding the shared hand and the started and finished events.
 * StartTutorial and FinishTutorial each invoke their event with this scenario and then clear every
 * subscriber. A listener therefore hears each event at most once and must resubscribe to hear it
 * again.
 */
using System;
using Tutorial.Enums;
using UnityEngine;

namespace Tutorial.Scenarios
{
    public abstract class BaseTutorialScenario : MonoBehaviour, ITutorialScenario
    {
        [SerializeField] protected Other.TutorialHand tutorialHand;

        public abstract TypeTutorialScenario GetTypeTutorialScenario { get; }
        public abstract bool TryToActivateTutorialScenario();

        public event Action<ITutorialScenario> TutorialScenarioStartedEvent;
        public event Action<ITutorialScenario> TutorialScenarioFinishedEvent;

        protected virtual void FinishTutorial()
        {
            TutorialScenarioFinishedEvent?.Invoke(this);

            TutorialScenarioFinishedEvent = null;
        }
        
        protected virtual void StartTutorial()
        {
            TutorialScenarioStartedEvent?.Invoke(this);
            
            TutorialScenarioStartedEvent = null;
        }
    }
}
