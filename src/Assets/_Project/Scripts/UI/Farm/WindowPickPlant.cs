/*
 * Fills a grid with pickable plant cells for the slot passed as parameter 0, limited to plants of
 * that slot's group. Each show destroys the previous cells, ensures at least one plant in the
 * group is unlocked, and builds at least six cells. The title shows the group's rarity name in its
 * rarity colour.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
    public class WindowPickPlant : WindowFarm
    {
        [SerializeField] private RectTransform itemsParent;
        [SerializeField] private Button btnClose;
        [SerializeField] private TextMeshProUGUI title;
        List<IUIItem> slots = new List<IUIItem>();
        private int group;

        protected override void Init()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            base.Init();
            btnClose.onClick.AddListener(() => { ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Base); });
        }


        /// <summary>
        /// Object.Destroy is deferred until the end of the frame, so the old children still exist
        /// while the new cells are being created.
        /// </summary>
        void Clear()
        {
            foreach (RectTransform child in itemsParent)
            {
                Destroy(child.gameObject);
            }

            slots.Clear();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow();
            Clear();
            // Parameter 0 must be the slot being planted; its reference group selects which plants
            // are listed.
            group = parameters.Get<CyreLor.FARM.DataSlotFarm>(0).Reference.Group;

            List<DataPlant> plants = new List<DataPlant>();

            var items = ExtensionsBase.GetDatas<DataPlants>(ReferenceType.Plants);
            for (int i = 0; i < items.Items.Count; i++)
            {
                if ((items.Items[i] as DataPlant).Reference.Group == group)
                {
                    plants.Add(items.Items[i] as DataPlant);
                }
            }

            bool unlocked = false;
            for (int i = 0; i < plants.Count; i++)
            {
                if (plants[i].Unlocked)
                {
                    Debug.LogFormat("unlocked {0}", i);
                    unlocked = true;
                    break;
                }
            }

            // If no plant in the group is unlocked yet, the first one is force-unlocked so at
            // least one cell can be picked; this requires the group to contain at least one plant.
            if (!unlocked)
            {
                plants[0].ForceUnlock();
            }

            // Pads the grid to six cells: with 4 plants, cells 4 and 5 get a null plant; with 8
            // plants, 8 cells are created.
            for (int i = 0; i < Mathf.Max(6, plants.Count); i++)
            {
                var cell = ExtensionMethods.Create(UIItemType.ItemPickPlant, itemsParent, i < plants.Count ? plants[i] : null, parameters.Get<CyreLor.FARM.DataSlotFarm>(0), Page.PickPlant, itemsParent.GetComponent<GridLayoutGroup>().cellSize);
                slots.Add(cell);
            }
            // Groups 0 to 2 map to rarity 0, 3 to 5 to rarity 1, 6 and 7 to rarity 2, and 8 or
            // more to rarity 3; for example, group 7 gives 2.
            int rarityIndex = this.group < 3 ? 0 : (this.group < 6 ? 1 : (this.group < 8 ? 2 : 3));
            title.SetText(string.Format("pickPlant_title".Translate(), ("plantRarity_" + rarityIndex).Translate().FormatString("color:" + Farm.Plants.Reference.plantRaritiesColors[rarityIndex].ToHex()).ToLower()));
        }

        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);
        }
    }
}
