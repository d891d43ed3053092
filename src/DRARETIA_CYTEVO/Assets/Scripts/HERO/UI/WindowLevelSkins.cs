/*
 * Lists hero units as selectable skin items and shows details for the one that is clicked. On the
 * first AfterShow it creates one ItemLevelSkin per unit, keyed by unit Id. Each show re-sorts the
 * units, reorders the item objects to match and selects the unit flagged Current. An ItemClick
 * message makes the clicked unit the purchase target; its change events, and those of its
 * DataPurchase, drive UpdateInfo, and purchase changes also re-sort the list.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using SuperScrollView;
using System.Linq;

namespace CyreLor.HERO
{
    using DORLERA.UI; 
    using UI;
    public class WindowLevelSkins : Window
    {
        [SerializeField]
        private DragSnapper dragger;

        [SerializeField]
        private ScrollRect skinsScroller;

        [SerializeField]
        private RectTransform skinsPlacer;
        
        [SerializeField]
        private RectTransform skinInformerPlacer;

        [SerializeField]
        private ToggleGroup skinsToggleGroup;

        /// <summary>
        /// Keyed by unit Id; the sorted unit list is mapped back to its item objects through these
        /// keys.
        /// </summary>
        private Dictionary<string, ItemLevelSkin> skins;
        private ItemLevelSkinInfo skinInformer;

        private DataUnitsHero dataUnits;
        private DataUnitHero dataToPurchase;
        private DataPurchase dataPurchaseOffer;

        private DataLong lastADSShowDate;

        /// <summary>
        /// Index into dataUnits.Items in sorted order; it is the value passed to dragger.SetItem
        /// and is clamped to 0..skins.Count - 1 by the scroll methods.
        /// </summary>
        private int currentItem;
        protected override void Awake()
        {
            base.Awake();
        }
        
        private void OnScrollLeftSkins()
        {
            currentItem--;
            // The index is clamped rather than wrapped, so scrolling left at the first item stays
            // at index 0.
            if (currentItem < 0)  currentItem = 0;
            dragger.SetItem(currentItem);
            skins[dataUnits.Items[currentItem].Id].Select();
        }

        private void OnScrollRightSkins()
        {
            currentItem++;
            // With three skins, scrolling right from index 2 stays at 2.
            if (currentItem > skins.Count - 1) currentItem = skins.Count - 1;
            dragger.SetItem(currentItem);
            skins[dataUnits.Items[currentItem].Id].Select();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            if (dataUnits == null)
            {
                dataUnits = GetDatas<DataUnitsHero>(ReferenceType.Units);
            }

            // Items are built only once; later shows reuse them and only reorder and reselect.
            if (skins == null && dataUnits != null)
            {
                skins = new Dictionary<string, ItemLevelSkin>();

                IList<Data> sortedSkins = dataUnits.Items;
                foreach (DataUnitHero skinData in sortedSkins)
                {
                    ItemLevelSkin newItem = Create<ItemLevelSkin>(UIItemType.ItemLevelSkin, skinsPlacer, skinData, skinsToggleGroup);
                    skins.Add(skinData.Id, newItem);
                }
            }
            UpdateItemsOrders();

            // The first unit with Current set is selected and the method returns, so later units
            // are not checked.
            if (skins.Count > 0)
            {
                for (int i = 0; i < dataUnits.Items.Count; i++)
                {
                    DataUnitHero skinData = (DataUnitHero)dataUnits.Items[i];
                    if (skinData.Current)
                    {
                        currentItem = i;
                        skins[skinData.Id].Select();
                        return;
                    }
                }
            }
        }

        private void UpdateItemsOrders()
        {
            List<Data> dataUnits = this.dataUnits.Items;
            // Units available to Payer come before unavailable ones, and each group is ordered by
            // Reference.Order. For example, an available unit with Order 5 sorts before an
            // unavailable unit with Order 1, because the comparer returns -1 for it.
            dataUnits.Sort((one, two) =>
            {
                if (((DataUnitHero)two).Available(Payer))
                {
                    if (((DataUnitHero)one).Available(Payer))
                    {
                        return one.Reference.Order.CompareTo(two.Reference.Order);
                    }
                    return 1;
                }

                if (((DataUnitHero)one).Available(Payer))
                {
                    return -1;
                }
                return one.Reference.Order.CompareTo(two.Reference.Order);
            });

            // Sibling indices are set to the sorted positions, so the on-screen order matches the
            // data indices that currentItem and dragger use.
            for (int i = 0; i < dataUnits.Count; i++)
            {
                skins[dataUnits[i].Id].gameObject.transform.SetSiblingIndex(i);
            }
        }

        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);
        }

        private void UpdateInfo()
        {
            if (dataToPurchase == null)
            {
                return;
            }
            
            // The informer is created on first use and then updated in place.
            if (skinInformer != null)
            {
                skinInformer.UpdateItem(dataToPurchase);
            }
            else
            {
                skinInformer = Create<ItemLevelSkinInfo>(UIItemType.ItemSkinInformer, skinInformerPlacer, dataToPurchase);
            }   
        }
        
        private void SetupCurrentPurchase(DataUnitHero unit)
        {
            // Handlers are removed from the previous unit before switching; otherwise changes to
            // an earlier clicked unit would still trigger UpdateInfo and re-sorting.
            if (dataToPurchase != null)
            {
                if (dataToPurchase.DataPurchase != null)
                {
                    dataToPurchase.DataPurchase.OnChangedItem -= UpdateInfo;
                    dataToPurchase.DataPurchase.OnChangedItem -= UpdateItemsOrders;
                }

                dataToPurchase.OnChangedItem -= UpdateInfo;
            }
            
            dataToPurchase = unit;

            if (dataToPurchase != null)
            {
                if (dataToPurchase.DataPurchase != null)
                {
                    dataToPurchase.DataPurchase.OnChangedItem += UpdateInfo;
                    dataToPurchase.DataPurchase.OnChangedItem += UpdateItemsOrders;
                }

                dataToPurchase.OnChangedItem += UpdateInfo;

                // A unit that is not in the list resets currentItem to 0.
                if (dataToPurchase != null && dataUnits != null && dataUnits.Items != null && dataUnits.Items.Contains(dataToPurchase))
                {
                    currentItem = dataUnits.Items.IndexOf(dataToPurchase);
                }
                else
                {
                    currentItem = 0;
                }
            }
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            if (message == Message.ItemClick)
            {
                SetupCurrentPurchase(parameters.Get<DataUnitHero>(0));
                UpdateInfo();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the subscriptions left on the last clicked unit, matching those added in
            // SetupCurrentPurchase.
            if (dataToPurchase != null)
            {
                if (dataToPurchase.DataPurchase != null)
                {
                    dataToPurchase.DataPurchase.OnChangedItem -= UpdateInfo;
                    dataToPurchase.DataPurchase.OnChangedItem -= UpdateItemsOrders;
                }
                dataToPurchase.OnChangedItem -= UpdateInfo;
            }
        }
    }
}
