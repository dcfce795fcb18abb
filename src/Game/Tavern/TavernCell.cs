/*
 * One slot of the tavern grid. It holds at most one pooled unit under placeForItem, shows a
 * reserved marker and a random beer decoration, and passes pointer input to its wrapper. Init and
 * SetVisualData number, place and size the cell. FillCell takes a unit from the pool, and
 * ClearCell gives it back by deactivating it. ContainsPoint answers drop tests against the cell's
 * full bounds.
 */
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;
using Game.Tavern.InteractiveLogics;
using Game.Units;
using UnityEngine;

namespace Game.Tavern
{
    public class TavernCell : MonoBehaviour
    {
        [SerializeField] private TavernCellInteractiveLogicWrapper interactiveLogicOfTavernCell;
        [SerializeField] private Transform                         placeForItem;
        [SerializeField] private GameObject                        beer;
        [SerializeField] private GameObject                        reservedItem;
        

        private Unit                    actualUnit;
        private int                     index;
        
        
        /// <summary>
        /// It used only in method ContainsPoint.
        /// </summary>
        private Bounds                  boundsOfCell;

        public void Init(int index)
        {
            this.index = index;
            interactiveLogicOfTavernCell.Init();
            // About three cells in ten show beer, chosen anew at each Init.
            beer.SetActive(Random.value<0.3f);
            transform.localScale = new Vector3(1,1,1);
        }

        public void SetReservedState(bool value)
        {
            reservedItem.SetActive(value);
        }

        public int GetIndex
        {
            get { return index; }
        }

        public void SetVisualData(Vector3 position, Vector2 sizeCell)
        {
            transform.position = position;
            // The clickable collider is 70 percent of the cell width, while the drop bounds below
            // keep the full size.
            interactiveLogicOfTavernCell.SetNewSize(new Vector2(sizeCell.x*0.7f, sizeCell.y));
            // z is set to zero because the bounds have no depth, and 2D points passed to
            // ContainsPoint have z 0.
            boundsOfCell = new Bounds(transform.position.SetZ(0), sizeCell);
            
        }

        public bool ContainsPoint(Vector2 point)
        {
            return boundsOfCell.Contains(point);
        }

        public bool IsEmpty
        {
            get { return actualUnit == null; }
        }

        public Unit GetActualUnit
        {
            
            
            get
            {
                return IsEmpty ? null : actualUnit;
            }
        }

        public void FillCell(System.Func<TypeGameUnit, Transform, Unit> getUnitFromPool, GameUnitData data)
        {
            // The cell's unit is not cleared here, so callers clear the cell before refilling it.
            actualUnit = getUnitFromPool.Invoke(data.GetTypeGameUnit, placeForItem);
            actualUnit.Init(data);
        }

        public void SetInteractiveLogic(IInteractiveLogic interactiveLogic)
        {
            interactiveLogicOfTavernCell.SetNewInteractiveLogic(interactiveLogic);
        }

        public void ClearCell()
        {
            // The logic is dropped even for an empty cell, so input stops at once. An occupied
            // cell then clears its unit, deactivates it so it returns to the pool, and hides the
            // reserved marker.
            interactiveLogicOfTavernCell.StopLogic();
            
            if (IsEmpty)
            {
                return;
            }
            
            actualUnit.ClearUnit();
            actualUnit.gameObject.SetActive(false);
            actualUnit = null;

            SetReservedState(false);
        }
    }
}
