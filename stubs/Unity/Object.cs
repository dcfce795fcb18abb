// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): object trees with components, names, tags, active state,
// Unity's "a destroyed object equals null", and the messages that EngineHost sends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        private string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => $"{name} ({GetType().Name})";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return EngineHost.Clone(original, parent, null);
        }

        /// <summary>
        /// The rotation argument is ignored in this stub, while Unity gives the clone that
        /// rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return EngineHost.Clone(original, null, position);
        }

        /// <summary>
        /// Here too the rotation is dropped, whereas Unity applies it to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return EngineHost.Clone(original, parent, position);
        }

        /// <summary>
        /// As in Unity, the object goes at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) EngineHost.DestroyLater(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;
        internal bool isAsset;

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        /// <summary>
        /// A RectTransform among the types becomes the object's transform, as in Unity.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var rect = components.Contains(typeof(RectTransform));
            Attach(rect ? new RectTransform() : new Transform());
            EngineHost.AddRoot(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        /// <summary>
        /// This stub takes any string as a tag, unlike Unity, which throws a UnityException when
        /// the tag is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue) return false;
                var parent = transform.parent;
                return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform t) transform = t;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(need.m_Type0) == null) AddComponent(need.m_Type0);
            }
            var component = (Component) Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy) EngineHost.Wake(component);
            return component;
        }

        internal void AttachCopy(Component component)
        {
            Attach(component);
        }

        private Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            foreach (var go in EngineHost.Tree(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                result.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            }
            return result.ToArray();
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            EngineHost.ActiveChanged(this, wasActive);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>
        /// What the host's text screen shows for this component; null shows nothing.
        /// </summary>
        protected internal virtual string Describe() => null;
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            // Setting enabled only stores the flag here, while Unity also sends OnEnable or
            // OnDisable when the value changes on an active object.
            set => m_Enabled = value;
        }

        internal bool IsActiveAndEnabled => m_Enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => EngineHost.StopCoroutine(routine);

        public void StopAllCoroutines() => EngineHost.StopCoroutines(this);
    }

    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;
        [SerializeField] private Vector3 m_LocalEuler;

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        public Vector3 localEulerAngles
        {
            get => m_LocalEuler;
            set => m_LocalEuler = value;
        }

        public Quaternion localRotation
        {
            get => Quaternion.Euler(m_LocalEuler.x, m_LocalEuler.y, m_LocalEuler.z);
            set => m_LocalEuler = value.eulerAngles;
        }

        /// <summary>
        /// World position; rotation is not composed (the game only spins sprites in place).
        /// </summary>
        public Vector3 position
        {
            get => parentValue == null ? m_LocalPosition : parentValue.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Vector3 lossyScale => parentValue == null ? m_LocalScale : Vector3.Scale(parentValue.lossyScale, m_LocalScale);

        public Transform parent
        {
            get => parentValue;
            set => SetParent(value);
        }

        internal Transform root => parentValue == null ? this : parentValue.root;

        public Transform GetChild(int index) => children[index];

        private Vector3 TransformPoint(Vector3 point) => position + Vector3.Scale(lossyScale, point);

        private Vector3 InverseTransformPoint(Vector3 point)
        {
            var scale = lossyScale;
            var offset = point - position;
            return new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
        }

        private static float Divide(float a, float b) => b == 0 ? 0 : a / b;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>
        /// Only position and scale are carried over, whereas Unity with worldPositionStays also
        /// keeps the world rotation, which this stub leaves as the old local value.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentValue != null) parentValue.children.Remove(this);
            else EngineHost.RemoveRoot(gameObject);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
            else EngineHost.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = worldPosition;
                var parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            EngineHost.ActiveChanged(gameObject, wasActive);
        }
    }

    /// <summary>
    /// A transform under a screen-space canvas: its position is in screen pixels.
    /// </summary>
    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100, 100);

        /// <summary>
        /// Here anchoredPosition is just the local position, while in Unity it is measured from the
        /// anchor reference point, so the two match only when the anchors sit at the parent's
        /// pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }
    }
}
