/*
 * Wraps saved progress data. It builds the user-path and creature-collection wrappers from their
 * parts of the save, hands out sequential ids for creatures and items, and records passed tutorial
 * scenarios. The constructor connects the two wrappers only while the third-level-hero flag is
 * unset, so opening hero id 2 can set that flag; once a load finds it set, the connection is
 * skipped.
 */
using CoreScripts.PlayerData.SaveModels.PlayerDatas;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas
{
    public class PlayerProgressDataWrapper : System.IDisposable
    {
        private PlayerProgressData playerProgressData;
        private CreatureCollectionWrapper creatureCollection;
        public UserPathDataWrapper UsersPathData;
        
        public PlayerProgressDataWrapper(PlayerProgressData playerProgressData)
        {
            this.playerProgressData = playerProgressData;
            UsersPathData = new UserPathDataWrapper(playerProgressData.UserPathData);
            // The collection is built, and seeds id 0, before the handler below is attached, so
            // the seed never reaches HeroWasOpenedHandler.
            creatureCollection = new CreatureCollectionWrapper(playerProgressData.CreatureCollectionList);

            if (!UsersPathData.DidPlayerGetTheHeroOf3ThLevel)
            {
                creatureCollection.NewHeroOpenedEvent += UsersPathData.HeroWasOpenedHandler;
            }
        }

        public CreatureCollectionWrapper CreatureCollection => creatureCollection;
        /// <summary>
        /// The pre-increment writes back into the save before returning, so a counter at 5 hands
        /// out 6 and stores 6. The same holds for the item counter.
        /// </summary>
        public uint GetNextUniqIndexCreature => ++playerProgressData.NewIndexCreature;
        public uint GetNextUniqIndexItem => ++playerProgressData.NewIndexItem;

        #region Tutorial
        public bool IsTypeTutorialScenarioPassed(Tutorial.Enums.TypeTutorialScenario scenario) => playerProgressData.PassedTutorialScenarios.Contains(scenario);

        public void SetTypeTutorialScenarioAsPass(Tutorial.Enums.TypeTutorialScenario scenario) => playerProgressData.PassedTutorialScenarios.Add(scenario);

        public int GetCountPassedTutorialScenarios() => playerProgressData.PassedTutorialScenarios.Count;
        #endregion
        /// <summary>
        /// Disposes the creature collection only; UsersPathData is left untouched.
        /// </summary>
        public void Dispose()
        {
            creatureCollection.Dispose();
            creatureCollection = null;
            playerProgressData = null;
        }
    }
}
