/*
 * Keeps the on-screen party in step with the saved battle party: Init spawns a hero for each
 * filled party place, and adding or removing a hero changes the saved data and the spawned units
 * together. A party position counts as free while its GameObject is inactive, which is how adding
 * and removing share slots. Damage and health are read from saved battle data, not from the
 * spawned units.
 */
using System;
using System.Collections.Generic;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using DG.Tweening;
using Game.Enums;
using Game.Units;
using UnityEngine;

namespace Game.Battle
{
    public class PartyController : MonoBehaviour, IBattleSide
    {
        [SerializeField] private Transform[] partyPositions;
        [SerializeField] private SpriteRenderer[] partyShadows;

        private List<UnitHero> partyList = new List<UnitHero>();
        /// <summary>
        /// Set by Init and called with a hero's unit type and the free party position; the result
        /// is cast to UnitHero.
        /// </summary>
        protected Func<TypeGameUnit, Transform, Units.Unit> GetUnitFromPool;


        public void Init([JetBrains.Annotations.NotNull] Func<Enums.TypeGameUnit, UnityEngine.Transform, Unit> getUnitFromPool)
        {
            GetUnitFromPool = getUnitFromPool;

            for (var i = 0; i < partyPositions.Length; i++)
            {
                partyPositions[i].gameObject.SetActive(false);
            }

            // Reads party places 0 to 9; empty places come back null and are skipped.
            for (int i = 0; i < 10; i++)
            {
                HeroGameUnitData heroGameUnitDataFromPartyPlace =
                    PlayerData.DataBattle.GetHeroGameUnitDataFromPartyPlace(i);

                if (heroGameUnitDataFromPartyPlace != null)
                {
                    AddToPartyList(heroGameUnitDataFromPartyPlace);
                }
            }
        }

        public bool TryAddHeroToParty(HeroGameUnitData heroData)
        {
            if (PlayerData.DataBattle.IsPartyLocked())
                return false;

            if (!PlayerData.DataBattle.IsThereAFreePlaceInTheParty)
                return false;

            // The hero is marked busy and saved to the party before its unit is spawned; if either
            // check above fails, nothing changes.
            heroData.IsBusy = true;
            PlayerData.DataBattle.AddHeroToParty(heroData);
            AddToPartyList(heroData);

            return true;
        }

        private void AddToPartyList(HeroGameUnitData heroData)
        {
            for (int i = 0; i < partyPositions.Length; i++)
            {
                // Takes the first inactive slot; if every slot is active, the loop ends and no
                // unit is spawned or listed.
                if (!partyPositions[i].gameObject.activeSelf)
                {
                    partyPositions[i].gameObject.SetActive(true);
                    var hero = GetUnitFromPool(heroData.GetTypeGameUnit, partyPositions[i]) as UnitHero;
                    hero.Init(heroData);
                    hero.SetBattleState();
                    partyList.Add(hero);

                    break;
                }
            }
        }

        public UnitHero GetHero(uint id)
        {
            for (int i = 0; i < partyList.Count; i++)
            {
                if (((HeroGameUnitData) partyList[i].GetGameUnitData).GetUniqId == id)
                    return partyList[i];
            }

            // When no spawned hero has the id, the saved party places are fixed up and null is
            // returned.
            PlayerData.DataBattle.FixPartyPlace();
            return null;
        }

        public bool RemoveHeroFromParty(HeroGameUnitData heroData)
        {
            if (PlayerData.DataBattle.IsPartyLocked())
                return false;

            UnitHero unitHero = null;

            for (int i = 0; i < partyList.Count; i++)
            {
                if (partyList[i].GetGameUnitData != heroData)
                    continue;

                unitHero = partyList[i];
                break;
            }

            // A hero that was never spawned still counts as removed, so MergeHeroes can go on with
            // heroes that are not in the party.
            if (unitHero == null)
                return true;

            partyList.Remove(unitHero);

            heroData.IsBusy = false;
            PlayerData.DataBattle.RemoveHeroFromParty(heroData);

            unitHero.ClearUnit();
            unitHero.transform.parent.gameObject.SetActive(false);
            unitHero.gameObject.SetActive(false);
            return true;
        }

        public double GetForceOfDamage => PlayerData.DataBattle.GetDamageOfParty;
        public double GetHealth => PlayerData.DataBattle.GetHealthOfParty;

        public void Heal(float percent)
        {
        }

        public double SelfHeal()
        {
            return 0;
        }

        public void SetDamage(double damage)
        {
        }

        public void AnimatePartyLeaving()
        {
            for (int i = 0; i < partyList.Count; i++)
            {
                var unit = partyList[i];

                // Each hero starts 0.3 s after the previous one: with i = 2 it starts running at
                // 0.6 s, reaches x = 1 at 1.1 s and is hidden after the y move at 1.4 s.
                DOVirtual.DelayedCall(i * 0.3f, () =>
                {
                    unit.SetRunState(true);
                });

                unit.transform.DOMoveX(1, 0.5f).SetDelay(i * 0.3f);
                unit.transform.DOMoveY(1.86f, 0.3f).SetDelay(i * 0.3f + 0.5f).OnComplete(() =>
                {
                    unit.SetRunState(false);
                    unit.gameObject.SetActive(false);
                });

                // Shadows are indexed by list position, so partyShadows needs at least as many
                // entries as partyList.
                partyShadows[i].enabled = false;
            }
        }

        public void AnimatePartyEntering()
        {
            for (int i = 0; i < partyList.Count; i++)
            {
                partyList[i].gameObject.SetActive(true);
                partyList[i].SetBattleState();
                // A zero local position puts the hero back on its parent, undoing the world moves
                // made while leaving.
                partyList[i].transform.localPosition = Vector3.zero;
                partyShadows[i].enabled = true;
            }
        }

        public bool IsReadyToBattle => true;
    }
}
