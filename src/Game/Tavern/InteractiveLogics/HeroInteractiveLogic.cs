/*
 * Input logic for a tavern cell that holds a hero. A click reports the cell to the controller.
 * Unless the party is locked, a drag takes a second unit of the same type from the pool and shows
 * it enlarged under the pointer. On release, the copy goes back to the pool and the cell is
 * reported together with the world-space release point. dragableHero is non-null only between a
 * started drag and its finish, so StepOfDrag and FinishDrag skip when there is no copy.
 */
using System;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;
using Game.Units;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Tavern.InteractiveLogics
{
    public class HeroInteractiveLogic : IInteractiveLogic
    {
        private TavernCell                           actualCell;
        private UnitHero                             hero;
        private UnitHero                             dragableHero;
        private Action<TavernCell>                   onClickCallBack;
        private Action<TavernCell, Vector2>          onEndDragCallback;
        private Func<TypeGameUnit, Transform, Unit>  getUnitFromPool;

        public HeroInteractiveLogic(TavernCell tavernCell, 
            [NotNull] Func<TypeGameUnit, Transform, Unit> getUnitFromPool,
            [NotNull] Action<TavernCell> onClickCallBack,
            [NotNull] Action<TavernCell, Vector2> onEndDragCallback)
        {
            actualCell      = tavernCell;
            this.getUnitFromPool  = getUnitFromPool;
            this.onClickCallBack = onClickCallBack;
            this.onEndDragCallback = onEndDragCallback;
            
            hero = actualCell.GetActualUnit as UnitHero;

            hero.SetTavernState();

            // The reserved marker mirrors whether the hero is busy.
            tavernCell.SetReservedState(hero.IsBusy);
        }
        
        public void OnClick(PointerEventData data)
        {
            onClickCallBack.Invoke(actualCell);
            
            // A click also ends any drag still in progress, so a drag copy is not left active.
            FinishDrag(data);
        }

        public void OnStartDrag(PointerEventData data)
        {
            if (PlayerData.DataBattle.IsPartyLocked())
            {
                return;
            }
            
            // With a null parent the pooled copy sits at the scene root, and it is initialised
            // with the original hero's data.
            dragableHero = getUnitFromPool.Invoke(hero.GetTypeGameUnit, null) as UnitHero;
            dragableHero.Init(hero.GetGameUnitData);
            // lossyScale is the original's world scale; the copy has no parent, so its local scale
            // is its world scale and it appears one and a half times larger.
            dragableHero.transform.localScale = hero.transform.lossyScale * 1.5f;

            StepOfDrag(data);
        }

        public void OnDragProcess(PointerEventData data)
        {
            StepOfDrag(data);
        }

        public void OnEndDrag(PointerEventData data)
        {
            FinishDrag(data);
        }

        private void FinishDrag(PointerEventData data)
        {
            if (dragableHero == null)
            {
                return;
            }
            
            hero.SetTavernState();
            // Clearing and deactivating hands the copy back to the pool, which treats inactive
            // units as free.
            dragableHero.ClearUnit();
            dragableHero.gameObject.SetActive(false);
            dragableHero = null;

            // The z of 1 is the distance from the camera passed to ScreenToWorldPoint.
            onEndDragCallback.Invoke(actualCell, Camera.main.ScreenToWorldPoint(new Vector3(data.position.x, data.position.y, 1)));
        }

        private void StepOfDrag(PointerEventData data)
        {
            if (dragableHero == null)
            {
                return;
            }
            
            // The copy is drawn 0.6 units below the pointer.
            dragableHero.transform.position =  Camera.main.ScreenToWorldPoint(new Vector3(data.position.x, data.position.y, 1)) +
                                               Vector3.down * 0.6f;
        }
    }
}
