/*
 * Drives one selectable catalogue tile for a crowd object. Initialize takes the data object and
 * toggle group from the parameters, sets the icon, subscribes UpdateData to change events on the
 * data object and its purchase data, and renders once. UpdateData redraws the current-item check,
 * the lock overlays, a color pair chosen by unit type, the icon and an optional price view. A
 * click forces the toggle on and posts an ItemClick message with the data object and its reference
 * type. OnDestroy removes the same two subscriptions.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemObjectCrowd : UIBase, IUIItem
    {
        #region Serialize fields
        [SerializeField]
        private Image skinIcon;
        [SerializeField]
        private RectTransform lockedBG;
        [SerializeField]
        private RectTransform shoreImagePlacer;
        [SerializeField]
        private RectTransform usedSkinCheckIcon;
        [SerializeField]
        private Toggle skinToggle;
        [SerializeField]
        private ColorSet[] colors;
        [SerializeField]
        private Image back;
        [SerializeField]
        private Image gradient;
        [SerializeField]
        private Transform pricePlacement;
        #endregion

        private ItemPriceView itemPrice;
        private DataObjectCrowd dataObject;


        /// <summary>
        /// Built lazily on first access from the serialized colors array, keyed by Type; with
        /// duplicate types the later entry wins.
        /// </summary>
        private Dictionary<string, ColorSet> colorSets;

        private Dictionary<string, ColorSet> ColorSets
        {
            get
            {
                if (colorSets == null)
                {
                    colorSets = new Dictionary<string, ColorSet>();
                    foreach (ColorSet col in colors)
                    {
                        colorSets[col.Type] = col;
                    }
                }
                return colorSets;
            }
        }

        #region Properties
        /// <summary>
        /// Uses the GameObject instance id; assigned values are ignored.
        /// </summary>
        public int ID { get => gameObject.GetInstanceID(); set { } }
        #endregion

        #region Public methods
        public void OnItemClick()
        {
            skinToggle.isOn = true;
            if (dataObject != null)
            {
                StaticType.UI.Reaction(Message.ItemClick, dataObject, dataObject.Reference.Type);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Removes both handlers added in Initialize, so change events fired after destruction no
        /// longer reach this tile.
        /// </summary>
        void OnDestroy()
        {
            if (dataObject != null)
            {
                dataObject.OnChangedItem -= UpdateData;
                if (dataObject.DataPurchase != null)
                {
                    dataObject.DataPurchase.OnChangedItem -= UpdateData;
                }
            }
        }
        void UpdateData()
        {
            if (dataObject == null) { return; }
            usedSkinCheckIcon.gameObject.SetActive(dataObject.IsCurrent);
            if (shoreImagePlacer != null)
            {
                // The lock overlays show while the item is not available to Payer.
                shoreImagePlacer.gameObject.SetActive(!dataObject.Available(Payer));
            }
            if (lockedBG != null)
            {
                lockedBG.gameObject.SetActive(!dataObject.Available(Payer));
            }

            ColorSet result = null;
            // Falls back to the first color set when the unit type has no entry; with an empty
            // array no colors are applied.
            if (!ColorSets.TryGetValue(dataObject.Reference.TypeUnit, out result))
            {
                if (colors.Length > 0)
                {
                    result = colors[0];
                }
            }
            if (result != null)
            {
                if (back != null)
                {
                    back.color = result.Back;
                }
                if (gradient != null)
                {
                    gradient.color = result.Gradient;
                }
            }


            var sprite = ResourcesLoader.Load<Sprite>(dataObject.Reference.Icon);
            skinIcon.sprite = sprite;

            // A price view exists only while the item is unavailable and buyable. It is created
            // once under pricePlacement and updated in place afterwards. As soon as either
            // condition fails it is destroyed and nulled, so a later lock creates a new one.
            if (!dataObject.Available(Payer) && dataObject.Reference.CanBuy)
            {
                if (itemPrice == null)
                {
                    itemPrice = UIItemType.ItemPriceView.Create<ItemPriceView>(pricePlacement, dataObject.Reference.Price);
                }
                else
                {
                    itemPrice.UpdateItem(dataObject.Reference.Price);
                }
            }
            else
            {
                if (itemPrice != null)
                {
                    itemPrice.DestroySelf();
                    itemPrice = null;
                }
            }
        }

        /// <summary>
        /// Selection from code takes the same path as a click, so the ItemClick message is posted
        /// too.
        /// </summary>
        internal void Select()
        {
            skinToggle.isOn = true;
            OnItemClick();
        }
        #endregion

        #region IUIItem
        public UIItemType ItemType => UIItemType.ItemObject;
        public void Initialize(object[] parameters)
        {
            dataObject = parameters.Get<DataObjectCrowd>(0);

            if (dataObject != null && skinIcon)
            {
                var isSprite = ResourcesLoader.Load<Sprite>(dataObject.Reference.Icon);
                if (isSprite)
                {
                    skinIcon.sprite = isSprite;
                }
            }

            skinToggle.group = parameters.Get<ToggleGroup>(0);
            // Both change events share one handler, so any change to the object or its purchase
            // state redraws the whole tile.
            dataObject.OnChangedItem += UpdateData;
            if (dataObject.DataPurchase != null)
            {
                dataObject.DataPurchase.OnChangedItem += UpdateData;
            }
            UpdateData();
        }
        public void Move(int index) { }
        public void DestroySelf() => Destroy(gameObject);
        #endregion
    }
}
