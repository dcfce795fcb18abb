using System.Collections.Generic;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using Tutorial.Enums;

namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    /// <summary>
    /// Milestones, the creature collection, the unique id counters and the passed tutorial steps.
    /// </summary>
    public class PlayerProgressData
    {
        public UserPathData UserPathData = new UserPathData();
        public List<CreatureCollectionItem> CreatureCollectionList = new List<CreatureCollectionItem>();
        public uint NewIndexCreature;
        public uint NewIndexItem;
        public HashSet<TypeTutorialScenario> PassedTutorialScenarios = new HashSet<TypeTutorialScenario>();
    }
}
