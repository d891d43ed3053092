/*
 * Shop window that lists the objects of one reference type and group as UI items and shows
 * purchase controls for the selected object. AfterShow builds the items once, keyed by object id.
 * It then reorders them so that available objects come first, and selects the current one. An
 * ItemClick message of the same reference type makes the clicked object dataToPurchase and moves
 * the change subscriptions onto it. UpdateInfo then redraws the name, informer, price and visible
 * buttons. The scaled purchase button calls Buy on the object's DataPurchase, while the money
 * button calls the object's Buy with Payer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyreLor.UI;
using DORLERA.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
	public class WindowObjectsCrowdShop : Window
	{
		[SerializeField] private ReferenceType refType = ReferenceType.Units;
		[SerializeField]
		RectTransform unlockNowButtonPlacer;
		[SerializeField]
		DragSnapper dragger;
		[SerializeField]
		Button purchaseButton;
		[SerializeField]
		Button purchaseButtonMoney;
        [SerializeField]
        RectTransform priceParent;
        [SerializeField]
        RectTransform purchaseButtonParent;
		[SerializeField]
		RectTransform buttonsParent;
		[SerializeField]
		Button closeButton;
		[SerializeField]
		TextMeshProUGUI purchaseCost;
		[SerializeField]
		RectTransform skinInformerPlacer;
        [SerializeField]
        RectTransform root;
        [SerializeField]
        ToggleGroup skinsToggleGroup;
        [SerializeField]
        TextMeshProUGUI skinNameText;
        [SerializeField]
        ScrollRect skinsScroller;
        [SerializeField]
        ObjectGroup group;


        List<DataObjectCrowd> list;
		/// <summary>
		/// Built on the first AfterShow and kept for later shows; null means the items have not
		/// been created yet.
		/// </summary>
		Dictionary<string, ItemObjectCrowd> items;
		ItemSkinInformer skinInformer;

		DataResource dataResourceSkinCloseCount;
		DataObjectsCrowd dataObjects;
		DataPurchase dataPurchaseOffer;


		protected override void Awake()
		{
			base.Awake();

            purchaseButton.onClick.AddListener(OnSkinPurchaseTween);
            purchaseButtonMoney.onClick.AddListener(OnPurchaseMoneyClick);
			closeButton.onClick.AddListener(OnCloseClick);
            // The reference type's data is resolved once here; AfterShow, sorting and UpdateInfo
            // all read it afterwards.
            dataObjects = refType.GetDatas<DataObjectsCrowd>();
        }

        private void OnPurchaseMoneyClick()
        {
	        // Does nothing until an item click has set dataToPurchase.
	        if (dataToPurchase != null)
		        dataToPurchase.Buy(Payer);
        }

        /// <summary>
        /// The object whose details and buttons are shown; it changes only through
        /// SetupCurrentPurchase, so its change subscriptions follow it.
        /// </summary>
        DataObjectCrowd dataToPurchase;
		protected override void AfterShow(params object[] parameters)
		{
            base.AfterShow(parameters);

            if (items == null)
            {
                items = new Dictionary<string, ItemObjectCrowd>();
                list = dataObjects.GetItems(group);

                foreach (var item in list)
                {
                    // Each item is parented under root and joins skinsToggleGroup; the name text
                    // is filled from the object marked current.
                    ItemObjectCrowd skinItem = UIItemType.ItemObject.Create<ItemObjectCrowd>(root, item, skinsToggleGroup);
                    if (item.IsCurrent && skinNameText != null)
                        skinNameText.text = item.Reference.Name.Translate();
                        // Dictionary.Add throws on a repeated key, so object ids within a group
                        // must be unique.
                        items.Add(item.Id, skinItem);
                }

                // The snapper gets the item count only when the items are built, not on later
                // shows.
                dragger.ItemCount = items.Count;
            }

            // Reordering runs on every show because availability can change while the window is
            // hidden.
            UpdateItemsOrders();

            if(items.Count > 0)
            {
                // Only the first object marked IsCurrent is selected; if none is current, no item
                // is selected. Its id must have an item from the first build.
                list = dataObjects.GetItems(group);

                for (int i = 0; i < list.Count; i++)
                {
                    var item = list[i];
                    if(item.IsCurrent)
                    {
                        items[item.Id].Select();
                        break;
                    }

                }                
            }
        }


        void UpdateItemsOrders()
        {
            var list2 = dataObjects.GetItems(group);
            // Available objects sort before unavailable ones, and each half sorts by
            // Reference.Order. Example: available Order 5, unavailable Order 1 and available Order
            // 2 end as 2, 5, 1.
            list2.Sort((one, two) =>
                        {
                            if (one.Available(Payer))
                            {
                                if (two.Available(Payer))
                                    return one.Reference.Order.CompareTo(two.Reference.Order);
                                else
                                    return -1;
                            }
                            else
                            {
                                if (two.Available(Payer))
                                    return 1;
                                else
                                    return one.Reference.Order.CompareTo(two.Reference.Order);
                            }

                        });

            // Each item's sibling index becomes its sorted position under root. Objects without an
            // item are skipped but still use up their index.
            if (items != null)
            {
                for (int i = 0; i < list2.Count; i++)
                {
                    if (list2[i] != null && items.ContainsKey(list2[i].Id))
                        items[list2[i].Id].transform.SetSiblingIndex(i);
                }
            }

        }

        void OnSkinPurchaseTween()
        {
            purchaseButton.transform.TweenScale(OnSkinPurchase);
        }

        void OnSkinPurchase()
        {
            // Without a selection the click does nothing.
            if (dataToPurchase != null)
            {
                dataToPurchase.DataPurchase.Buy();
            }
        }

        void OnCloseClick()
		{
			closeButton.transform.TweenScale(OnCloseTweenComplete);
		}

		void OnCloseTweenComplete()
		{
			Close(-1);
		}

		public override void Close(float timeout = -1)
		{
			base.Close(timeout);
		}

		void OnPayAds(bool result)
		{
			// Requests the RemoveAds page at most once per day of year. Example: with 45 stored, a
			// call on day 45 returns, and a call on day 46 stores 46 and requests the page.
			if (DateTime.Now.DayOfYear == lastADSShowDate.Value)
				return;

			lastADSShowDate.Set(DateTime.Now.DayOfYear);
			StaticType.UI.Reaction(Message.RequestPage, Page.RemoveAds);
		}

		protected override void AfterHide(params object[] parameters)
		{
			base.AfterHide(parameters);
		}
		DataLong lastADSShowDate;
		int currentItem;
		DataLong dataLongAdsOnCloseSkins;

        ItemPriceView itemPrice;

        /// <summary>
        /// Runs on item clicks and whenever the selected object or its purchase reports a change;
        /// without a selection it does nothing.
        /// </summary>
        void UpdateInfo()
		{
            if (dataToPurchase == null)
                return;

            if (skinNameText != null)
                skinNameText.text = dataToPurchase.Reference.Name.Translate();

            if (skinInformer != null)
            {
                skinInformer.UpdateItem(dataToPurchase);
            }
            else
            {
                // The informer is created on the first call and reused through UpdateItem
                // afterwards, so it is never null below.
                skinInformer = UIItemType.ItemSkinInformer.Create<ItemSkinInformer>(skinInformerPlacer, dataToPurchase, dataObjects);
            }

            // For a locked object, the unlock-now placer shows only when a DataPurchase exists,
            // and the money area shows only when Reference.CanBuy is true.
            if(!dataToPurchase.Available(Payer))
            {
                unlockNowButtonPlacer.gameObject.SetActive(dataToPurchase.DataPurchase != null);

                if(purchaseCost!= null)
                    if(dataToPurchase.DataPurchase != null)
                        purchaseCost.text = dataToPurchase.DataPurchase.FullPrice.Translate();


                purchaseButtonParent.gameObject.SetActive(dataToPurchase.Reference.CanBuy);

                if(dataToPurchase.Reference.CanBuy)
                {
                    // The money button stays visible but is disabled when Payer cannot cover the
                    // price. The price view is created once and then updated.
                    purchaseButtonMoney.interactable = dataToPurchase.Reference.Price.Check(Payer);
                    if (itemPrice == null)
                        itemPrice = UIItemType.ItemPriceView.Create<ItemPriceView>(priceParent, dataToPurchase.Reference.Price);
                    else
                        itemPrice.UpdateItem(dataToPurchase.Reference.Price);

                }else
                {
                    purchaseButtonParent.gameObject.SetActive(false);
                }

                // Must run after both placers are set, because it reads their activeSelf; the row
                // hides when neither buy option applies.
                buttonsParent.gameObject.SetActive(purchaseButtonParent.gameObject.activeSelf || unlockNowButtonPlacer.gameObject.activeSelf);

            }    
            else
            {
                // An available object hides every buy control and keeps only the informer visible.
                purchaseButtonParent.gameObject.SetActive(false);
                unlockNowButtonPlacer.gameObject.SetActive(false);
                skinInformer.gameObject.SetActive(true);
                buttonsParent.gameObject.SetActive(false);
            }

		}




        /// <summary>
        /// Detaches the handlers from the previous object and its purchase before switching, so
        /// only the selected object triggers UpdateInfo. Passing null clears the selection.
        /// </summary>
        void SetupCurrentPurchase(DataObjectCrowd unit)
        {
            if (dataToPurchase != null)
            {
                if(dataToPurchase.DataPurchase != null)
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
                    // Purchase changes also reorder the items, since buying can change
                    // availability.
                    dataToPurchase.DataPurchase.OnChangedItem += UpdateItemsOrders;
                }

                dataToPurchase.OnChangedItem += UpdateInfo;
                // The index refers to the full Items list, not to the group list that the items
                // were built from.
                currentItem = dataObjects.Items.IndexOf(dataToPurchase);
            }
		}

		#region Implementation of Subscriber

		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);
			if(message == Message.ItemClick)
			{
                // Clicks whose parameters carry another reference type are ignored.
                if (parameters.Get<ReferenceType>() != refType)
                    return;

                SetupCurrentPurchase(parameters.Get<DataObjectCrowd>());
                UpdateInfo();
			}
		}
		#endregion

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Detaches the same handlers that SetupCurrentPurchase attached, so data objects stop
            // calling into this destroyed window.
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
