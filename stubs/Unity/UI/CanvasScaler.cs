// Stand-in for UnityEngine.UI.CanvasScaler: sets its Canvas's scaleFactor by its mode (no layout follows from it).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2
        }

        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] private float m_ScaleFactor = 1f;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] private float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode
        {
            get => m_UiScaleMode;
            set
            {
                m_UiScaleMode = value;
                Handle();
            }
        }

        public float scaleFactor
        {
            get => m_ScaleFactor;
            set
            {
                m_ScaleFactor = Mathf.Max(0.01f, value);
                Handle();
            }
        }

        /// <summary>
        /// Unlike Unity, which recomputes every Update, this stub recomputes only on enable and
        /// when a property is set.
        /// </summary>
        protected override void OnEnable() => Handle();

        // As Unity: a constant factor, or the screen against the reference resolution (log-blended by the match).
        private void Handle()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !isActiveAndEnabled)
                return;
            // ConstantPhysicalSize falls to the else and gets the fixed factor here, whereas Unity
            // derives it from the screen's DPI.
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize && m_ReferenceResolution.x > 0f && m_ReferenceResolution.y > 0f)
            {
                var width = System.Math.Log(Screen.width / m_ReferenceResolution.x, 2);
                var height = System.Math.Log(Screen.height / m_ReferenceResolution.y, 2);
                canvas.scaleFactor = (float)System.Math.Pow(2, width + (height - width) * Mathf.Clamp01(m_MatchWidthOrHeight));
            }
            else
                canvas.scaleFactor = m_ScaleFactor;
        }
    }
}
