/*
 * A shop row for one merge unit. It shows the unit's name, icon, level, sale badge and earning
 * rate, plus a buy control that is either a price view or a requirement view. Initialize stores
 * the unit data and the slot data, takes a no-slot callback and a gem-shop callback, and
 * subscribes to unit and resource changes. Each refresh runs UpdateItem, which gets the price for
 * the payer, chooses visible or hidden art and hands off to UpdateButton. UpdateButton swaps the
 * child control by whether the unit's level requirement is met. The resource handler is added
 * again in OnEnable and removed in OnDisable and OnDestroy. A buy click needs both funds and a
 * free slot.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    using DG.Tweening;
    using static WindowShopMergeGame;

    public class ItemShopUnitMergeGames : UIBase, IUIItem
    {
        [SerializeField] TextMeshProUGUI unitName;
        [SerializeField] Image unitIcon;

        [SerializeField] TextMeshProUGUI saleText;
        [SerializeField] RectTransform saleIcon;
        [SerializeField] RectTransform charactersPlacer;

        [Space]
        [SerializeField] Button buttonBuy;
        [SerializeField] Image btnBackImage;
        [SerializeField] Sprite imgGoldPriceButton;
        [SerializeField] Sprite imgGemPriceButton;
        [SerializeField] Sprite imgADSPriceButton;
        [SerializeField] Sprite imgUnavailableButton;
        [SerializeField] RectTransform buyButtonPlacer;
        [SerializeField] Image imageRequirement;
        [SerializeField] Image backImage;
        [SerializeField] TextMeshProUGUI levelText;

        string saleIconPath = "";
        string unitIconPath = "";

        long id = -1;

        DataUnitMerge unitData;
        DataSlots dataSlots;
        RequirementUnitLevel requirement;

        DataResources dataResources;

        IPrice priceInfo;

        /// <summary>
        /// These are the characteristic views under charactersPlacer, which UpdateCharacters
        /// destroys and rebuilds.
        /// </summary>
        List<IUIItem> charDescriptors;

        IUIItem buttonBuyItem;

        /// <summary>
        /// Becomes true once the view with the real earning value exists; after that
        /// UpdateCharacters does nothing.
        /// </summary>
        bool charsIsRedrawn;

        /// <summary>
        /// Records whether buttonBuyItem is a price view (true) or a requirement view (false), so
        /// UpdateButton knows when to replace it. It starts true, but the null check on
        /// buttonBuyItem still handles the first pass.
        /// </summary>
        bool isPriceButton = true;

        ShowNoSlotCaptionDelegate onShowDelegate;
        OpenGemShopWindow OpenGemShopWindow;

        void OnDrawGizmos()
        {
            Vector3[] corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            Debug.DrawLine(corners[0], corners[1], Color.green);
            Debug.DrawLine(corners[1], corners[2], Color.green);
            Debug.DrawLine(corners[2], corners[3], Color.green);
            Debug.DrawLine(corners[3], corners[0], Color.green);
        }

        /// <summary>
        /// Same vertical-overlap test as the other shop rows: the row is active when its top is at
        /// or above the parent's bottom and its bottom is at or below the parent's top.
        /// </summary>
        public void SetVisibleInRect(RectTransform parentRect)
        {
            Vector3[] corners = new Vector3[4];

            rectTransform.GetWorldCorners(corners);

            Vector3[] parentCorners = new Vector3[4];
            parentRect.GetWorldCorners(parentCorners);

            gameObject.SetActive(parentCorners[0].y <= corners[2].y && parentCorners[2].y >= corners[0].y);
        }

        public int ID
        {
            get => (int)id;
            set => id = value;
        }

        public UIItemType ItemType => UIItemType.ItemShopUnit;

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(object[] parameters)
        {
            // The unit data must be set before UpdateItem, which reads it throughout.
            unitData = parameters.Get<DataUnitMerge>(0);
            unitData.OnChangedItem += UpdateItem;
            dataSlots = GetDatas<DataSlots>(ReferenceType.Slots);
            onShowDelegate = parameters.Get<ShowNoSlotCaptionDelegate>(0);
            OpenGemShopWindow = parameters.Get<OpenGemShopWindow>(0);
            // The row's id is the unit's BuyNumber, read once here.
            id = unitData.BuyNumber;
            UpdateItem();

            buttonBuy.onClick.AddListener(TweenBuyButton);

            // UpdateItem has already built the characteristics, so here charsIsRedrawn is true and
            // this call does nothing.
            UpdateCharacters();

            if (dataResources == null)
            {
                dataResources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources);
            }
             dataResources.OnChangedCollection += UpdateItem;
        }

        /// <summary>
        /// The null guards cover the fields that only Initialize sets. A row that is enabled again
        /// redraws to catch changes it missed while OnDisable had removed the resource handler.
        /// </summary>
        private void OnEnable()
        {
            if (dataResources != null)
            {
                dataResources.OnChangedCollection += UpdateItem;
            }
            if(unitData != null)
            {
                UpdateItem();
            }
        }

        private void OnDisable()
        {
            if (dataResources != null)
            {
                dataResources.OnChangedCollection -= UpdateItem;
            }
        }

        /// <summary>
        /// On the first call a placeholder view (value 0, inactive) is created. charsIsRedrawn is
        /// still false, so the same call destroys it and adds the real view with the unit's current
        /// Earning value. The net result is a single view.
        /// </summary>
        private void UpdateCharacters()
        {
            if (charDescriptors == null)
            {
                charDescriptors = new List<IUIItem>();
                charDescriptors.Add(CreateCharacterView("character_earning".Translate(), 0, true));
                
                charsIsRedrawn = false;
            }

            if (charsIsRedrawn == false)
            {
                if(charDescriptors != null)
                {
                    foreach (var item in charDescriptors)
                    {
                        item.DestroySelf();
                    }

                    charDescriptors.Clear();
                }

                charDescriptors.Add(CreateCharacterView("character_earning".Translate(), unitData.Reference.Settings[SettingName.Earning].current));

                charsIsRedrawn = true;
            }
        }

        private IUIItem CreateCharacterView(string charLabel, float charValue, bool isUnactive = false)
        {
            // The value gets a "/" plus the translated seconds label as its suffix.
            return UIItemType.ItemEarningView.Create(charactersPlacer, charLabel, charValue, isUnactive , "/" + "label_sec".Translate());
        }

        /// <summary>
        /// Gem prices always get the gem sprite, whatever the payer can afford. Gold prices get the
        /// gold sprite or the unavailable sprite depending on the price check. Any other resource
        /// gets the ADS sprite.
        /// </summary>
        private void UpdateButtonIcon(IPrice _price)
        {
            if (_price.ResourceId == "resources.gems")
            {
                btnBackImage.sprite = imgGemPriceButton;
            }
            else if (_price.ResourceId == "resources.gold")
            {
                if (_price.Check(Payer))
                {
                    btnBackImage.sprite = imgGoldPriceButton;
                }
                else
                {
                    btnBackImage.sprite = imgUnavailableButton;
                }
            }
            else
            {
                btnBackImage.sprite = imgADSPriceButton;
            }
        }

        /// <summary>
        /// The price view prefab is chosen with the same resource split as the button sprite: gold,
        /// gems, or anything else as ADS. The button background is set at the same time.
        /// </summary>
        private IUIItem CreateButtonBuy(IPrice _price, IPayer payer, RectTransform parent)
        {
            IUIItem temp;

            if (_price.ResourceId == "resources.gold")
            {
                temp = UIItemType.ItemPriceViewUnit.Create(parent, _price, payer);
            }
            else if (_price.ResourceId == "resources.gems")
            {
                temp = UIItemType.ItemPriceViewUnitGem.Create(parent, _price, payer);
            }
            else
            {
                temp = UIItemType.ItemPriceViewUnitADS.Create(parent, _price, payer);
            }

            UpdateButtonIcon(_price);

            return temp;
        }

        private IUIItem CreateButtonRequirement(RequirementUnitLevel _requirement, IPayer _payer, RectTransform _buyButtonPlacer)
        {
            return UIItemType.ItemRequirement.Create(_buyButtonPlacer, _requirement, _payer);
        }

        private void OnDestroy()
        {
            if(unitData != null)
            {
                unitData.OnChangedItem -= UpdateItem;
            }

            if (dataResources != null)
            {
                dataResources.OnChangedCollection -= UpdateItem;
            }
        }

        public void UpdateItem()
        {
            // The price is taken from the reference for the current payer, so it can change
            // between refreshes.
            priceInfo = unitData.Reference.GetPrice(Payer);
            requirement = unitData.Reference.Requrement;

            if (levelText != null)
            {
                levelText.text = unitData.Reference.Level.ToString();
            }

            if (unitName != null)
            {
                // Units the player has never owned keep their name masked.
                if (unitData.OwnNumber == 0)
                {
                    unitName.text = "??????";
                }
                else
                {
                    unitName.text = unitData.Reference.Name.Translate();
                }
            }

            Sprite sprite;

            // The full "slot" icon shows once the requirement is met or the unit is owned.
            // Otherwise the "hidden" icon is used.
            if (requirement.Check(Payer) || unitData.OwnNumber > 0)
            {
                sprite = ResourcesLoader.Load<Sprite>(unitData.Reference.GetIcon("slot", ""));
            }
            else
            {
                sprite = ResourcesLoader.Load<Sprite>(unitData.Reference.GetIcon("hidden", ""));
            }
            if (sprite != null)
            {
                unitIcon.sprite = sprite;
            }

            backImage.enabled = unitData.OwnNumber > 0;
            // If the sprite fails to load, the background keeps its current sprite.
            backImage.sprite = ResourcesLoader.Load<Sprite>(unitData.Reference.GetIcon("slot", "")) ?? backImage.sprite;

            // The sale badge shows only when the unit has a non-empty Bonus string, which is also
            // its text.
            saleIcon.gameObject.SetActive(!ExtensionsBase.IsNullOrEmpty(unitData.Bonus));
            if (!ExtensionsBase.IsNullOrEmpty(unitData.Bonus) && saleText != null)
            {
                saleText.text = unitData.Bonus;
            }

            // Ad-paid prices count as passing the price check.
            UpdateButton(priceInfo.ResourceId == "resources.ads" ? true : priceInfo.Check(Payer));

            UpdateCharacters();
        }

        private void UpdateButton(bool priceCheck)
        {
            if (requirement.Check(Payer))
            {
                // The price view is rebuilt when none exists or the current child is a requirement
                // view. Otherwise the existing price view and background sprite are updated in
                // place.
                if (buttonBuyItem == null || isPriceButton == false)
                {
                    if (isPriceButton == false && buttonBuyItem != null)
                    {
                        buttonBuyItem.DestroySelf();
                        buttonBuyItem = null;
                    }

                    buttonBuyItem = CreateButtonBuy(priceInfo, Payer, buyButtonPlacer);
                }
                else
                {
                    ((ItemPriceView)buttonBuyItem).UpdateItem(priceInfo);
                    UpdateButtonIcon(priceInfo);
                }

                // Gem prices keep the button clickable even when the payer cannot afford them, so
                // OnBuyClick can open the gem shop. For example, an unaffordable gem price stays
                // interactable, while an unaffordable gold price does not.
                buttonBuy.interactable = (priceInfo != null & priceCheck) || priceInfo.ResourceId == "resources.gems";

                isPriceButton = true;
            }
            else
            {
                // With the requirement unmet, the button is disabled and the child becomes a
                // requirement view. A leftover price view is destroyed first, and an existing
                // requirement view is updated in place.
                buttonBuy.interactable = false;

                if (buttonBuyItem == null || isPriceButton == true)
                {
                    if (isPriceButton == true && buttonBuyItem != null)
                    {
                        buttonBuyItem.DestroySelf();
                        buttonBuyItem = null;
                    }

                    buttonBuyItem = CreateButtonRequirement(requirement, Payer, buyButtonPlacer);
                }
                else
                {
                    ((ItemRequirementViewMergeGames)buttonBuyItem).UpdateItem(requirement);
                }

                // Uses Unity's implicit bool on the Image, so an unassigned requirement image is
                // skipped.
                if (imageRequirement)
                {
                    var sprite = ResourcesLoader.Load<Sprite>(requirement.Icon);
                    if (sprite != null)
                    {
                        imageRequirement.sprite = sprite;
                    }
                }

                isPriceButton = false;
            }
        }

        private void TweenBuyButton()
        {
            // Hands OnBuyClick to the scale tween, so the purchase runs as the tween's action.
            buttonBuy.transform.TweenScale(OnBuyClick);
        }

        void OnBuyClick()
        {
            if (priceInfo.Check(Payer))
            {
                // A purchase needs a free slot from the slot data as well as funds. Without one,
                // the no-slot callback supplied at Initialize runs instead.
                if (dataSlots.GetFree() != null)
                {
                    Reaction(StaticType.UI, Message.ItemShopBuy, ReferenceType.Units, unitData.ReferenceId);
                    // Redraws right after the reaction, so the price, button and characteristics
                    // reflect the purchase.
                    UpdateItem();
                }
                else
                {
                    onShowDelegate();
                }
            }
            else
            {
                // Only a gem shortfall leads anywhere: it opens the gem shop. Other shortfalls do
                // nothing here.
                if(priceInfo.ResourceId == "resources.gems")
                {
                    OpenGemShopWindow();
                }
            }
        }

        public void Move(int index)
        {
        }
    }
}
