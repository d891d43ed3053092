/*
 * Shows a shop page of time warp items and keeps it in step with the player's warp collection.
 * Each show fetches the warps when a common profile exists, points the player panel at the shop
 * resource filter, and builds or refreshes the warp views. It subscribes to collection changes on
 * show and unsubscribes on hide and on destroy, so updates only arrive while the page is visible.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyreLor.UI;

namespace CyreLor
{
    public class WindowShopBoostMergeGame : Window
    {
        [SerializeField]
        private RectTransform warpElementsPlacer;
        private DataTimeWarps dataWarps;
        private DataResources dataResources;
        private Dictionary<DataTimeWarp, IUIItem> warpItems;

        protected override void Start()
        {
            base.Start();

        }
        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            if (ExtensionsBase.Exists(StaticType.ProfileCommon))
            {
                // When no common profile exists, dataWarps keeps whatever value it held before,
                // which is null on the first show.
                dataWarps = this.GetDatas<DataTimeWarps>(ReferenceType.TimeWarps);
            }
            dataResources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources);
            PanelPlayer.Instance.Set(dataResources.Reference.FilterShops);
            UpdateWarps(dataWarps);

            if (dataWarps != null)
            {
                dataWarps.OnChangedCollection += OnWarpsChanged;
            }

        }
        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);

            if (dataWarps != null)
            {
                dataWarps.OnChangedCollection -= OnWarpsChanged;
            }
        }

        public void UpdateWarps(DataTimeWarps newWarps)
        {
            dataWarps = newWarps;
            if (dataWarps != null)
            {

                // Views are built only when none exist. Later calls refresh just the views already
                // built, so warps added after the first build get no view.
                if (warpItems == null || warpItems.Count == 0)
                {
                    warpItems = new Dictionary<DataTimeWarp, IUIItem>();
                    foreach (var item in dataWarps.Items)
                    {
                        // Add throws if the collection holds the same warp twice.
                        warpItems.Add((DataTimeWarp)item, CreateWarpView((DataTimeWarp)item));
                    }
                }
                else
                {
                    foreach (var item in warpItems.Keys)
                    {
                        ((ItemShopBoostMergeGames)(warpItems[item])).UpdateItem(item);
                    }
                }
            }
        }
        private IUIItem CreateWarpView(DataTimeWarp warp)
        {
            var result = ExtensionMethods.Create(UIItemType.ItemShopBoost, warpElementsPlacer, warp, Payer);
            return result;
        }
        private void OnWarpsChanged()
        {

            UpdateWarps(dataWarps);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (dataWarps != null)
            {
                dataWarps.OnChangedCollection -= OnWarpsChanged;
            }
        }
    }
}
