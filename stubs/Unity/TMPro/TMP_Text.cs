// Stand-in for TMPro.TMP_Text: a TextMesh Pro text's string, font and size; shown on `screen` as text "...".
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic, UnityStandIn.IShown
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] protected TMP_FontAsset m_Font;
        [SerializeField] protected float m_FontSize = 36f;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public TMP_FontAsset font
        {
            get => m_Font;
            // Unlike TextMesh Pro, which also reloads the font and rebuilds the mesh, this only
            // stores it.
            set => m_Font = value;
        }

        public float alpha
        {
            get => color.a;
            set
            {
                var c = color;
                c.a = value;
                color = c;
            }
        }

        public void SetText(string sourceText) => text = sourceText;

        public string Describe() => string.IsNullOrEmpty(m_Text) ? "" : $"text \"{Shown(m_Text)}\"";
    }
}
