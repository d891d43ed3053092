// Stand-in for UnityEngine.UI.Text (legacy text): its string and size; shown on `screen` as text "...".
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, UnityStandIn.IShown
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public string Describe() => string.IsNullOrEmpty(m_Text) ? "" : $"text \"{Shown(m_Text)}\"";
    }
}
