// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button) and UnityEvent. A button invokes its onClick
// on a click while it and its canvas groups are interactable; the text screen shows texts, images and buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Listeners on a Unity object are copied by Instantiate, pointed at the copies, like the persistent
    /// listeners of a scene; other listeners (added by code at run time) are not.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var listener in listeners.ToList())
            {
                EngineHost.Guard("a UnityEvent listener", () => listener());
            }
        }

        internal UnityEvent CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEvent) Activator.CreateInstance(GetType(), true);
            foreach (var listener in listeners.Where(l => l.Target == null || l.Target is Object))
            {
                var target = listener.Target != null && map.TryGetValue(listener.Target, out var mapped) ? mapped : listener.Target;
                copy.listeners.Add((UnityAction) Delegate.CreateDelegate(typeof(UnityAction), target, listener.Method));
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value;
        }

        protected internal override string Describe() => string.IsNullOrEmpty(m_Text) ? null : Visual.Show($"\"{m_Text}\"", color.a);
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = value;
        }

        protected internal override string Describe()
        {
            if (Object.IsNull(m_Sprite)) return null;
            var fill = m_FillAmount < 0.995f ? $" filled {m_FillAmount:0.00}" : "";
            return Visual.Show("image " + m_Sprite.name + fill, color.a);
        }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        /// <summary>
        /// Interactable itself and under no canvas group that is not.
        /// </summary>
        public bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.gameObject.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActiveAndEnabled && IsInteractable()) m_OnClick.Invoke();
        }

        protected internal override string Describe() => IsInteractable() ? "[button]" : "[button, not pressable]";
    }
}
