using Tools.InputModule.Enums;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tools.InputModule
{
    /// <summary>
    /// The scene's input module. In OnlyTappable mode a gesture reaches its handlers only when it
    /// begins on an object tagged "Tappable" or inside one; a drag begun there may end anywhere.
    /// </summary>
    public class MyStandaloneInputModule : StandaloneInputModule
    {
        private TypeTapMode tapMode = TypeTapMode.CanTapEverything;

        public void SetTapMode(TypeTapMode mode) => tapMode = mode;

        protected override void ProcessGesture(PointerEventData pointerEvent)
        {
            if (tapMode == TypeTapMode.OnlyTappable && !IsInsideTappable(pointerEvent.pointerPressRaycast.gameObject)) return;

            base.ProcessGesture(pointerEvent);
        }

        private static bool IsInsideTappable(GameObject target)
        {
            for (Transform current = target == null ? null : target.transform; current != null; current = current.parent)
            {
                if (current.tag == "Tappable") return true;
            }

            return false;
        }
    }
}
