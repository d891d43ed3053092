// Stand-in for UnityEngine.UI.Image: a sprite with its fill settings; shown on `screen` as its sprite's name.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic, UnityStandIn.IShown
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;
        private Sprite m_OverrideSprite;

        public Sprite sprite
        {
            get => m_Sprite;
            // Only stores the sprite; Unity's setter also marks the graphic dirty for a rebuild
            // when the sprite changes.
            set => m_Sprite = value;
        }

        public Sprite overrideSprite
        {
            get => activeSprite;
            set => m_OverrideSprite = value;
        }

        private Sprite activeSprite => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite;

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        public string Describe() => activeSprite != null ? "sprite " + activeSprite.name : "";
    }
}
