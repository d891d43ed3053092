// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: a UI element's color and raycast flag; nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public RectTransform rectTransform => transform as RectTransform;

        // How a text reads on the player's `screen`: on one line, without rich-text tags.
        internal static string Shown(string text) =>
            Regex.Replace(text ?? "", "</?[a-zA-Z#][^<>]*>", "").Replace("\r", "").Replace("\n", "\\n");
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_Maskable = true;
    }
}
