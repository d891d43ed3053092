/*
 * Drives a hero skin selection window. On first show it creates one toggle item per hero unit,
 * places units the payer has available ahead of locked ones, and selects the current unit. Item
 * clicks arrive through Reaction, which makes the clicked unit the purchase target, refreshes the
 * name, informer and unlock button, and subscribes to that unit's change events. The scroll
 * buttons and the drag snapper share the currentItem index, which only works because
 * dataUnits.Items and the sibling order of the items are kept identical. On hide, an advert offer
 * can be shown at most once per day-of-year value.
 */
using System;
using System.Collections.Generic;
using DORLERA;
using DORLERA.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.HERO
{
    public class WindowSkins : CyreLor.UI.Window
    {
        [SerializeField] RectTransform unlockNowButtonPlacer;
        [SerializeField] DragSnapper dragger;
        [SerializeField] Button purchaseButton;
        [SerializeField] TextMeshProUGUI purchaseCost;
        [SerializeField] RectTransform skinInformerPlacer;
        [SerializeField] RectTransform root;
        [SerializeField] ToggleGroup skinsToggleGroup;
        [SerializeField] TextMeshProUGUI skinNameText;
        [SerializeField] ScrollRect skinsScroller;
        [SerializeField] Button scrollLeftButton;
        [SerializeField] Button scrollRightButton;
        [SerializeField] ReferencePriceAds priceShopCloseAds;

        /// <summary>
        /// Keys for stored data: the remove-ads purchase, the stored day of the last advert prompt,
        /// and an offer purchase whose ownership also suppresses the prompt.
        /// </summary>
        [Space]
        [SerializeField] private string dataPurchaseRemoveAdsId = "zalrarel.citygangs.removeads";
        [SerializeField] private string getFreeADSDateTimeId = "zalrarel.citygangs.removeadsDate";
        [SerializeField] private string dataPurchaseOfferId = "zalrarel.citygangs.offers.ironman";

        /// <summary>
        /// Toggle items keyed by unit Id; the dictionary is filled only while it is null in
        /// AfterShow and is reused on later shows.
        /// </summary>
        Dictionary<string, CyreLor.UI.ItemObjectCrowd> skins;
        ItemSkinInformer skinInformer;
        DataUnitsHero dataUnits;
        DataUnitHero dataToPurchase;
        DataPurchase dataPurchaseOffer;

        /// <summary>
        /// Holds a day-of-year number rather than a full date; ShowADS compares only that number.
        /// </summary>
        DataLong lastADSShowDate;
        /// <summary>
        /// Index into dataUnits.Items and the drag snapper position; it matches what is on screen
        /// only after UpdateItemsOrders has sorted the list.
        /// </summary>
        int currentItem;

        protected override void Awake()
        {
            base.Awake();
            purchaseButton.onClick.AddListener(OnSkinPurchaseTween);
            if(scrollLeftButton != null)
            {
                scrollLeftButton.onClick.AddListener(OnLeftScrollTween);
            }
            if(scrollRightButton != null)
            {
                scrollRightButton.onClick.AddListener(OnRightScrollTween);
            }
            // Loaded here rather than in AfterShow because ShowADS, reached from AfterHide, reads
            // both.
            lastADSShowDate = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, getFreeADSDateTimeId);
            dataPurchaseOffer = ExtensionsBase.GetData<DataPurchase>(ReferenceType.Purchases, dataPurchaseOfferId);
        }

        void OnLeftScrollTween()
        {
            if(scrollLeftButton != null)
            {
                // The scroll itself runs as the tween's callback, so the button animates before
                // the selection moves.
                scrollLeftButton.transform.TweenScale(OnScrollLeftSkins);
            }
        }

        void OnRightScrollTween()
        {
            if(scrollRightButton != null)
            {
                scrollRightButton.transform.TweenScale(OnScrollRightSkins);
            }
        }

        void OnScrollLeftSkins()
        {
            // Clamped rather than wrapped: at index 0 a left click reselects the first item.
            currentItem--;
            if (currentItem < 0)
                currentItem = 0;

            dragger.SetItem(currentItem);
            // Selecting by the Id at the sorted index works because UpdateItemsOrders gave each
            // item the sibling index of its unit in dataUnits.Items.
            skins[dataUnits.Items[currentItem].Id].Select();

        }


        void OnScrollRightSkins()
        {
            currentItem++;
            // The upper bound uses skins.Count, which equals the number of units at the time skins
            // was built.
            if (currentItem > skins.Count - 1)
                currentItem = skins.Count - 1;

            dragger.SetItem(currentItem);
            skins[dataUnits.Items[currentItem].Id].Select();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            if (dataUnits == null)
                dataUnits = ExtensionsBase.GetDatas<DataUnitsHero>(ReferenceType.Units);
            if (skins == null)
            {
                // Items are created once; later shows reuse them and only reorder and reselect.
                skins = new Dictionary<string, CyreLor.UI.ItemObjectCrowd>();
                var array = dataUnits.Items;
                foreach (DataUnitHero item in array)
                {
                    var element = ExtensionMethods.Create<CyreLor.UI.ItemObjectCrowd>(UIItemType.ItemObject, root, item, skinsToggleGroup);

                    // Shows the equipped unit's name immediately, before any item has been
                    // clicked.
                    if(item.Current && skinNameText != null)
                    {
                        skinNameText.text = item.Reference.Name.Translate();
                    }

                    skins.Add(item.Id, element);
                }
                // Tells the snapper how many positions it can snap to.
                dragger.ItemCount = skins.Count;
            }
            // Runs on every show, so units whose availability changed since the last show move
            // between the available and locked groups.
            UpdateItemsOrders();

            if (skins.Count > 0)
            {
                // Picks the first unit flagged Current; if none is flagged, currentItem keeps its
                // previous value, which is 0 on the first show.
                for (int i = 0; i < dataUnits.Items.Count; i++)
                {
                    var c = (DataUnitHero)dataUnits.Items[i];
                    if (c.Current)
                    {
                        currentItem = i;
                        skins[c.Id].Select();
                        break;
                    }
                }
                dragger.SetItem(currentItem);
            }
        }

        void UpdateItemsOrders()
        {
            var list = dataUnits.Items;
            // Puts units available to Payer before unavailable ones and orders each group by
            // Reference.Order. For example, C (available, order 1), A (available, order 3) and B
            // (locked, order 1) end up as C, A, B.
            list.Sort((one, two) =>
            {
                if (((DataUnitHero)two).Available(Payer))
                {
                    if (((DataUnitHero)one).Available(Payer))
                    {
                        return one.Reference.Order.CompareTo(two.Reference.Order);
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    if (((DataUnitHero)one).Available(Payer))
                    {
                        return -1;
                    }
                    else
                    {
                        return one.Reference.Order.CompareTo(two.Reference.Order);
                    }
                }
            });
            // Mirrors the sorted list into the hierarchy order so that list index and visual
            // position agree.
            for (int i = 0; i < list.Count; i++)
            {
                var data = list[i];
                skins[data.Id].gameObject.transform.SetSiblingIndex(i);
            }
        }

        void OnSkinPurchaseTween()
        {
            purchaseButton.transform.TweenScale(OnSkinPurchase);
        }

        private void OnSkinPurchase()
        {
            // Nothing is bought until an item click has set a purchase target.
            if (dataToPurchase != null)
            {
                dataToPurchase.DataPurchase.Buy();
            }
        }

        private void ShowADS()
        {
            // Only the day of the year is compared. The day is recorded before the ownership
            // checks, so those checks and the prompt run at most once for each such day.
            if (DateTime.Now.DayOfYear == lastADSShowDate.Value)
                return;
            lastADSShowDate.Set(DateTime.Now.DayOfYear);
            // Owning either the remove-ads purchase or the offer skips the prompt.
            if (ExtensionsBase.GetData<DataPurchase>(ReferenceType.Purchases, dataPurchaseRemoveAdsId).Count > 0)
                return;
            if(dataPurchaseOffer.Count > 0)
                return;
            priceShopCloseAds.Pay(Payer, OnPayAds);
        }

        private void OnPayAds(bool result)
        {
            // The result flag is ignored, so the remove-ads page is requested whether or not the
            // payment succeeded.
            ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.RemoveAds);
        }
        
        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);
            // The advert check runs each time the window closes.
            ShowADS();
        }

        private void UpdateInfo()
        {
            if (dataToPurchase == null)
                return;
            if (skinNameText != null)
                skinNameText.text = dataToPurchase.Reference.Name.Translate();
            // The informer is created on first use and updated in place afterwards.
            if (skinInformer != null)
            {
                skinInformer.UpdateItem(dataToPurchase);
            }
            else
            {
                skinInformer = ExtensionMethods.Create<ItemSkinInformer>(UIItemType.ItemSkinInformer, skinInformerPlacer, dataToPurchase);
            }
            // Locked units show the unlock button only when they have a purchase to buy; available
            // units hide it and force the informer visible.
            if (!dataToPurchase.Available(Payer))
            {
                unlockNowButtonPlacer.gameObject.SetActive(dataToPurchase.DataPurchase != null);
                if (purchaseCost != null && dataToPurchase.DataPurchase != null)
                {
                    purchaseCost.text = dataToPurchase.DataPurchase.FullPrice.Translate();
                }
            }else
            {
                unlockNowButtonPlacer.gameObject.SetActive(false);
                skinInformer.gameObject.SetActive(true);
            }
        }


        private void SetupCurrentPurchase(DataUnitHero unit)
        {
            // Detaches the previous target's handlers first, so switching units leaves no old
            // subscriptions and never doubles the calls.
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
                    // A purchase change can make the unit available, so the list is re-sorted as
                    // well as the info refreshed.
                    dataToPurchase.DataPurchase.OnChangedItem += UpdateItemsOrders;
                }
                dataToPurchase.OnChangedItem += UpdateInfo;
                // Keeps the scroll buttons stepping from the clicked unit rather than from the
                // last scrolled one.
                currentItem = dataUnits.Items.IndexOf(dataToPurchase);
            }
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            // ItemClick is expected to carry the clicked DataUnitHero as its first parameter.
            if (message == Message.ItemClick)
            {
                SetupCurrentPurchase(parameters.Get<DataUnitHero>(0));
                UpdateInfo();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribes so that later changes on the data objects do not call into a destroyed
            // window.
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
