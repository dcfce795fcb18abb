/*
 * Checks the tap filter of the custom standalone input module. In OnlyTappable mode, a click or
 * drag reaches a handler only if the gesture began on an object tagged Tappable or on one of its
 * children. In CanTapEverything mode, any object gets clicks. GestureLog records the pointer
 * callbacks a handler receives so the test can compare their order.
 */
using System.Collections.Generic;
using Tools.InputModule;
using Tools.InputModule.Enums;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests.Scene
{
    public class GestureLog : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public readonly List<string> Events = new List<string>();

        public void OnPointerClick(PointerEventData eventData) => Events.Add("click");

        public void OnBeginDrag(PointerEventData eventData) => Events.Add("begin");

        public void OnDrag(PointerEventData eventData)
        {
        }

        /// <summary>
        /// The drop target's name is logged so the test can see that a drag begun inside the tagged
        /// cell still ends on the untagged enemy.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData) => Events.Add("end at " + eventData.pointerCurrentRaycast.gameObject.name);
    }

    public class TapFilterTests
    {
        [Fact]
        public void OnlyTappableLetsThroughGesturesBegunOnOrInsideATaggedObject()
        {
            EngineHost.Reset();
            SceneKit.Make<Camera>("Camera").gameObject.tag = "MainCamera";
            var system = SceneKit.Make<EventSystem>("EventSystem");
            var module = system.gameObject.AddComponent<MyStandaloneInputModule>();
            var tagged = SceneKit.Make<GestureLog>("Cell");
            tagged.gameObject.tag = "Tappable";
            var child = new GameObject("Hero");
            child.transform.SetParent(tagged.transform);
            var other = SceneKit.Make<GestureLog>("Enemy");

            module.SetTapMode(TypeTapMode.OnlyTappable);
            EngineHost.Tap(tagged.gameObject);
            // The child has no handler of its own, so its click is expected to reach the tagged
            // parent.
            EngineHost.Tap(child);
            EngineHost.Tap(other.gameObject);
            EngineHost.Drag(child, other.gameObject);
            // This drag starts on the untagged enemy, so neither object may log it, even though it
            // ends on the tagged cell.
            EngineHost.Drag(other.gameObject, tagged.gameObject);

            Assert.Equal(new[] { "click", "click", "begin", "end at Enemy" }, tagged.Events);
            Assert.Empty(other.Events);

            module.SetTapMode(TypeTapMode.CanTapEverything);
            EngineHost.Tap(other.gameObject);

            Assert.Equal(new[] { "click" }, other.Events);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
