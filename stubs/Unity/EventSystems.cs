// Stand-in for Unity's event system (UnityEngine.EventSystems): the host's gestures reach the scene's
// EventSystem, its input module, then the handlers on the pressed object or its nearest parent that has
// one, as ExecuteEvents does. Scene loading (UnityEngine.SceneManagement) is at the end of the file.
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public bool dragging { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        private static EventSystem currentSystem;

        public static EventSystem current => currentSystem;

        private void Awake()
        {
            currentSystem = this;
        }
    }

    public abstract class BaseInputModule : MonoBehaviour
    {
    }

    public class StandaloneInputModule : BaseInputModule
    {
        /// <summary>
        /// Delivers one whole gesture of the host: a tap (down, click) or, when dragging, a drag (down,
        /// begin drag, drag, end drag) from the pressed object to where it is released.
        /// </summary>
        protected virtual void ProcessGesture(PointerEventData pointerEvent)
        {
            var pressed = pointerEvent.pointerPressRaycast.gameObject;
            Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(pointerEvent));
            if (pointerEvent.dragging)
            {
                var end = pointerEvent.position;
                pointerEvent.position = pointerEvent.pressPosition;
                Execute<IBeginDragHandler>(pressed, h => h.OnBeginDrag(pointerEvent));
                pointerEvent.position = end;
                Execute<IDragHandler>(pressed, h => h.OnDrag(pointerEvent));
                Execute<IEndDragHandler>(pressed, h => h.OnEndDrag(pointerEvent));
                return;
            }
            Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(pointerEvent));
        }

        internal void ProcessHostGesture(PointerEventData pointerEvent) => ProcessGesture(pointerEvent);

        /// <summary>
        /// Calls the handlers of the nearest object, from the target up, that has an active one.
        /// </summary>
        private static void Execute<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components
                    .Where(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.IsActiveAndEnabled)).Cast<T>().ToList();
                if (handlers.Count == 0) continue;
                foreach (var handler in handlers) EngineHost.Guard(typeof(T).Name, () => call(handler));
                return;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation
    {
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene that the host registered under that name loads at the start of the next frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            EngineHost.RequestScene(sceneName);
            return new AsyncOperation();
        }
    }
}
