/*
 * Shows one hero skin entry with three exclusive looks: a lock panel with requirement progress, a
 * selected panel, or a plain unit type caption. A selection toggle switches between two captions.
 * UpdateItem or Initialize stores the DataUnitHero and calls UpdateData, which sets the panels and
 * ends in ChangeSelectionText. When the toggle is on, ChangeSelectionText calls SelectSkin, which
 * marks the unit current and writes it into the shared units data. Because of this, every refresh
 * of a toggled-on item reasserts that skin as current.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.HERO
{
    public class ItemSkinInformer : UI.UIBase, IUIItem
    {
        [SerializeField]
        private RectTransform selectedContainer;

        [SerializeField]
        private RectTransform unawailableContainer;

        [SerializeField]
        private TextMeshProUGUI unitTypeCaption;
        
        [Space, SerializeField]
        private Slider progressSlider;

        [SerializeField]
        private TextMeshProUGUI progressText;

        [SerializeField]
        private TextMeshProUGUI taskCaptionText;

        [SerializeField]
        private Toggle selectionToggle;

        [SerializeField]
        private RectTransform selectCaption;

        [SerializeField]
        private RectTransform selectedCaption;

        private DataUnitHero dataUnit;
        
        /// <summary>
        /// Sets the flag on the unit and the Current reference in the units collection, so both
        /// agree on which skin is chosen.
        /// </summary>
        private void SelectSkin()
        {
            dataUnit.SetCurrent(true);
            GetDatas<DataUnitsHero>(ReferenceType.Units).Current = dataUnit;
        }

        /// <summary>
        /// Shows exactly one of the two captions. Turning the toggle on also selects this skin.
        /// </summary>
        public void ChangeSelectionText()
        {
            if (selectionToggle.isOn)
            {
                selectCaption.gameObject.SetActive(false);
                selectedCaption.gameObject.SetActive(true);

                SelectSkin();
            }
            else
            {
                selectCaption.gameObject.SetActive(true);
                selectedCaption.gameObject.SetActive(false);
            }
        }

        public int ID
        {
            get => gameObject.GetInstanceID();

            set
            {

            }
        }
        
        public void UpdateItem(DataUnitHero skinData)
        {
            dataUnit = skinData;
            // The toggle is set before UpdateData runs, so the ChangeSelectionText call at the end
            // of that refresh sees the unit's stored state. Initialize skips this step and keeps
            // whatever state the toggle already has.
            selectionToggle.isOn = dataUnit.Current;
            // The current skin's toggle is locked, so it cannot be switched off from this item.
            selectionToggle.interactable = !dataUnit.Current;
            UpdateData();
        }

        private void UpdateData()
        {
            if (dataUnit != null)
            {
                if (unawailableContainer != null)
                {
                    // The lock panel appears only when the requirement check fails and the unit is
                    // also unavailable.
                    unawailableContainer.gameObject.SetActive(!dataUnit.Reference.Requirement.Check(Payer) && !dataUnit.Available(Payer));
                }

                if (selectedContainer != null)
                {
                    selectedContainer.gameObject.SetActive(dataUnit.Available(Payer));
                }

                if (unawailableContainer != null && unawailableContainer.gameObject.activeSelf)
                {
                    if (progressSlider != null)
                    {
                        progressSlider.value = (float)dataUnit.Reference.Requirement.Percent(Payer);
                    }

                    if (progressText != null)
                    {
                        progressText.text = dataUnit.Reference.Requirement.Text(Payer);
                    }
                    if (taskCaptionText != null)
                    {
                        taskCaptionText.text = dataUnit.Reference.Requirement.Description;
                    }
                }

                if (unitTypeCaption != null)
                {
                    // A missing panel counts as hidden. For example, a met requirement on an
                    // unavailable unit hides both panels, so the translated type caption shows
                    // instead.
                    if ((unawailableContainer == null || !unawailableContainer.gameObject.activeSelf) && (selectedContainer == null || !selectedContainer.gameObject.activeSelf))
                    {
                        unitTypeCaption.text = dataUnit.Reference.TypeUnit.Translate();
                        unitTypeCaption.gameObject.SetActive(true);   
                    }
                    else
                    {
                        unitTypeCaption.gameObject.SetActive(false);
                    }
                }
                ChangeSelectionText();
            }
        }

        public UIItemType ItemType => UIItemType.ItemSkinInformer;

        public void Initialize(object[] parameters)
        {
            dataUnit = parameters.Get<DataUnitHero>(0);
            UpdateData();
        }

        public void Move(int index)
        {
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }
    }
}
