using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    [ExecuteInEditMode]
    public class GridAutoLayout : MonoBehaviour
    {
        [SerializeField] private GridLayoutGroup gridLayout;
        [SerializeField] private int maxRows = -1;

        private void Start()
        {
            StartCoroutine(SetSize());
        }

        private IEnumerator SetSize()
        {
            yield return null;
            RectTransform rect = (RectTransform)gridLayout.transform;
            float pudding = gridLayout.padding.right + gridLayout.padding.left;
            pudding += gridLayout.spacing.x * (gridLayout.constraintCount - 1);
            float width = (rect.rect.width - pudding) / gridLayout.constraintCount;

            float height = width;
            if(maxRows > 0)
            {
                float padding = gridLayout.padding.top + gridLayout.padding.bottom;
                float maxWidth = (rect.rect.height - padding) / maxRows - gridLayout.spacing.y * (maxRows - 1) / maxRows;

                height = Mathf.Min(width, maxWidth);

            }
            Vector2 cellSize = new Vector2(height, height);
            gridLayout.cellSize = cellSize;
        }
    }
}
