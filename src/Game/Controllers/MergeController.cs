/*
 * Handles dropping one tavern cell onto another: an empty target receives the unit, two heroes of
 * the same level merge into one hero a level higher at the target, and every other pairing is
 * ignored. Merging first pulls both heroes out of the party. It then updates statistics, tavern
 * places and the creature collection, and plays a short particle burst at the target.
 */
using CoreScripts.PlayerData;
using DG.Tweening;
using Game.Battle;
using Game.Enums;
using Game.Tavern;
using UnityEngine;

namespace Game.Controllers
{
    public class MergeController : MonoBehaviour
    {
        [SerializeField] private PartyController partyController;
        [SerializeField] private ParticleSystem mergeParticles;
        private ParticleSystem.EmissionModule emissionModule;

        public void Init()
        {
            emissionModule = mergeParticles.emission;
        }

        public void TryMerge(TavernCell source, TavernCell target)
        {
            if (source == target)
                return;

            if (target.IsEmpty)
            {
                Replace(source, target);
                return;
            }

            Units.Unit sourceUnit = source.GetActualUnit;
            Units.Unit targetUnit = target.GetActualUnit;

            // Units of different types never merge, and among matching types only heroes merge;
            // any other type falls through with no change.
            if (sourceUnit.GetTypeGameUnit != targetUnit.GetTypeGameUnit)
                return;

            if (sourceUnit.GetTypeGameUnit == TypeGameUnit.Hero)
                MergeHeroes(source, target);
        }

        private void Replace(TavernCell source, TavernCell target)
        {
            if (Tutorial.TutorialController.IsTutorialActive())
            {
                // During these three tutorial scenarios, units cannot be moved to empty cells.
                if (Tutorial.TutorialController.GetActiveTypeTutorialScenario == Tutorial.Enums.TypeTutorialScenario.SendToBattle ||
                    Tutorial.TutorialController.GetActiveTypeTutorialScenario == Tutorial.Enums.TypeTutorialScenario.MergeHero ||
                    Tutorial.TutorialController.GetActiveTypeTutorialScenario == Tutorial.Enums.TypeTutorialScenario.RevertHero)
                    return;
            }

            // The source place is cleared only if writing the unit to the target place succeeds,
            // so a failed write leaves the unit where it was.
            if (PlayerData.DataResources.SetUnitDataToTavernPlace(source.GetActualUnit.GetGameUnitData, target.GetIndex))
            {
                PlayerData.DataResources.SetUnitDataToTavernPlace(null, source.GetIndex);
            }
        }

        private void MergeHeroes(TavernCell source, TavernCell target)
        {
            CoreScripts.PlayerData.SaveModels.GameItems.HeroGameUnitData sourceData =
                source.GetActualUnit.GetGameUnitData as CoreScripts.PlayerData.SaveModels.GameItems.HeroGameUnitData;
            CoreScripts.PlayerData.SaveModels.GameItems.HeroGameUnitData targetData =
                target.GetActualUnit.GetGameUnitData as CoreScripts.PlayerData.SaveModels.GameItems.HeroGameUnitData;

            if (sourceData.GetLevel != targetData.GetLevel)
                return;

            // A locked party makes RemoveHeroFromParty return false, which stops the merge before
            // any tavern data changes.
            if (!partyController.RemoveHeroFromParty(targetData))
                return;

            if (!partyController.RemoveHeroFromParty(sourceData))
                return;

            PlayerData.DataStatistic.AddNumberOfHandMerges();
            // The XP passed to AddMerge is the mean of the two heroes' XP; for example, 40 and 60
            // give 50.
            PlayerData.DataResources.AddMerge((sourceData.XP + targetData.XP) / 2);

            // Example: two level 3 heroes clear the source place and put a new level 4 hero at the
            // target index, and level 4 is offered to the creature collection.
            int mergeHeroLevel = sourceData.GetLevel + 1;
            PlayerData.DataResources.ClearPlaceAtTheTavern(source.GetIndex);
            PlayerData.DataResources.AddNewHeroToTavern(mergeHeroLevel, target.GetIndex, 1);

            PlayerData.DataProgress.CreatureCollection.TryAddCreatureToCollection(mergeHeroLevel);

            var instance = Instantiate(mergeParticles, target.transform.position, Quaternion.identity);

            // Works on the spawned copy so the prefab's emission is left untouched. The burst
            // lasts 0.4 s, and each merge stops its own copy.
            var emission = instance.emission;
            emission.enabled = true;

            DOVirtual.DelayedCall(0.4f, () =>
            {
                emission.enabled = false;
            });
        }
    }
}
