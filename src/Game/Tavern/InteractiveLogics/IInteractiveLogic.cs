using UnityEngine.EventSystems;

namespace Game.Tavern.InteractiveLogics
{
    /// <summary>
    /// What a tavern cell does with the taps and drags that reach it.
    /// </summary>
    public interface IInteractiveLogic
    {
        void OnClick(PointerEventData data);

        void OnStartDrag(PointerEventData data);

        void OnDragProcess(PointerEventData data);

        void OnEndDrag(PointerEventData data);
    }
}
