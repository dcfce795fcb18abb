/*
 * Input logic for a tavern cell that holds a crate. A click forwards the cell to the click
 * callback, and drag events do nothing. The constructor reads the crate from the cell, so the cell
 * must already hold a HeroCrate, and it puts the crate into its tavern display state.
 */
using System;
using Game.Enums;
using Game.Units;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Tavern.InteractiveLogics
{
    public class CrateInteractiveLogic : IInteractiveLogic
    {
        private TavernCell                           actualCell;
        private HeroCrate                            crate;
        private Action<TavernCell>                   onClickCallBack;
        private Action<TavernCell, Vector2>          onEndDragCallback;
        private Func<TypeGameUnit, Transform, Unit>  getUnitFromPool;

        public CrateInteractiveLogic(TavernCell tavernCell, 
            [NotNull] Func<TypeGameUnit, Transform, Unit> getUnitFromPool,
            [NotNull] Action<TavernCell> onClickCallBack)
        {
            actualCell      = tavernCell;
            this.getUnitFromPool  = getUnitFromPool;
            this.onClickCallBack = onClickCallBack;
            
            crate = actualCell.GetActualUnit as HeroCrate;

            crate.SetTavernState();
        }
        
        public void OnClick(PointerEventData data)
        {
            // Whatever the click does is decided by the callback; TavernController passes its
            // CheckClickCell.
            onClickCallBack.Invoke(actualCell);
        }

        public void OnDragProcess(PointerEventData data)
        {
        }

        public void OnEndDrag(PointerEventData data)
        {
        }

        public void OnStartDrag(PointerEventData data)
        {
        }

        
    }
}
