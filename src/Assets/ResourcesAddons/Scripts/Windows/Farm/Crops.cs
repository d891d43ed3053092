/*
 * Crops window for the farm game: a scrolling grid of every plant grouped by rarity, three
 * loot-box shop offers, and a strip of level counters. Init builds the plant grid once. Each show
 * refreshes the shop offers and rebuilds the level strip, and each hide destroys the strip again.
 * Messages drive the box-opening overlay: OpenBox shows it with the won plant and PartFound sets
 * its header text. A tap then closes it, but only after one unit of CurrentTime has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Linq;
using CyreLor.FARM;

namespace CyreLor.UI
{
    public class WindowCrops : WindowFarm
    {
        [SerializeField]
        private int itemSize = 200;
        [SerializeField]
        private Vector2 itemSpacing = new Vector2(20, 30);

        [SerializeField]
        private RectTransform itemsParent;
        [SerializeField]
        private RectTransform cropsLevelsParent;
        [SerializeField]
        private RectTransform shopItemsBlocker;
        [SerializeField]
        private Button btnClose;
        [SerializeField]
        private TextMeshProUGUI textUnlock;
        [SerializeField]
        private TextMeshProUGUI textUnlockVal;
        [SerializeField]
        private TextMeshProUGUI title2;
        [SerializeField]
        private RectTransform boxesPanel;
        [SerializeField]
        private RectTransform unlockGO;
        [SerializeField]
        private Button unlockGOButton;
        [SerializeField]
        private Button btnCheat, btnInfo;
        [SerializeField]
        private List<Toggle> toggles = new List<Toggle>();
        [SerializeField]
        private List<TextMeshProUGUI> types = new List<TextMeshProUGUI>();
        [SerializeField, SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundOpenBox = -1;

        /// <summary>
        /// Set only here; OnTabChanged has no body.
        /// </summary>
        private int currentTab = 1;
        private RectTransform unlockedPlantGO = null;
        /// <summary>
        /// Stamped on OpenBox and compared in CloseUnlockGO to ignore taps that come too soon.
        /// </summary>
        private double openBoxStartTime = 0;

        private List<IUIItemRect> shopItems = new List<IUIItemRect>();
        private List<IUIItemRect> items = new List<IUIItemRect>();
        private List<IUIItemRect> levelItems = new List<IUIItemRect>();
        private List<Data> dataItems = new List<Data>();

        private ISoundSettings sss;
        private DataLootBoxesFarm lootBoxes;

        /// <summary>
        /// Looked up with GetComponent on first use and cached.
        /// </summary>
        private ISoundSettings SSS
        {
            get
            {
                if (sss == null)
                {
                    sss = GetComponent<SoundSettingsSimple>();
                }
                return sss;
            }
        }

        protected override void Init()
        {
            base.Init();

            if (!Application.isPlaying)
            {
                return;
            }

            btnClose.onClick.AddListener(() => { if (UI.CurrentPage == Page.Crops) StaticType.UI.Reaction(Message.RequestPage, Page.Base); });

            // The shop offers stay covered until every farm slot is open; the SlotOpened message
            // lifts the cover later.
            shopItemsBlocker.gameObject.SetActive(!Farm.AllSlotsOpened);

            lootBoxes = ExtensionsBase.GetDatas<DataLootBoxesFarm>(ReferenceType.LootBox);
            // Keeps the first offer (free or single box) in sync whenever the number of owned
            // boxes changes.
            lootBoxes.OnChangedCollection += UpdatePurchases;

            unlockGOButton.onClick.AddListener(() =>
            {
                CloseUnlockGO();
            });

            btnCheat.onClick.AddListener(Cheat);
            btnInfo.onClick.AddListener(ShowInfo);

            //items init
            dataItems = ExtensionsBase.GetDatas<DataPlants>(ReferenceType.Plants).Items;

            //get count for each rarity
            var planCountPerRarity = new List<long>() { 0, 0, 0, 0 };
            var planCountPerRarityAdjastedToRow = new List<long>();

            for (int i = 0; i < dataItems.Count; i++)
            {
                planCountPerRarity[(int)((DataPlant)dataItems[i]).Reference.Rarity]++;
            }

            // Each rarity gets ceil(count/3) columns of three rows, summed into a running total.
            // Example: counts {5,4,0,2} give columns {2,2,0,1} and totals {2,4,4,5}.
            for (int i = 0; i < planCountPerRarity.Count; i++)
            {   
                planCountPerRarityAdjastedToRow.Add(planCountPerRarity[i] / 3 + (planCountPerRarity[i] % 3 > 0 ? 1 : 0));
                if (i > 0)
                {
                    planCountPerRarityAdjastedToRow[i] += planCountPerRarityAdjastedToRow[i - 1];
                }
            }

            // Counts the plants already placed in each rarity. An index k goes to column k/3 and
            // row k%3 of its group.
            var rare = new List<long>() { 0, 0, 0, 0 };
            long row = 0;
            IUIItemRect item = null;
            for (int i = 0; i < dataItems.Count; i++)
            {
                item = (IUIItemRect)ExtensionMethods.Create(UIItemType.ItemPickPlantC, itemsParent, (DataPlant)dataItems[i], Page.Crops);
                item.Rect.name = dataItems[i].ReferenceId;
                item.Rect.anchorMin = new Vector2(0, item.Rect.anchorMin.y);
                item.Rect.anchorMax = new Vector2(0, item.Rect.anchorMax.y);
                row = ((DataPlant)dataItems[i]).Reference.Rarity;
                // x = gap per group (2*spacing.x*rarity) + half an item + (columns of earlier
                // groups + k/3) * (itemSize+spacing.x). y counts down from 250. Example with the
                // defaults 200 and (20,30): rarity 1, k=3, previous total 2 gives x = 40 + 100 +
                // 3*220 = 800 and y = 250.
                item.Rect.anchoredPosition = new Vector2(2 * itemSpacing.x * row + itemSize / 2 + ((row > 0 ? planCountPerRarityAdjastedToRow[(int)(row - 1)] : 0) + rare[(int)row] / 3) * (itemSize + itemSpacing.x), 250 - rare[(int)row] % 3 * (itemSize + itemSpacing.y));
                rare[(int)row]++;

                // The first plant of a rarity places that rarity's label at the group's left edge
                // and tints it.
                if (rare[(int)row] == 1)
                {
                    types[(int)row].rectTransform.anchoredPosition = new Vector2(item.Rect.anchoredPosition.x - itemSize / 2, types[(int)row].rectTransform.anchoredPosition.y);
                    types[(int)row].color = Farm.Plants.Reference.plantRaritiesColors[(int)row];
                }

                items.Add(item);
            }

            // Width = all columns plus the group gaps. With totals ending at 5: 5*220 + 2*20*4 =
            // 1260.
            itemsParent.sizeDelta = new Vector2((planCountPerRarityAdjastedToRow[planCountPerRarityAdjastedToRow.Count - 1]) * (itemSize + itemSpacing.x) + 2 * itemSpacing.x * planCountPerRarityAdjastedToRow.Count, itemsParent.sizeDelta.y);
        }

        private void CloseUnlockGO()
        {
            // Taps within one unit of CurrentTime after a box opens are ignored, so the result
            // stays on screen.
            if (ExtensionMethods.CurrentTime() - openBoxStartTime < 1)
            {
                return;
            }
            Destroy(unlockedPlantGO.gameObject);
            unlockGO.gameObject.SetActive(false);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && UI.CurrentPage == Page.Crops)
            {
                // Escape is ignored while a tutorial exists and is not yet completed.
                if (DataTutorial == null || DataTutorial.IsCompleted)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Adds large gem and gold amounts and upgrades ten random plants four times each. A plant
        /// may be picked more than once.
        /// </summary>
        private void Cheat()
        {
            Farm.Gems.Increment(10000000);
            Farm.Gold.Increment(10000000000);
            for (int i = 0; i < 10; i++)
            {
                ((DataPlant)Farm.Plants.Items.GetAtRandom()).UpgradeNTimes(4);
            }
        }

        private void ShowInfo()
        {
            StaticType.UI.Reaction(Message.RequestPage, Page.LootBoxesInfo);
        }

        protected override void AfterShow(params object[] parameters)
        {
            if (!Application.isPlaying)
            {
                return;
            }

            base.AfterShow(parameters);

            UpdatePurchases();
            CreateLevels();
        }

        /// <summary>
        /// Builds the three offers in a fixed order: free box if any are owned (else single
        /// purchase), then common, then golden.
        /// </summary>
        private void UpdatePurchases()
        {
            List<IShopItemData> data = new List<IShopItemData>();
            if (ExtensionsBase.GetDatas<DataLootBoxesFarm>(ReferenceType.LootBox).Owned > 0)
            {
                data.Add(new ShopItemData(ExtensionsBase.GetData<DataAction>(ReferenceType.Actions, "actions.lootBox.free")));
            }
            else
            {
                data.Add(new ShopItemData(ExtensionsBase.GetData<DataAction>(ReferenceType.Actions, "actions.lootBox.single")));
            }

            data.Add(new ShopItemData(ExtensionsBase.GetData<DataAction>(ReferenceType.Actions, "actions.lootBox.common")));
            data.Add(new ShopItemData(ExtensionsBase.GetData<DataAction>(ReferenceType.Actions, "actions.lootBox.golden")));

            IUIItemRect item = null;
            // The first call creates the items; later calls only re-initialize them with new data.
            // The items are anchored to the left, middle and right of the panel.
            for (int i = 0; i < 3; i++)
            {
                if (shopItems.Count > i)
                {
                    item = shopItems[i];
                    ((IUIItem)item).Initialize(Page.Crops, data[i]);
                }
                else
                {
                    item = (IUIItemRect)ExtensionMethods.Create(UIItemType.ItemShop, boxesPanel, Page.Crops, data[i]);

                    item.Rect.anchorMin = new Vector2(i == 2 ? 1 : i == 0 ? 0 : 0.5f, 0.5f);
                    item.Rect.anchorMax = new Vector2(i == 2 ? 1 : i == 0 ? 0 : 0.5f, 0.5f);
                    item.Rect.pivot = new Vector2(i == 2 ? 1 : i == 0 ? 0 : 0.5f, 0.5f);
                    item.Rect.anchoredPosition = new Vector2(0, -100);

                    shopItems.Add(item);
                }
            }

            // Moved after the shop items so the blocker draws over items created in this call.
            shopItemsBlocker.transform.SetAsLastSibling();
        }

        private void CreateLevels()
        {
            int step = 400;
            // One counter per plant level; plants with a negative level are not counted.
            var counts = new int[ExtensionsBase.GetRefs<ReferencePlants>(ReferenceType.Plants).plantLevelsCount];
            for (int i = 0; i < dataItems.Count; i++)
            {
                if (((DataPlant)dataItems[i]).Level >= 0)
                {
                    counts[((DataPlant)dataItems[i]).Level]++;
                }
            }

            // Turns counts 0 to 4 into "at this level or higher". Only index i changes, so the j>i
            // values are still raw. Example: raw {3,2,1,0,4} becomes {10,7,5,4,4}. The loop needs
            // at least five levels and five level colors.
            for (int i = 0; i < 5; i++)
            {
                for (int j = i + 1; j < counts.Length; j++)
                {
                    counts[i] = counts[i] + counts[j];
                }
                IUIItemRect item = (IUIItemRect)ExtensionMethods.Create(UIItemType.ItemCropsLevel, cropsLevelsParent, i, $"{counts[i]}/{ExtensionsBase.GetRefs<ReferencePlants>(ReferenceType.Plants).Items.Count}");
                levelItems.Add(item);
                item.Rect.anchoredPosition = new Vector2(step * i, 0);
                item.Rect.GetComponent<Image>().color = ExtensionsBase.GetRefs<ReferencePlants>(ReferenceType.Plants).plantLevelsColors[i];
            }
        }

        /// <summary>
        /// Paired with CreateLevels: shows build the strip and hides tear it down, so items never
        /// pile up.
        /// </summary>
        private void DestroyLevels()
        {
            for (int i = 0; i < levelItems.Count; i++)
            {
                levelItems[i].DestroySelf();
            }
            levelItems.Clear();
        }

        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);

            DestroyLevels();

            OnTabChanged(1);
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);

            switch (message)
            {
                case Message.SlotOpened:
                    if (Farm.AllSlotsOpened)
                    {
                        shopItemsBlocker.gameObject.SetActive(false);
                    }
                    break;
                // Header choice: duplicate piece, completed plant above level 0 (level up),
                // completed at level 0 (unlocked, formatted with the plant name), otherwise piece
                // found. Duplicates also grant 3 gems and show the extra value text.
                case Message.PartFound:
                    bool isDouble = ExtensionMethods.Get<bool>(parameters, 0);
                    if (isDouble)
                    {
                        Farm.Gems.Increment(3);
                    }
                    textUnlockVal.gameObject.SetActive(isDouble);
                    var plant = ExtensionMethods.Get<DataPlant>(parameters, 0);
                    var header = isDouble ? "crops_pieceDuplicate" : plant.Completed ? plant.Level > 0 ? "crops_plantLevelUp" : "crops_plantUnlocked" : "crops_pieceFound";
                    header = ExtensionMethods.Translate(header);
                    if (!isDouble && plant.Completed && plant.Level == 0)
                    {
                        header = string.Format(header, ExtensionMethods.Translate(plant.Reference.Name));
                    }
                    textUnlock.SetText(header);
                    break;
                // Shows the overlay with the won plant as a child of the overlay button.
                // CloseUnlockGO later destroys it.
                case Message.OpenBox:
                    openBoxStartTime = ExtensionMethods.CurrentTime();
                    unlockGO.gameObject.SetActive(true);
                    Sounds.Play(soundOpenBox);
                    unlockedPlantGO = ((IUIItemRect)ExtensionMethods.Create(UIItemType.ItemPickPlant, unlockGOButton.transform, ExtensionMethods.Get<DataPlant>(parameters, 0), Page.Crops, true, ExtensionMethods.Get<DataLootBoxFarm>(parameters, 0))).Rect;
                    break;
                default:
                    break;
            }
        }

        public void OnTabChanged(int index)
        {
        }
    }
}
