/*
 * Shows one player setting in the UI by reacting to broadcast messages: after registering with the
 * UI subscriber list in Start, it rewrites its current and maximum text and its fill bar when a
 * ParameterChanged message names its setting. A component whose setting is Cage also shows the
 * selected weapon's translated title, refreshed when a weapon is used and on entering battle,
 * where it resets to the primary slot.
 */
using UnityEngine;
using Text = UnityEngine.UI.Text;
using Image = UnityEngine.UI.Image;

namespace CyreLor.UI
{
    public class PlayerParameter : UIBase, ISubscriber
    {
        [SerializeField]
        private SettingName setting;

        [SerializeField]
        private Text key;

        [SerializeField]
        private Text valueCurrent;

        [SerializeField]
        private Text valueMax;

        [SerializeField]
        private Image filler;

        /// <summary>
        /// Reads and writes the inherited name rather than a separate field.
        /// </summary>
        public string Description
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.ParameterChanged:
                    if (parameters.Get<SettingName>(0) == setting)
                    {
                        // Both values are floored before display and before the fill ratio, so 7.9
                        // of 10 shows 7 and fills 0.7.
                        var newValue = Mathf.Floor(parameters.Get<float>(0));
                        var newMaxValue = Mathf.Floor(parameters.Get<float>(1));
                        // Each display element is optional, and unassigned ones are skipped.
                        if (valueCurrent != null)
                        {
                            valueCurrent.text = newValue + setting.Suffix();
                        }

                        if (valueMax != null)
                        {
                            valueMax.text = newMaxValue.ToString();
                        }

                        if (filler != null)
                        {
                            filler.fillAmount = newValue / newMaxValue;
                        }
                    }
                    break;

                case Message.WeaponUsed:
                    if (setting == SettingName.Cage)
                    {
                        SetWeaponNames(parameters.Get<WeaponSlot>(0));
                    }
                    break;

                case Message.ToBattle: 
                    if (setting == SettingName.Cage)
                    {
                        SetWeaponNames(WeaponSlot.Primary);
                    }
                    break;
            }
        }

        private void SetWeaponNames(WeaponSlot slot)
        {
            IShopEntity itemSelected;
            // Any slot other than Primary reads the secondary weapon.
            if (slot == WeaponSlot.Primary)
            {
                itemSelected = ExtensionsBase.Instance<IEntitiesContainer>(StaticType.Entities).GetSelectedWeapon(ItemShopType.ItemPrimary);
            }
            else
            {
                itemSelected = ExtensionsBase.Instance<IEntitiesContainer>(StaticType.Entities).GetSelectedWeapon(ItemShopType.ItemSecondary);
            }

            if (itemSelected != null)
            {
                key.text = itemSelected.Title.Translate();
            }
            else
            {
                // With no weapon selected, the label falls back to a fixed word.
                key.text = "Weapon";
            }
        }

        // Use this for initialization
        void Start ()
        {
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
        }
        
        /// <summary>
        /// Removing the subscription here matches the registration in Start, so a destroyed
        /// component is no longer listed.
        /// </summary>
        void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
        }
    }
}
