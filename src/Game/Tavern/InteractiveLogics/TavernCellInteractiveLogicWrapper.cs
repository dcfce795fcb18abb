/*
 * Component on a tavern cell that receives Unity pointer click and drag events and forwards each
 * to the current IInteractiveLogic. With no logic set, or after StopLogic, every event is ignored,
 * so a cell can be emptied or refilled without unhooking it from the event system. Init must run
 * before SetNewSize, since it looks up the collider that SetNewSize resizes.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Tavern.InteractiveLogics
{
    public class TavernCellInteractiveLogicWrapper : MonoBehaviour,
        IPointerClickHandler,
        IBeginDragHandler,
        IDragHandler, 
        IEndDragHandler
    {
        private IInteractiveLogic    interactiveLogic;
        private BoxCollider2D        boxCollider;
        
        public void Init()
        {
            // Takes the first BoxCollider2D on this object or its children.
            boxCollider = GetComponentInChildren<BoxCollider2D>();
            
        }

        public void SetNewSize(Vector2 newSize)
        {
            boxCollider.size = newSize;
        }

        /// <summary>
        /// Null is allowed and has the same effect as StopLogic.
        /// </summary>
        public void SetNewInteractiveLogic([CanBeNull] IInteractiveLogic interactiveLogic)
        {
            this.interactiveLogic = interactiveLogic;
        }
        
        
        
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactiveLogic == null)
                return;
            
            
            interactiveLogic.OnClick(eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (interactiveLogic == null)
                return;

            
            interactiveLogic.OnStartDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (interactiveLogic == null)
                return;
            
            interactiveLogic.OnDragProcess(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (interactiveLogic == null)
                return;
            
            interactiveLogic.OnEndDrag(eventData);
        }

        public void StopLogic()
        {
            interactiveLogic = null;
        }
    }
}
