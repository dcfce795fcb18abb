using System;
using Tutorial.Enums;

namespace Tutorial.Scenarios
{
    /// <summary>
    /// A tutorial step that TutorialController starts and hears finish.
    /// </summary>
    public interface ITutorialScenario
    {
        TypeTutorialScenario GetTypeTutorialScenario { get; }

        bool TryToActivateTutorialScenario();

        event Action<ITutorialScenario> TutorialScenarioStartedEvent;

        event Action<ITutorialScenario> TutorialScenarioFinishedEvent;
    }
}
