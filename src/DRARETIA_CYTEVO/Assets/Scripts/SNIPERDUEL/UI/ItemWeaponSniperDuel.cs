/*
 * Shop list item that shows a weapon's translated name and icon, with a toggle that marks the
 * weapon used through SetUse. Initialize subscribes UpdateInfo to the weapon's OnChangedItem so
 * that later changes redraw the item. OnDestroy removes that subscription.
 */
using TMPro;
using CyreLor.UI;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.SNIPERDUEL
{
    public class ItemWeaponSniperDuel : UI.UIBase, IUIItem
    {
        [SerializeField]
        private TextMeshProUGUI title;

        [SerializeField]
        private Image icon;

        [SerializeField]
        private Toggle toggle;

        public int ID
        {
            get;
            set;
        }

        public UIItemType ItemType => UIItemType.ItemWeaponShop;

        private DataWeapon dataWeapon;

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(params object[] parameters)
        {
            dataWeapon = parameters.Get<DataWeapon>(0);

            if (dataWeapon != null)
            {
                if (toggle != null)
                {
                    // isOn is set before the listener is added, so the initial value does not call
                    // SetUse.
                    toggle.isOn = dataWeapon.Used;
                    toggle.onValueChanged.AddListener(OnToogle);
                    toggle.group = parameters.Get<ToggleGroup>(0);
                }
                UpdateInfo();
                dataWeapon.OnChangedItem += UpdateInfo;
            }
        }

        private void UpdateInfo()
        {
            title.text = dataWeapon.Reference.Name.Translate();

            // Keeps the sprite already assigned when loading the icon yields null.
            icon.sprite = ResourcesLoader.Load<Sprite>(dataWeapon.Reference.Icon) ?? icon.sprite;
        }

        private void OnToogle(bool value)
        {
            dataWeapon.SetUse(value);
        }

        private void OnDestroy()
        {
            if (dataWeapon != null)
            {
                // Unsubscribing stops the weapon from calling UpdateInfo on a destroyed item.
                dataWeapon.OnChangedItem -= UpdateInfo;
            }
        }

        public void Move(int index)
        {
        }
    }
}
