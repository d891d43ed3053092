/*
 * A shop row that offers the next grade of one permanent bonus. It shows the current and next
 * value of the bonus's first setting as a from→to percentage. Initialize stores the bonus data,
 * wires the buy button and subscribes to the bonus's change event; OnDestroy unsubscribes.
 * UpdateItem shows the next grade, or the current grade at max level with the price, arrow and
 * target value hidden. A buy click plays a scale tween, sends the shop-buy reaction and redraws at
 * once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    using DG.Tweening;

    public class ItemShopTycoonMergeGames : UIBase, IUIItem
    {
        [SerializeField] Image unitIcon;
        [SerializeField] TextMeshProUGUI unitPrice;
        [SerializeField] TextMeshProUGUI unitLevel;

        [Space]
        [SerializeField] TextMeshProUGUI descriptionText;
        [SerializeField] TextMeshProUGUI amountFromText;
        [SerializeField] RectTransform arrowPlacer;
        [SerializeField] TextMeshProUGUI amountToText;
        [SerializeField] TextMeshProUGUI buttonBuyText;

        [Space]
        [SerializeField] RectTransform itemPricePlacer;
        [SerializeField] Button buyButton;
        [SerializeField] TMP_FontAsset enabledFont;
        [SerializeField] TMP_FontAsset disabledFont;

        [Space]
        [SerializeField] TextMeshProUGUI saleText;
        [SerializeField] Image saleIcon;

        string saleIconPath = "";
        /// <summary>
        /// Stored as a long starting at -1; the ID property exposes it cast to int.
        /// </summary>
        long id = -1;

        DataPermanentBonus bonuses;

        IPrice priceInfo;

        IUIItem priceViewVerticalItem;

        /// <summary>
        /// Reads buyButton.interactable, so it has to run after UpdateItem has set interactable.
        /// The swap happens only when both fonts are assigned.
        /// </summary>
        private void UpdateFont()
        {
            if (enabledFont != null && disabledFont != null)
            {
                if (buyButton.interactable)
                {
                    buttonBuyText.font = enabledFont;
                }
                else
                {
                    buttonBuyText.font = disabledFont;
                }
            }
        }

        public int ID
        {
            get => (int)id;
            set => id = value;
        }

        public UIItemType ItemType => UIItemType.ItemShopTycoon;

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(object[] parameters)
        {
            bonuses = parameters.Get<DataPermanentBonus>(0);
            buyButton.onClick.AddListener(TweenBuyButton);
            bonuses.OnChangedItem += UpdateItem;
            UpdateItem(bonuses);
        }

        /// <summary>
        /// This parameterless overload fits the OnChangedItem handler. It forwards the stored bonus
        /// data to the main UpdateItem.
        /// </summary>
        private void UpdateItem()
        {
            UpdateItem((Data)bonuses);
        }

        private void OnDestroy()
        {
            if (bonuses != null)
            {
                bonuses.OnChangedItem -= UpdateItem;
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if it receives any Data other than a
        /// DataPermanentBonus.
        /// </summary>
        public void UpdateItem(Data newBonusesData)
        {
            var newBonuses = (DataPermanentBonus)newBonusesData;

            var nextGrade = newBonuses.NextGrade;
            var currentGrade = newBonuses.CurrentGrade;

            // A null next grade marks max level. The current grade then stands in so the row still
            // shows icon, name and values. If both grades are null, nothing on the row is touched.
            var isCurrentGrade = false;
            if (nextGrade == null)
            {
                isCurrentGrade = true;
                nextGrade = currentGrade;
            }

            if (nextGrade != null)
            {
                priceInfo = nextGrade.Price;

                // The icon comes from the price's "slot" icon, not from the grade.
                var sprite = ResourcesLoader.Load<Sprite>(nextGrade.Price.GetIcon("slot", ""));
                if (sprite != null)
                {
                    unitIcon.sprite = sprite;
                }

                if (unitPrice != null)
                {
                    unitPrice.text = nextGrade.Price.GetAmountString(Payer);
                }

                if (unitLevel != null)
                {
                    unitLevel.text = nextGrade.Price.Level.ToString();
                }

                sprite = ResourcesLoader.Load<Sprite>(saleIconPath);
                if (sprite != null)
                {
                    saleIcon.sprite = sprite;
                }

                if (descriptionText != null)
                {
                    // Shows the translated grade name followed by a size-28 rich-text tag and the
                    // level in parentheses.
                    descriptionText.text = nextGrade.Name.Translate() + " <size=28>" + "(" + "c_lv".Translate() + " " + nextGrade.Level.ToString() + ")";
                }

                if (saleText != null)
                {
                    saleText.text = "0%";
                }

                // Both values come from the first entry of each grade's settings. At max level
                // both sides read the current grade, but the target text is hidden further down.
                if (currentGrade != null)
                {
                    amountFromText.text = currentGrade.Settings.Items[0].ToPercent() + "%";
                }

                if (nextGrade != null)
                {
                    amountToText.text = nextGrade.Settings.Items[0].ToPercent() + "%";
                }

                if (priceInfo != null && isCurrentGrade == false)
                {
                    // The button is enabled only when the payer passes the price check for the
                    // next grade.
                    buyButton.interactable = priceInfo.Check(Payer) && nextGrade != null;
                    buttonBuyText.text = "c_level_up".Translate();
                    arrowPlacer.gameObject.SetActive(true);
                    amountToText.gameObject.SetActive(true);
                }
                else
                {
                    // The max-level state also hides itemPricePlacer, and only this branch changes
                    // that placer.
                    buttonBuyText.text = "c_max_level".Translate();
                    itemPricePlacer.gameObject.SetActive(false);
                    arrowPlacer.gameObject.SetActive(false);
                    amountToText.gameObject.SetActive(false);
                    buyButton.interactable = false;
                }

                UpdateFont();
            }

        }

        /// <summary>
        /// Hands OnBuyClick to the scale tween, so the purchase runs as the tween's action.
        /// </summary>
        private void TweenBuyButton()
        {
            buyButton.transform.TweenScale(OnBuyClick);

        }

        void OnBuyClick()
        {
            // Sends the buy reaction for this bonus's reference id and then redraws from the same
            // bonus object, in addition to any redraw raised by OnChangedItem.
            Reaction(StaticType.UI, Message.ItemShopBuy, ReferenceType.PermatentBonuses, bonuses.ReferenceId);

            UpdateItem(bonuses);
        }

        public void Move(int index)
        {
        }
    }
}
