/*
 * Makes the cells of a GridLayoutGroup square, sized so that constraintCount columns fill the
 * rect's width. When maxRows is positive, they are also shrunk so that maxRows rows fit its
 * height. This runs once, one frame after Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    [ExecuteInEditMode]
    public class GridAutoLayout : MonoBehaviour
    {
        [SerializeField] private GridLayoutGroup gridLayout;
        /// <summary>
        /// Zero or below, such as the default -1, means no row limit.
        /// </summary>
        [SerializeField] private int maxRows = -1;

        private void Start()
        {
            StartCoroutine(SetSize());
        }

        private IEnumerator SetSize()
        {
            // Waits one frame before reading the rect's size.
            yield return null;
            RectTransform rect = (RectTransform)gridLayout.transform;
            float horizontalSpace = gridLayout.padding.right + gridLayout.padding.left;
            horizontalSpace += gridLayout.spacing.x * (gridLayout.constraintCount - 1);
            // For example, width 500, padding 10+10, spacing 10 and 4 columns gives (500-50)/4 =
            // 112.5.
            float width = (rect.rect.width - horizontalSpace) / gridLayout.constraintCount;

            float height = width;
            if(maxRows > 0)
            {
                float padding = gridLayout.padding.top + gridLayout.padding.bottom;
                // For example, height 400, no padding, spacing 10 and 3 rows gives 400/3 - 20/3 ≈
                // 126.7.
                float maxHeight = (rect.rect.height - padding) / maxRows - gridLayout.spacing.y * (maxRows - 1) / maxRows;

                height = Mathf.Min(width, maxHeight);

            }
            // The smaller limit is used for both sides.
            Vector2 cellSize = new Vector2(height, height);
            gridLayout.cellSize = cellSize;
        }
    }
}
