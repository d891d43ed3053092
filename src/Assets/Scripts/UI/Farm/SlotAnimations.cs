using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.UI.FARM
{
    /// <summary>
    /// Аниматор грядки: создаёт и хранит растения (пары растение-тень) и заборы
    /// </summary>
    public class SlotAnimations : MonoBehaviourBase
    {
        /// <summary>
        /// Заготовка растения
        /// </summary>
        [SerializeField]
        private PlantPair pairPrefab;

        /// <summary>
        /// Места растений на грядке
        /// </summary>
        [SerializeField]
        private List<RectTransform> points = new List<RectTransform>();

        /// <summary>
        /// Заборы, по одному на FenceType
        /// </summary>
        [SerializeField]
        private List<GameObject> fences = new List<GameObject>();

        /// <summary>
        /// Растения на грядке
        /// </summary>
        public List<PlantPair> Items { get; } = new List<PlantPair>();

        /// <summary>
        /// Пересаживает растения: по одному в каждое место грядки
        /// </summary>
        public void PlantImages(DataPlant plant)
        {
            // Old plants are destroyed and the list is cleared first, so Items only ever holds the
            // plants of the current call.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                Destroy(Items[i].gameObject);
            }
            Items.Clear();

            Sprite sprite = ResourcesLoader.Load<Sprite>(plant.Reference.Icon);
            // The shadow sprite path is the icon path with every "icon" replaced by "shadow".
            Sprite shadow = ResourcesLoader.Load<Sprite>(plant.Reference.Icon.Replace("icon", "shadow"));
            float scale = (float)plant.Reference.SeedsScale;

            // One plant per point, centred in it and scaled evenly; with no points, Items stays
            // empty.
            for (int i = 0; i < points.Count; i++)
            {
                PlantPair pair = Instantiate(pairPrefab, points[i]);
                pair.Rect.anchoredPosition = Vector2.zero;
                pair.Rect.localScale = new Vector3(scale, scale, 1f);
                pair.plant.sprite = sprite;
                pair.shadow.sprite = shadow;
                // Water plants get a fainter shadow: alpha 0.2 instead of 0.6.
                pair.shadow.color = pair.shadow.color.SetAlpha(plant.Reference.Water ? 0.2f : 0.6f);
                pair.gameObject.SetActive(true);
                Items.Add(pair);
            }
        }

        /// <summary>
        /// Показывает забор растения
        /// </summary>
        public void PlantFences(DataPlant plant)
        {
            for (int i = 0; i < fences.Count; i++)
            {
                // Only the fence whose index equals FenceType stays active; a FenceType outside
                // the list hides every fence.
                fences[i].SetActive(i == (int)plant.Reference.FenceType);
            }
        }
    }
}
