/*
 * Shows one crowd skin entry in a list and lets the player select it. Initialize takes the skin
 * collection and one entry from its parameters, then UpdateItem stores the entry and sets the
 * toggle from whether the entry is current. UpdateData picks the containers to show from the
 * entry's requirement and availability, and fills the progress widgets only for a locked entry. It
 * ends with ChangeSelectionText, which swaps the captions and, while the toggle is on, makes this
 * entry current in the collection, so the collection must be set before any update.
 */
using CyreLor.UI;
using DORLERA.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
    public class ItemSkinInformer : UIBase, IUIItem
    {
        [SerializeField]
        private RectTransform selectedContainer;
        [SerializeField]
        private RectTransform unawailableContainer;
        [SerializeField]
        private TextMeshProUGUI unitTypeCaption;
        [Space]
        [SerializeField]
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

        DataObjectsCrowd dataObjects;
        DataObjectCrowd dataObject;

        void SelectSkin()
        {
            dataObjects.SetCurrent(dataObject);
        }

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

        #region Implementation of IUIItem
        /// <summary>
        /// The ID is the GameObject's instance ID, and the setter drops any value it is given.
        /// </summary>
        public int ID { get => gameObject.GetInstanceID(); set { } }

        public void UpdateItem(DataObjectCrowd skinData)
        {
            dataObject = skinData;
            // The current entry shows as on and cannot be clicked, so the player cannot turn it
            // off.
            selectionToggle.isOn = dataObject.IsCurrent;
            selectionToggle.interactable = !dataObject.IsCurrent;
            UpdateData();
        }

        void UpdateData()
        {
            if (dataObject != null)
            {
                if (unawailableContainer != null)
                    unawailableContainer.gameObject.SetActive(!dataObject.Reference.Requirement.Check(Payer) && !dataObject.Available(Payer));

                if (selectedContainer != null)
                    selectedContainer.gameObject.SetActive(dataObject.Available(Payer));

                // Progress is filled only while the locked view is visible.
                if(unawailableContainer != null && unawailableContainer.gameObject.activeSelf)
                {
                    if (progressSlider != null)
                        progressSlider.value = (float)dataObject.Reference.Requirement.Percent(Payer);

                    if (progressText != null)
                        progressText.text = dataObject.Reference.Requirement.Text(Payer);

                    if (taskCaptionText != null)
                        taskCaptionText.text = dataObject.Reference.Requirement.Description;
                }

                if (unitTypeCaption != null)
                {
                    // The unit type caption shows only when neither container is visible, for
                    // example when the requirement passes but the entry is not yet available.
                    if ((unawailableContainer == null || !unawailableContainer.gameObject.activeSelf) && (selectedContainer == null || !selectedContainer.gameObject.activeSelf))
                    {
	                    unitTypeCaption.text = dataObject.Reference.TypeUnit.Translate();
                        unitTypeCaption.gameObject.SetActive(true);
                    }
                    else
                    {
                        unitTypeCaption.gameObject.SetActive(false);
                    }
                }
                
                // This runs on every update, so an entry whose toggle is on calls SetCurrent
                // again.
                ChangeSelectionText();
            }
        }
        #endregion

        #region Implementation of IUIItem
        public UIItemType ItemType => UIItemType.ItemSkinInformer;
        #endregion
        #region Implementation of IUIItem
        public void Initialize(params object[] parameters)
        {
            // The collection must be set before UpdateItem, because a current entry reaches
            // SelectSkin, which uses it.
            dataObjects = parameters.Get<DataObjectsCrowd>();
            UpdateItem(parameters.Get<DataObjectCrowd>());
        }
        public void Move(int index) { }
        public void DestroySelf() { Destroy(gameObject); }
        #endregion
    }

}
