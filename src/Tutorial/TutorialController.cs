/*
 * Coordinates the tutorial scenarios found under this object. It keeps a static instance, starts
 * the first unpassed scenario, tracks which one is active and saves progress. It also sets the
 * input module to OnlyTappable while a scenario runs and back to CanTapEverything afterwards. Init
 * must run first, because without it the static queries report false or None. A finished scenario
 * is marked as passed and the next unpassed one is tried, so scenarios run one after another in
 * child order.
 */
using CoreScripts.PlayerData;
using Tools;
using System.Linq;
using Tools.InputModule.Enums;
using UnityEngine;
using Tutorial.Scenarios;

namespace Tutorial
{
    public class TutorialController : MonoBehaviour
    {
        private static TutorialController instance;

        [SerializeField]
        private Tools.InputModule.MyStandaloneInputModule inputModule;
        [SerializeField]
        private Other.TutorialHand tutorialHand;

        private Enums.TypeTutorialScenario activeTutorialScenario;

        private Enums.TypeTutorialScenario[] allTutorialScenarios;

        private ITutorialScenario[] tutorialScenarios;

        public static bool IsTutorialStepPass(Enums.TypeTutorialScenario tutorialStep)
        {
            return PlayerData.DataProgress.IsTypeTutorialScenarioPassed(tutorialStep);
        }

        public static bool WillTutorialBeStarted()
        {
            if (instance == null) return false;
            if (AreTheAllTutorialScenariosPassed()) return false;

            // Only the first unpassed step is tried; if it cannot start, later steps are not
            // attempted and false is returned.
            foreach (var step in instance.allTutorialScenarios)
            {
                if (IsTutorialStepPass(step)) continue;

                return instance.TryStartScenario(step);
            }

            return false;
        }

        public static bool IsTutorialActive()
        {
            if (instance == null) return false;

            return instance.activeTutorialScenario != Enums.TypeTutorialScenario.None;
        }

        public static Enums.TypeTutorialScenario GetActiveTypeTutorialScenario
        {
            get
            {
                if (instance == null) return Enums.TypeTutorialScenario.None;
                return instance.activeTutorialScenario;
            }
        }

        public static bool AreTheAllTutorialScenariosPassed()
        {
            if (!instance) return false;

            // Compares the number of passed scenarios with the number found in Init; for example,
            // 3 passed of 3 means all are done.
            return PlayerData.DataProgress.GetCountPassedTutorialScenarios() == instance.allTutorialScenarios.Length;
        }

        public void Init()
        {
            instance = this;
            tutorialScenarios = GetComponentsInChildren<ITutorialScenario>();
            // The order in which GetComponentsInChildren returns the scenarios sets the tutorial
            // sequence.
            allTutorialScenarios = tutorialScenarios.Select(x => x.GetTypeTutorialScenario).ToArray();
            tutorialHand.Init();
        }

        private bool TryStartScenario(Enums.TypeTutorialScenario scenario)
        {
            var tutorial = tutorialScenarios.FirstOrDefault(x => x.GetTypeTutorialScenario == scenario);
            if (tutorial == null) return false;

            // The start handler stays subscribed when activation returns false, so such a scenario
            // can still report its start later through the event.
            tutorial.TutorialScenarioStartedEvent += TutorialScenarioStarted;
            tutorial.TutorialScenarioFinishedEvent += TutorialScenarioFinished;

            // Set before activation so that IsTutorialActive is true while the scenario checks its
            // conditions; it is cleared again if activation returns false.
            activeTutorialScenario = scenario;

            bool result = tutorial.TryToActivateTutorialScenario();
            if (!result) activeTutorialScenario = Enums.TypeTutorialScenario.None;
            else TutorialScenarioStarted(tutorial);

            return result;
        }

        private void TutorialScenarioFinished(ITutorialScenario scenario)
        {
            scenario.TutorialScenarioFinishedEvent -= TutorialScenarioFinished;
            PlayerData.DataProgress.SetTypeTutorialScenarioAsPass(scenario.GetTypeTutorialScenario);
            activeTutorialScenario = Enums.TypeTutorialScenario.None;
            PlayerData.Save(true);
            Debug.Log(scenario + " Finished!");

            inputModule.SetTapMode(TypeTapMode.CanTapEverything);

            // If scenarios are left, the next unpassed one is tried straight away.
            if (AreTheAllTutorialScenariosPassed()) return;

            WillTutorialBeStarted();
        }

        private void TutorialScenarioStarted(ITutorialScenario scenario)
        {
            // Unsubscribing makes the start handling run once, whether it is called directly or
            // through the event.
            scenario.TutorialScenarioStartedEvent -= TutorialScenarioStarted;
            PlayerData.Save(true);
            Debug.Log(scenario.ToString());
            activeTutorialScenario = scenario.GetTypeTutorialScenario;

            inputModule.SetTapMode(TypeTapMode.OnlyTappable);
        }
    }
}
