// Stand-in for Unity's rendering components. Nothing is drawn: each visible component tells the host's text
// screen what it shows (texts, sprite names, faded alpha). The main camera is orthographic and maps world,
// viewport and screen points for the fixed portrait screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();

        [SerializeField] private float m_OrthographicSize = 5f;

        public Camera()
        {
            cameras.Add(this);
        }

        /// <summary>
        /// The first active camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c.destroyed);
                return cameras.FirstOrDefault(c => c.tag == "MainCamera" && c.IsActiveAndEnabled);
            }
        }

        public float orthographicSize
        {
            get => m_OrthographicSize;
            set => m_OrthographicSize = value;
        }

        private float Height => orthographicSize * 2;
        private float Width => Height * Screen.width / Screen.height;

        /// <summary>
        /// The camera's rotation is ignored, as if it faced +z as a new Unity camera does, while
        /// Unity would apply its rotation.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            var eye = transform.position;
            return new Vector3(eye.x + (viewport.x - 0.5f) * Width, eye.y + (viewport.y - 0.5f) * Height, eye.z + viewport.z);
        }

        private Vector3 WorldToViewportPoint(Vector3 world)
        {
            var eye = transform.position;
            return new Vector3((world.x - eye.x) / Width + 0.5f, (world.y - eye.y) / Height + 0.5f, world.z - eye.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 viewport) => new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);

        public Vector3 WorldToScreenPoint(Vector3 world) => ViewportToScreenPoint(WorldToViewportPoint(world));

        public Vector3 ScreenToWorldPoint(Vector3 screen) =>
            ViewportToWorldPoint(new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z));
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public string sortingLayerName { get; set; }

        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        protected internal override string Describe() =>
            !enabled || Object.IsNull(m_Sprite) ? null : Visual.Show("sprite " + m_Sprite.name, m_Color.a);
    }

    public class TextMesh : Component
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private Color m_Color = Color.white;

        public string text
        {
            get => m_Text;
            set => m_Text = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        protected internal override string Describe() => string.IsNullOrEmpty(m_Text) ? null : Visual.Show($"\"{m_Text}\"", m_Color.a);
    }

    internal static class Visual
    {
        /// <summary>
        /// What is shown, with its alpha when it is faded; nothing when it is fully transparent.
        /// </summary>
        internal static string Show(string what, float alpha) => alpha < 0.005f ? null : alpha < 0.995f ? $"{what} (alpha {alpha:0.00})" : what;
    }

    /// <summary>
    /// Missing art: a blank placeholder that has only a name.
    /// </summary>
    public class Sprite : Object
    {
        public static Sprite Placeholder(string name) => new Sprite { name = name };
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// Width and height are ignored, whereas Unity allocates a texture of that many pixels.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// The value is only kept in the dictionary, and no shader receives it as with Unity's
        /// Material.SetFloat.
        /// </summary>
        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
    }

    public struct SortingLayer
    {
        public string name { get; private set; }

        /// <summary>
        /// Always one Default layer in this stub, whereas Unity returns every sorting layer set up
        /// in the project.
        /// </summary>
        public static SortingLayer[] layers => new[] { new SortingLayer { name = "Default" } };
    }

    /// <summary>
    /// Keeps the parameters it is given; there are no animation clips to play.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Rebind() => bools.Clear();

        public void SetBool(string name, bool value) => bools[name] = value;

        public void SetTrigger(string name)
        {
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private bool m_Emitting;

        public EmissionModule emission => new EmissionModule(this);

        protected internal override string Describe() => m_Emitting ? "particles" : null;

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get => system.m_Emitting;
                set => system.m_Emitting = value;
            }
        }
    }

    public class BoxCollider2D : Behaviour
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1, 1);

        public Vector2 size
        {
            get => m_Size;
            set => m_Size = value;
        }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_Interactable = true;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = value;
        }

        public bool blocksRaycasts
        {
            get => m_BlocksRaycasts;
            set => m_BlocksRaycasts = value;
        }

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }
    }
}
