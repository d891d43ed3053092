/*
 * Lists the permanent bonuses placed under Boosts as shop item views inside othersElementsPlacer.
 * On each show it fetches the bonus data, bonus references and resources, filters the player panel
 * to shops, then builds the views or refreshes them. Views are built once and reused, so later
 * calls only update them. While shown, changes to the bonus collection trigger a refresh; the
 * subscription is dropped on hide and on destroy.
 */
using System.Collections.Generic;
using CyreLor;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CyreLor {
public class WindowShopTycoonMergeGame : Window {
        [SerializeField] private RectTransform othersElementsPlacer;

        private ReferencePermanentBonuses referencePermanentBonuses;
        private DataPermanentBonuses dataPermanentBonuses;
        private DataResources dataResources;
        
        /// <summary>
        /// Maps each bonus data to its view; a null or empty map counts as not built, so the next
        /// UpdateBonuses creates the views instead of refreshing them.
        /// </summary>
        private Dictionary<Data, IUIItem> bonusItems;


        protected override void Start()
        {
                base.Start();
        }
        
        protected override void AfterShow(params object[] parameters)
        {
                base.AfterShow(parameters);
                dataPermanentBonuses = ExtensionsBase.GetDatas<DataPermanentBonuses>(ReferenceType.PermatentBonuses);
                dataResources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources);
                referencePermanentBonuses = ExtensionsBase.GetRefs<ReferencePermanentBonuses>(ReferenceType.PermatentBonuses);
                PanelPlayer.Instance.Set(dataResources.Reference.FilterShops);
                // The first build runs before subscribing, so it happens directly and not through
                // the change event.
                UpdateBonuses();
                if (dataPermanentBonuses != null)
                {
                        dataPermanentBonuses.OnChangedCollection += OnOthersChanged;
                }
        }
        
        protected override void AfterHide(params object[] parameters)
        {
                base.AfterHide(parameters);
                if (dataPermanentBonuses != null)
                {
                        // Pairs with the subscription in AfterShow; without it, a hidden window
                        // would keep refreshing, and a later show would add a second handler.
                        dataPermanentBonuses.OnChangedCollection -= OnOthersChanged;
                }
        }
        
        private void OnPayAds(bool result)
        {
        }
        
        public void UpdateBonuses()
        {
                // Nothing is drawn until AfterShow has fetched the data.
                if (dataPermanentBonuses == null)
                {
                        return;
                }
            
                if (bonusItems == null || bonusItems.Count == 0)
                {
                        bonusItems = new Dictionary<Data, IUIItem>();
                        // Only references whose Place is Boosts get a view; for three sorted
                        // references with two of them Boosts, two views are created, in
                        // ItemsSorted order.
                        foreach (var bonusData in referencePermanentBonuses.ItemsSorted)
                        {
                                var bonus = bonusData.Data;
                                if (((ReferencePermanentBonus) bonusData).Place == BonusPlace.Boosts)
                                {
                                        bonusItems.Add(bonus, CreateBonusView(bonus));
                                }
                        }
                }
                else
                {
                        // Each existing view is refreshed with its own key data; no views are
                        // added or removed on this path.
                        foreach (var reference in bonusItems.Keys)
                        {
                                ((ItemShopTycoonMergeGames) bonusItems[reference]).UpdateItem(reference);
                        }
                }
        }

        private IUIItem CreateBonusView(Data bonus)
        {
                // Each view is parented under othersElementsPlacer and receives this window's
                // Payer.
                return UIItemType.ItemShopTycoon.Create(othersElementsPlacer, bonus, Payer);
        }
        
        private void OnOthersChanged()
        {
                UpdateBonuses();
        }
        
        protected override void OnDestroy()
        {
                base.OnDestroy();
                // Also covers destruction while shown, when no AfterHide has removed the handler.
                if (dataPermanentBonuses != null) dataPermanentBonuses.OnChangedCollection -= OnOthersChanged;
        }
}
}
