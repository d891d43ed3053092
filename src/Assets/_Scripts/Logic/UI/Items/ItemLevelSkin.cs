/*
 * Shows one hero skin as a toggle in a group: its icon, a darkened copy while the toggle is off, a
 * check mark on the skin in use, and a lock background and shore color when the skin is not
 * available to the payer. Initialize takes the hero data and the toggle group and subscribes
 * UpdateData to change events on the hero and on its purchase. OnDestroy removes the same
 * handlers. A click passes the hero up through Reaction and then refreshes the view.
 */
namespace CyreLor.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ItemLevelSkin : UIBase, IUIItem
    {
        #region SerializedFields
        [SerializeField] private Image                  skinIcon;
        [SerializeField] private Image                  darkIcon;
        [SerializeField] private Image                  shoreImage;
        [SerializeField] private RectTransform          lockedBG;
        [SerializeField] private RectTransform          usedSkinCheckIcon;
        [SerializeField] private Toggle                 skinToggle;
        [SerializeField] private Color                  lockShoreColor      = new Color(0, 0, 0, 225);
        [SerializeField] private Color                  unlockShoreColor    = new Color(0, 0, 0, 108);
        #endregion SerializedFields

        #region PrivateFields
        private DataUnitHero dataHero;
        #endregion PrivateFields

        #region Properties
        public int ID { get => gameObject.GetInstanceID(); set { } }
        #endregion Properties

        #region Methods
        public void OnItemClick()
        {
            if (dataHero != null)
            {
                Reaction(Message.ItemClick, dataHero);
            }

            // The dark copy is visible only while this toggle is off, which is why Select turns
            // the toggle on before calling here.
            darkIcon.gameObject.SetActive(!skinToggle.isOn);
            UpdateData();
        }

        private void OnDestroy()
        {
            if (dataHero != null)
            {
                // Mirrors the subscriptions made in Initialize, so a destroyed item is not
                // refreshed by later data changes.
                dataHero.OnChangedItem -= UpdateData;

                if (dataHero.DataPurchase != null)
                {
                    dataHero.DataPurchase.OnChangedItem -= UpdateData;
                }
            }
        }

        private void UpdateData()
        {
            if (dataHero == null)
            {
                return;
            }

            usedSkinCheckIcon.gameObject.SetActive(dataHero.Current);

            // The locked background and the shore color both follow Available(Payer); the shore
            // uses unlockShoreColor when the skin is available.
            if (lockedBG != null)
            {
                lockedBG.gameObject.SetActive(!dataHero.Available(Payer));
            }

            if (shoreImage != null)
            {
                shoreImage.color = dataHero.Available(Payer) ? unlockShoreColor : lockShoreColor;
            }

            // Both images get the same sprite on every refresh.
            skinIcon.sprite = ResourcesLoader.Load<Sprite>(dataHero.Reference.Icon);
            darkIcon.sprite = ResourcesLoader.Load<Sprite>(dataHero.Reference.Icon);
        }
        #endregion Methods

        #region Interfaces
        #region IUIItem
        internal void Select()
        {
            skinToggle.isOn = true;
            OnItemClick();
        }

        public UIItemType ItemType => UIItemType.ItemLevelSkin;

        public void Initialize(object[] parameters)
        {
            dataHero = parameters.Get<DataUnitHero>(0);

            if (dataHero != null)
            {
                if (skinIcon)
                {
                    Sprite sprite = ResourcesLoader.Load<Sprite>(dataHero.Reference.Icon);

                    if (sprite)
                    {
                        skinIcon.sprite = sprite;
                    }
                }
            }

            skinToggle.group = parameters.Get<ToggleGroup>(0);
            // These subscriptions are undone in OnDestroy.
            dataHero.OnChangedItem += UpdateData;

            if (dataHero.DataPurchase != null)
            {
                dataHero.DataPurchase.OnChangedItem += UpdateData;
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
