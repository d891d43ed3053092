/*
 * Button that buys the current fast-buy merge unit in one tap. Start looks up the unit, slot and
 * gold data and subscribes UpdateInfo to gold changes and to changes in the units collection.
 * UpdateInfo fills in the icon, level and price and sets whether the button can be pressed. A
 * click runs a scale tween, then FastBuy sends an ItemShopBuy reaction when a free slot exists;
 * otherwise it shows a no-slots caption for a fixed time.
 */
namespace CyreLor.UI
{
    using System.Collections;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class ButtonFastBuyUnitMergeGames : UIBase
    {
        #region SerializedFields
        [SerializeField] private Button                     button;
        [SerializeField] private Image                      iconUnit;
        [SerializeField] private TextMeshProUGUI            level;
        [SerializeField] private TextMeshProUGUI            price;
        [SerializeField] private RectTransform              noSlotsCaptionPanel;
        /// <summary>
        /// Seconds the no-slots caption stays visible.
        /// </summary>
        [SerializeField] private int                        timeToShowNoSlotCaption = 2;
        #endregion SerializedFields

        #region PrivateFields
        private DataUnitsMerge                              dataUnits;
        private ReferenceSettingsLevelHelper                settingsLevelHelper;
        private DataResource                                dataGold;
        private DataUnitMerge                               currentFastBuyUnit;
        private DataSlots                                   dataSlots;
        private Coroutine                                   showNoSlotsCaptionCorutine;
        #endregion PrivateFields

        #region Methods
        public void ShowNoSlotCaption()
        {
            // A caption still showing from an earlier press is hidden and its coroutine stopped,
            // so a new press restarts the full timer. With 2 seconds, pressing again after 1
            // second keeps the caption up for 2 more seconds.
            if (showNoSlotsCaptionCorutine != null)
            {
                noSlotsCaptionPanel.gameObject.SetActive(false);
                StopCoroutine(showNoSlotsCaptionCorutine);
            }

            showNoSlotsCaptionCorutine = StartCoroutine(OnShowNoSlotCaption());
        }

        IEnumerator OnShowNoSlotCaption()
        {
            noSlotsCaptionPanel.gameObject.SetActive(true);

            yield return new WaitForSeconds(timeToShowNoSlotCaption);

            noSlotsCaptionPanel.gameObject.SetActive(false);
        }

        private void Start()
        {
            button.onClick.AddListener(OnFastBuyClick);
            settingsLevelHelper = new ReferenceSettingsLevelHelper();
            dataUnits = GetDatas<DataUnitsMerge>(ReferenceType.Units);
            dataSlots = GetDatas<DataSlots>(ReferenceType.Slots);
            dataGold = GetData<DataResource>(ReferenceType.Resources, "resources.gold");

            if (dataGold != null)
            {
                // A gold change triggers a refresh of the price text and of button.interactable.
                dataGold.OnChangedItem += UpdateInfo;
            }

            if (dataUnits != null)
            {
                dataUnits.OnChangedCollection += UpdateInfo;
                // The first draw happens only when the units collection was found.
                UpdateInfo();
            }
        }

        private void OnFastBuyClick()
        {
            transform.TweenScale(FastBuy);
        }

        private void FastBuy()
        {
            if (dataSlots.GetFree() != null)
            {
                // The reaction carries the unit type, the fast-buy unit id and true; the buy
                // itself is handled by whoever receives it.
                Reaction(Message.ItemShopBuy, ReferenceType.Units, settingsLevelHelper.CurrentFastBuyUnitId, true);
            }
            else
            {
                ShowNoSlotCaption();
            }
        }

        private void UpdateInfo()
        {
            // The fast-buy unit id is read from the helper on every refresh, so a changed id is
            // picked up on the next gold or collection change.
            currentFastBuyUnit = dataUnits.GetItem<DataUnitMerge>(settingsLevelHelper.CurrentFastBuyUnitId);
            // Keeps the current sprite when the load yields null.
            iconUnit.sprite =  ResourcesLoader.Load<Sprite>(currentFastBuyUnit.Reference.IconAction) ?? iconUnit.sprite;
            level.text = currentFastBuyUnit.Reference.Level.ToString();
            IPrice priceItem = currentFastBuyUnit.Reference.GetPrice(Payer);
            price.text = priceItem.GetAmountString(Payer);
            // The button is enabled only while the price check for the payer passes.
            button.interactable = priceItem.Check(Payer);
        }

        private void OnDestroy()
        {
            if (dataUnits != null)
            {
                // Removes the handlers added in Start.
                dataUnits.OnChangedCollection -= UpdateInfo;
            }

            if (dataGold != null)
            {
                dataGold.OnChangedItem -= UpdateInfo;
            }
        }
        #endregion Methods
    }
}
