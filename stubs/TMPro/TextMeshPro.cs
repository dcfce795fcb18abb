// Stand-in for TextMesh Pro (TMPro.TextMeshPro): a world-space text that the host's text screen shows.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private Color m_fontColor = Color.white;

        public string text
        {
            get => m_text;
            set => m_text = value;
        }

        public Color color
        {
            get => m_fontColor;
            set => m_fontColor = value;
        }

        protected internal override string Describe() => string.IsNullOrEmpty(m_text) ? null : Visual.Show($"\"{m_text}\"", m_fontColor.a);
    }
}
