/*
 * Shows a skin offered to the player, with an apply button. Pressing the button runs a scale
 * tween, then OnItemClick sends an ItemClick reaction carrying the hero data together with
 * Page.SkinOffer. Initialize stores the hero, sets its icon, and subscribes UpdateData to change
 * events of the hero and its purchase, so the icon is reloaded when they change. OnDestroy removes
 * those handlers.
 */
namespace CyreLor.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ItemSkinOffer : UIBase, IUIItem
    {
        #region SerializedFields
        [SerializeField] private Image                  skinIcon;
        [SerializeField] private Button                 applySkinButton;
        #endregion SerializedFields

        #region PrivateFields
        private DataUnitHero dataUnit;
        #endregion PrivateFields

        #region Methods
        /// <summary>
        /// The button listener is added in Awake, so it exists before Initialize runs and is not
        /// added again if Initialize runs again.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (applySkinButton != null)
            {
                applySkinButton.onClick.AddListener(OnTweenApplyButton);
            }
        }

        private void OnTweenApplyButton()
        {
            applySkinButton.transform.TweenScale(OnItemClick);
        }
        #endregion Methods

        #region Interfaces
        #region IUIItem
        public int ID { get => gameObject.GetInstanceID(); set { } }

        public void OnItemClick()
        {
            if (dataUnit != null)
            {
                Debug.Log($"ItemClicked {dataUnit.Id}");
                // The unit and Page.SkinOffer are sent together as one object array.
                Reaction(Message.ItemClick, new object[] { dataUnit, Page.SkinOffer });
            }
        }

        private void OnDestroy()
        {
            if (dataUnit != null)
            {
                dataUnit.OnChangedItem -= UpdateData;

                if (dataUnit.DataPurchase != null)
                {
                    dataUnit.DataPurchase.OnChangedItem -= UpdateData;
                }
            }
        }

        private void UpdateData()
        {
            if (dataUnit != null)
            {
                // A failed load leaves the previous sprite in place.
                Sprite sprite = ResourcesLoader.Load<Sprite>(dataUnit.Reference.Icon);

                if (sprite != null)
                {
                    skinIcon.sprite = sprite;
                }
            }
        }

        internal void Select()
        {
            OnItemClick();
        }

        public UIItemType ItemType => UIItemType.ItemLevelSkin;

        public void Initialize(object[] parameters)
        {
            dataUnit = parameters.Get<DataUnitHero>(0);

            if (dataUnit != null)
            {
                if (skinIcon)
                {
                    Sprite sprite = ResourcesLoader.Load<Sprite>(dataUnit.Reference.Icon);

                    if (sprite)
                    {
                        skinIcon.sprite = sprite;
                    }
                }
            }

            // These subscriptions are undone in OnDestroy.
            dataUnit.OnChangedItem += UpdateData;

            if (dataUnit.DataPurchase != null)
            {
                dataUnit.DataPurchase.OnChangedItem += UpdateData;
            }

            UpdateData();
        }

        public void Move(int index)
        {
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }
        #endregion IUIItem
        #endregion Interfaces
    }
}
