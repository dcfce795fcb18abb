/*
 * Drives the twelve-cell tavern grid from the saved tavern place data. Awake builds and lays out
 * the cells, and Init must then supply the pool accessor, the party controller and the merge
 * callback before Refresh runs. Refresh makes each cell match its saved place and attaches hero or
 * crate input logic, whose callbacks come back here. Clicks toggle a hero's party membership or
 * turn a crate into a hero, and a hero dropped on a cell goes to the merge callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Battle;
using Game.Enums;
using Game.Tavern.InteractiveLogics;
using Game.Units;
using JetBrains.Annotations;
using UnityEngine;

namespace Game.Tavern
{
    /// <summary>
    /// Awake also runs in the editor, so the cells are created and laid out outside play mode too.
    /// </summary>
    [ExecuteInEditMode]
    public class TavernController : MonoBehaviour
    {
        [SerializeField] private TavernCell    prefabOfTavernCell;
        [SerializeField] private Transform     parentOfTavernCells;
        [SerializeField] private List<TavernCell>  tavernCells = new List<TavernCell>();

        protected Func<TypeGameUnit, Transform, Unit> GetUnitFromPool;
        protected Action<TavernCell, TavernCell>                        TryMerge;
        private PartyController                       partyController;

        private void Awake()
        {
            new TavernInitializer(prefabOfTavernCell, parentOfTavernCells, tavernCells).Init();
        }

        public void Init([NotNull] Func<TypeGameUnit, Transform, Unit> getUnitFromPool, PartyController partyController, Action<TavernCell, TavernCell> tryMerge)
        {
            GetUnitFromPool         = getUnitFromPool;
            this.partyController    = partyController;
            TryMerge                = tryMerge;
        }

        
        
        
        public void Refresh()
        {
            // Indexes 0 to 11 match the cells, and a null place hides its cell.
            for (int i = 0; i < 12; i++)
            {
                var tavernPlace = PlayerData.DataResources.GetTavernPlaceData(i);

                if (tavernPlace == null)
                {
                    tavernCells[i].gameObject.SetActive(false);
                    continue;
                }

                if (!tavernCells[i].gameObject.activeSelf)
                {
                    tavernCells[i].gameObject.SetActive(true);
                }
                
                if (tavernPlace.UnitData != null)
                {
                    // A cell that already shows the same data is left untouched, keeping its unit
                    // and logic.
                    if (!tavernCells[i].IsEmpty && tavernPlace.UnitData == tavernCells[i].GetActualUnit.GetGameUnitData)
                        continue;
                    
                    tavernCells[i].ClearCell();
                    tavernCells[i].FillCell(GetUnitFromPool, tavernPlace.UnitData);
                    
                    // Types other than Hero and Box get null logic, so their cell ignores input.
                    IInteractiveLogic interactiveLogic = null;
                    
                    if (tavernPlace.UnitData.GetTypeGameUnit == TypeGameUnit.Hero)
                    {
                        interactiveLogic = new HeroInteractiveLogic(tavernCells[i], GetUnitFromPool, CheckClickCell,
                            CheckEndDrag);
                    }
                    
                    if (tavernPlace.UnitData.GetTypeGameUnit == TypeGameUnit.Box)
                    {
                        interactiveLogic = new CrateInteractiveLogic(tavernCells[i], GetUnitFromPool, CheckClickCell);
                    }

                    tavernCells[i].SetInteractiveLogic(interactiveLogic);
                }
                else
                {
                    tavernCells[i].ClearCell();
                }
            }
        }

        private void CheckClickCell(TavernCell sourceCell)
        {
            switch (sourceCell.GetActualUnit.GetTypeGameUnit)
            {
                case TypeGameUnit.Box:
                    
                    var crate = sourceCell.GetActualUnit as UnitHero;
                    var crateData = (HeroGameUnitData) crate.GetGameUnitData;
                    
                    // The place is emptied and refilled with a hero of the crate's level and XP at
                    // the same index; Refresh then swaps the cell's unit and logic.
                    PlayerData.DataResources.ClearPlaceAtTheTavern(sourceCell.GetIndex);
                    PlayerData.DataResources.AddNewHeroToTavern(crateData.GetLevel, sourceCell.GetIndex, crateData.XP);
                    
                    Refresh();
                    break;
                
                case TypeGameUnit.Hero:
                    
                    var hero = sourceCell.GetActualUnit as UnitHero;
                    var heroData = sourceCell.GetActualUnit.GetGameUnitData as HeroGameUnitData;
                    // Busy heroes leave the party and free ones try to join, but only while the
                    // party is unlocked. Joining also requires the SendToBattle tutorial step to
                    // be passed or currently active.
                    if (hero.IsBusy)
                    {
                        if (!PlayerData.DataBattle.IsPartyLocked())
                        {
                            partyController.RemoveHeroFromParty(heroData);
                        }
                    }
                    else
                    {
                        if (!PlayerData.DataBattle.IsPartyLocked())
                        { 
                            if (Tutorial.TutorialController.IsTutorialStepPass(Tutorial.Enums.TypeTutorialScenario.SendToBattle) ||
                                (Tutorial.TutorialController.IsTutorialActive() && 
                                 Tutorial.TutorialController.GetActiveTypeTutorialScenario ==
                                 Tutorial.Enums.TypeTutorialScenario.SendToBattle))
                            {
                                partyController.TryAddHeroToParty(heroData);
                            }
                        }
                    }

                    // The display state and the reserved marker are refreshed from IsBusy after
                    // any party change.
                    hero.SetTavernState();
                    sourceCell.SetReservedState(hero.IsBusy);
                    
                    break;
            }
        }

        private void CheckEndDrag(TavernCell sourceCell, Vector2 pointOfEndDrag)
        {
            switch (sourceCell.GetActualUnit.GetTypeGameUnit)
            {
                case TypeGameUnit.Box:
                   break;
                
                case TypeGameUnit.Hero:
                    var hero = sourceCell.GetActualUnit as UnitHero;
                    var heroData = sourceCell.GetActualUnit.GetGameUnitData as HeroGameUnitData;

                    // Any cell whose bounds hold the drop point counts, including the source cell
                    // itself; the merge callback decides what happens then.
                    var targetCell = FindTavernCellByPoint(pointOfEndDrag);
                    if (targetCell != null)
                    {
                        hero.SetTavernState();
                        TryMerge.Invoke(sourceCell, targetCell);
                        return;
                    }

                    // When the hero is dropped outside every cell, it only gets its tavern state
                    // and marker back.
                    hero.SetTavernState();
                    sourceCell.SetReservedState(hero.IsBusy);
                    break;
            }
        }

        private TavernCell FindTavernCellByPoint(Vector2 point)
        {
            for (int i = 0; i < tavernCells.Count; i++)
            {
                if (tavernCells[i].ContainsPoint(point))
                    return tavernCells[i];
            }

            return null;
        }

        public TavernCell GetTavernCellByUnit(GameUnitData unit)
        {
            // Compares the data shown by each occupied cell and returns null when none matches.
            return tavernCells.FirstOrDefault(x => !x.IsEmpty && x.GetActualUnit.GetGameUnitData == unit);
        }

        public TavernCell GetFirstNotEmptyCell()
        {
            return tavernCells.FirstOrDefault(x => !x.IsEmpty);
        }

        /// <summary>
        /// Returns the cell of the highest-level hero that is not busy, or null when there is none.
        /// On a tie, the earlier cell wins, and the start value of -1 lets level 0 qualify.
        /// </summary>
        public TavernCell GetTheBestFreeUnit()
        {
            TavernCell resultCell = null;

            var levelOfUnit = -1;
            
            for (int i = 0; i < tavernCells.Count; i++)
            {
                if (tavernCells[i].GetActualUnit != null)
                {
                    var unit = tavernCells[i].GetActualUnit.GetGameUnitData as HeroGameUnitData;
                    if (unit != null && !unit.IsBusy)
                    {
                        if (unit.GetLevel > levelOfUnit)
                        {
                            levelOfUnit = unit.GetLevel;
                            resultCell  = tavernCells[i];
                        }
                    }
                }
            }
            
            

            return resultCell;
        }
    }
}
