/*
 * Builds the weapon shop list. Awake fetches DataWeapons once. Every AfterShow destroys the items
 * made by the previous show and creates one ItemWeaponShop per weapon under root, all in
 * toggleGroup.
 */
using System.Collections.Generic;
using CyreLor.UI;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.SNIPERDUEL
{
    public class WindowWeaponsSniperDuel : Window
    {
        [SerializeField]
        private RectTransform root;

        [SerializeField]
        private ToggleGroup toggleGroup;

        private DataWeapons dataWeapons;
        private List<IUIItem> items;

        protected override void Awake()
        {
            base.Awake();
            dataWeapons = GetDatas<DataWeapons>(ReferenceType.Weapons);
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            // Rebuilding on each show makes the list reflect the weapon data at that moment rather
            // than when the window first opened.
            if (items != null)
            {
                foreach (var i in items)
                {
                    i.DestroySelf();
                }
                items.Clear();
            }
            else
            {
                items = new List<IUIItem>();
            }

            foreach (Data d in dataWeapons.Items)
            {
                items.Add(Create(UIItemType.ItemWeaponShop, root, d, toggleGroup));
            }
        }
    }
}
