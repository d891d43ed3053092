using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
    /// <summary>
    /// Растение на грядке: картинка растения и его тень
    /// </summary>
    public class PlantPair : MonoBehaviour
    {
        public Image plant;

        public Image shadow;

        /// <summary>
        /// Трансформ пары
        /// </summary>
        public RectTransform Rect
        {
            get
            {
                // The RectTransform is looked up on first access only and then reused from the
                // cached field.
                if (rect == null)
                {
                    rect = GetComponent<RectTransform>();
                }

                return rect;
            }
        }
        private RectTransform rect;
    }
}
