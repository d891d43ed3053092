/*
 * Shows the action panel for a selected hero skin and lets the player buy it or make it the
 * current skin. UpdateData picks one state from Bought, Current and Available(Payer) and shows
 * only the matching control: the play button, the selected marker, a caption, or the buy button
 * with its price. A button click first runs a scale tween and only then runs the buy or select
 * action. Initialize wires the two buttons and shows the first unit. UpdateItem switches to
 * another unit without adding listeners.
 */
namespace CyreLor.UI
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class ItemLevelSkinInfo : UIBase, IUIItem
    {
        #region SerializedFields
        [SerializeField] private Button                 playButton;
        [SerializeField]private Button                  buyButton;
        [SerializeField]private TextMeshProUGUI         buyCostText;
        [SerializeField]private TextMeshProUGUI         additionalCaptionText;
        [SerializeField]private RectTransform           selectedTextPlacer;
        #endregion SerializedFields

        #region PrivateFields
        private DataUnitHero dataUnit;
        #endregion PrivateFields

        #region Methods
        private void OnTweenBuyButton()
        {
            // OnBuyClick runs only after the scale tween, through its callback.
            buyButton.transform.TweenScale(OnBuyClick);
        }

        private void OnBuyClick()
        {
            if (dataUnit != null)
            {
                // Buying goes through the unit's purchase data; this panel is redrawn only when
                // UpdateItem or Initialize calls UpdateData again.
                dataUnit.DataPurchase.Buy();
            }
        }

        private void OnTweenSelectButton()
        {
            playButton.transform.TweenScale(SelectSkin);
        }

        private void SelectSkin()
        {
            if (dataUnit != null)
            {
                // The selection is held in two places, the unit's own flag and the Current of the
                // hero units collection, and both are set here.
                dataUnit.SetCurrent(true);
                GetDatas<DataUnitsHero>(ReferenceType.Units).Current = dataUnit;
            }
        }
        #endregion Methods

        #region Interfaces
        #region MyRegion
        public int ID { get => gameObject.GetInstanceID(); set { } }
        #endregion

        #region IUIItem
        /// <summary>
        /// Swaps the shown unit and redraws it. Unlike Initialize, it adds no button listeners, so
        /// it can run for each new selection.
        /// </summary>
        public void UpdateItem(DataUnitHero skinData)
        {
            dataUnit = skinData;
            UpdateData();
        }

        private void UpdateData()
        {
            if (dataUnit != null)
            {
                // Bought but not in use: only the play button is offered, to switch to this skin.
                if (dataUnit.Bought && !dataUnit.Current)
                {
                    playButton.gameObject.SetActive(true);
                    buyButton.gameObject.SetActive(false);
                    additionalCaptionText.gameObject.SetActive(false);
                    selectedTextPlacer.gameObject.SetActive(false);
                }
                else if (dataUnit.Bought && dataUnit.Current)
                {
                    // Bought and already in use: only the selected marker is shown.
                    playButton.gameObject.SetActive(false);
                    buyButton.gameObject.SetActive(false);
                    additionalCaptionText.gameObject.SetActive(false);
                    selectedTextPlacer.gameObject.SetActive(true);
                }
                else if (!dataUnit.Bought && dataUnit.Available(Payer))
                {
                    // Not bought but available to the payer: no buttons, only a caption with the
                    // unit's translated name.
                    playButton.gameObject.SetActive(false);
                    buyButton.gameObject.SetActive(false);
                    additionalCaptionText.gameObject.SetActive(true);
                    selectedTextPlacer.gameObject.SetActive(false);
                    
                    if (additionalCaptionText != null)
                    {
                        Debug.LogError($"Alex! Not implemented unitHero.Reference.Type as String for LevelSkinsInformer");
                        additionalCaptionText.text = dataUnit.Reference.Name.Translate();
                    }
                }
                else if (!dataUnit.Bought && !dataUnit.Available(Payer))
                {
                    playButton.gameObject.SetActive(false);
                    // Not bought and not available: the buy button shows the translated buy
                    // caption, a line break and the full price.
                    buyButton.gameObject.SetActive(true);
                    additionalCaptionText.gameObject.SetActive(false);
                    selectedTextPlacer.gameObject.SetActive(false);

                    if (buyCostText != null)
                    {
                        buyCostText.text = "caption_buy".Translate() + "\n" + dataUnit.GetFullPrice();
                    }
                }
                else
                {
                    // Fallback that hides the buttons and the caption; selectedTextPlacer keeps
                    // whatever state it had.
                    playButton.gameObject.SetActive(false);
                    buyButton.gameObject.SetActive(false);
                    additionalCaptionText.gameObject.SetActive(false);
                }
            }
        }

        public UIItemType ItemType => UIItemType.ItemLevelSkinInfo;

        public void Initialize(object[] parameters)
        {
            dataUnit = parameters.Get<DataUnitHero>(0);
            // Calling Initialize again would add second listeners, so one click would then tween
            // and act twice.
            buyButton.onClick.AddListener(OnTweenBuyButton);
            playButton.onClick.AddListener(OnTweenSelectButton);
            UpdateData();
        }

        public void Move(int index)
        {
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }
        #endregion
        #endregion Interfaces
    }
}
