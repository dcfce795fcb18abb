/*
 * Wraps a saved list of creature collection items and appends an item only when no entry with that
 * id exists yet, raising NewHeroOpenedEvent with the id of each new entry. The constructor seeds
 * id 0 before it attaches the analytics handler, so that seed entry raises no event; any
 * subscriber attached later, such as the user-path wrapper, hears only ids added after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other
{
    public class CreatureCollectionWrapper : IDisposable
    {
        private List<CreatureCollectionItem> creatureCollectionList;
        
        public CreatureCollectionWrapper(List<CreatureCollectionItem> creatureCollectionList)
        {
            this.creatureCollectionList = creatureCollectionList;
            TryAddCreatureToCollection(0);
            NewHeroOpenedEvent += AnaliticsScripts.Analitics.HeroWasOpened;
        }
        
        public event Action<int> NewHeroOpenedEvent;

        /// <summary>
        /// Returns early for an id that is already listed; otherwise it appends a new item and then
        /// notifies subscribers with that id.
        /// </summary>
        public void TryAddCreatureToCollection(int idHero)
        {
            if(IsCreatureInCollection(idHero))return;
            
            creatureCollectionList.Add(new CreatureCollectionItem(idHero));
            if (NewHeroOpenedEvent == null) return;
            NewHeroOpenedEvent(idHero);
        }

        /// <summary>
        /// Builds a new list on each read, so adding or removing entries in the result does not
        /// change the saved list.
        /// </summary>
        public List<CreatureCollectionItem> GetCreatureCollectionItems => creatureCollectionList.ToList();

        public int GetNumberOfCreaturesInColletion => creatureCollectionList.Count;
        
        public bool IsCreatureInCollection(int idCreature) => creatureCollectionList.Exists((x) => x.IdCreature == idCreature);

        /// <summary>
        /// Yields the default value of CreatureCollectionItem when no entry has that id.
        /// </summary>
        public CreatureCollectionItem GetCreatureCollectionItem(int idCreature) => creatureCollectionList.Find((x) => x.IdCreature == idCreature);

        public void Dispose()
        {
            creatureCollectionList = null;
        }
    }
}
