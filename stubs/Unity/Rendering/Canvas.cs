// Stand-in for UnityEngine.Canvas: the root of a UI, with its scale factor and sorting; nothing is drawn.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private float m_ScaleFactor = 1f;
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private int m_SortingOrder;

        public RenderMode renderMode
        {
            get => m_RenderMode;
            set => m_RenderMode = value;
        }

        public float scaleFactor
        {
            get => m_ScaleFactor;
            set => m_ScaleFactor = value;
        }

        public bool overrideSorting
        {
            get => m_OverrideSorting;
            set => m_OverrideSorting = value;
        }

        public int sortingOrder
        {
            get => m_SortingOrder;
            set => m_SortingOrder = value;
        }

        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;

        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    var canvas = t.GetComponent<Canvas>();
                    if (canvas != null)
                        root = canvas;
                }
                return root;
            }
        }

        /// <summary>
        /// Empty in this stub; in Unity it brings the layout and geometry of every canvas up to
        /// date at once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }
}
