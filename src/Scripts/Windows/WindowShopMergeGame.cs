/*
 * Runs a two-tab shop window: one tab lists unit items, the other lists purchasable
 * permanent-bonus grades. Each time the window is shown it loads tutorial, unit, bonus and
 * resource data, sorts the shop bonus grades, builds the item views once, and opens the tab chosen
 * by the first show parameter. Switching tabs moves the data-change subscriptions to the visible
 * tab. Hiding removes those subscriptions, then counts the close and may charge an ad price, which
 * can lead to a request for the remove-ads page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyreLor;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CyreLor {
public class WindowShopMergeGame : Window {
        /// <summary>
        /// Callbacks handed to the item views so that a single item can open another page or show
        /// the no-slot message through this window.
        /// </summary>
        public delegate void OpenExchangeWindowFromShop();
        public delegate void OpenGemShopWindow();
        public delegate void ShowNoSlotCaptionDelegate();

        /// <summary>
        /// Passed as the first argument of the ShowSimplePanel event when the no-slot message is
        /// shown.
        /// </summary>
        [SerializeField] private int timeToShowNoSlotCaption = 2;
        
        /// <summary>
        /// Key of the resource that counts shop closes; ShowADS increments it and tests it against
        /// the required close count.
        /// </summary>
        [SerializeField] private string dataResourceCloseCounterId = "resources.shopCloseCount";
        [SerializeField] private string dataPurchaseRemoveAdsId = "zalrarel.mergeship.purchases.adsremove";
        [SerializeField] private string dataPurchaseVIPId = "zalrarel.mergeship.purchases.vip";
        /// <summary>
        /// Key of the stored long that holds the day-of-year of the last remove-ads request, not a
        /// full date.
        /// </summary>
        [SerializeField] private string getFreeADSDateTimeId = "longs.removeadsDate";
        
        /// <summary>
        /// Picks the visibility strategy applied in UpdateUnitItemsView.
        /// </summary>
        [SerializeField] private OptimazingType optimisation;
        
        /// <summary>
        /// Rectangle passed to SetVisibleInRect by the TypeA updates, and outlined in the scene
        /// view by OnDrawGizmos.
        /// </summary>
        [SerializeField] private RectTransform scrollSeparator;
        
        [SerializeField] private ScrollRect unitsScroller;
        [SerializeField] private ContentSizeFitter unitsSizeFitter;
        [SerializeField] private VerticalLayoutGroup unitsGroup;

        [SerializeField] private ScrollRect bonusesScroller;
        [SerializeField] private ContentSizeFitter bonusesSizeFitter;
        [SerializeField] private VerticalLayoutGroup bonusesGroup;

        [Space]
        [SerializeField] private Button btnTabUnits;
        [SerializeField] private Image imgTabUnits;
        [SerializeField] private Image imgTabUnitsDisabled;
        [SerializeField] private RectTransform unitElementsPlacer;
        [SerializeField] private RectTransform unitPlacer;
        
        [Space]
        [SerializeField] private Button btnTabOthers;
        [SerializeField] private Image imgTabOthers;
        [SerializeField] private Image imgTabOthersDisabled;
        [SerializeField] private RectTransform othersElementsPlacer;
        [SerializeField] private RectTransform othersPlacer;
        
        [Space]
        [SerializeField] private RectTransform noSlotsCaptionPlacer;
        
        [Space]
        [SerializeField] private ReferencePriceAds priceShopCloseAds;
        
        private DataUnitsMerge dataUnits;
        private DataPermanentBonuses dataPermanentBonuses;
        private DataResources dataResources;   
        private DataTutorial dataTutorial;
        
        /// <summary>
        /// Links each shop grade to the permanent bonus that owns it; CreateOtherView reads it to
        /// pair a grade with its data.
        /// </summary>
        private Dictionary<ReferenceBonusGrade, DataPermanentBonus> bonusPair;
        /// <summary>
        /// Shop grades in display order, rebuilt by ResortBonuses.
        /// </summary>
        private List<ReferenceBonusGrade> dataBonuses;
        private Dictionary<DataUnitMerge, ItemShopUnitMergeGames> unitsItems;
        private Dictionary<ReferenceBonusGrade, ItemShopOthersMergeGames> bonusItems;

        private DataSlots dataSlots;
        
        private DataLong lastADSShowDate;
        
        private Coroutine showNoSlotsCaptionCorutine;  
        
        private Coroutine updateFrame;
        
        private void OpenExchangeWindow()
        {
            Event(Message.SetPage, Page.CurrencyExchange, Page.Shop);
        }
        
        private void OpenGemShop()
        {
            Event(Message.SetPage, Page.GemShop, Page.Shop);
        }
        
        protected override void Awake()
        {
                base.Awake();
                // Each tab button first plays a ping-pong scale tween and passes the tab
                // activation to the tween as its callback.
                btnTabUnits.onClick.AddListener(TweenUnitsButton);
                btnTabOthers.onClick.AddListener(TweenOthersButton);
                dataSlots = this.GetDatas<DataSlots>(ReferenceType.Slots);
                lastADSShowDate = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, getFreeADSDateTimeId);
        }
        
        public void ShowNoSlotCaption()
        {
                // The text argument is built from the slot collection's item count.
                Event(Message.ShowSimplePanel, timeToShowNoSlotCaption, dataSlots.Items.Count + "/" + dataSlots.Items.Count);
        }
        
        private void TweenUnitsButton() => btnTabUnits.transform.TweenScale(OnUnitsActivate, TweenMode.PingPong);
        private void TweenOthersButton() => btnTabOthers.transform.TweenScale(OnOthersActivate, TweenMode.PingPong);

        protected override void AfterShow(params object[] parameters)
        {
                base.AfterShow(parameters);
            
                // The tutorial data is fetched only once and kept for later shows.
                if (dataTutorial == null)
                {
                        dataTutorial = ExtensionsBase.GetData<DataTutorial>(ReferenceType.Tutorials, "tutorials.main");
                }
                
                // Both lists scroll only after the main tutorial is completed, so the content
                // cannot be scrolled away while the tutorial runs.
                unitsScroller.vertical = dataTutorial.IsCompleted;
                bonusesScroller.vertical = dataTutorial.IsCompleted; 
            
                // Units and bonuses load only when the common profile exists; otherwise the fields
                // keep whatever an earlier show left, possibly null, and UpdateUnits and
                // UpdateOthers then create nothing.
                if (ExtensionsBase.Exists(StaticType.ProfileCommon))
                {
                        dataUnits = this.GetDatas<DataUnitsMerge>(ReferenceType.Units);
                        dataPermanentBonuses = this.GetDatas<DataPermanentBonuses>(ReferenceType.PermatentBonuses);
                        ResortBonuses();
                }
                
                dataResources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources);
                            
                PanelPlayer.Instance.Set(dataResources.Reference.FilterShops);
                UpdateUnits();
                UpdateOthers();
                
                // A first parameter equal to 1 opens the bonus tab; any other value opens the
                // units tab.
                if (parameters.Get<int>(0) == 1)
                {
                        OnOthersActivate();
                }
                else
                {
                        OnUnitsActivate();       
                }
        }

        /// <summary>
        /// Splits every grade of each shop-placed bonus into three groups, each sorted by ascending
        /// level, and joins them in this order: the next purchasable grade, the grades above it,
        /// then all others. For example, with Grade 2 and NextGrade level 3, grades 4 and 5 are
        /// "better", grade 3 is "same", and grades 1 and 2 are "worse", giving the order 3, 4, 5,
        /// 1, 2.
        /// </summary>
        private void ResortBonuses()
        {
                if (ExtensionsBase.Exists(StaticType.ProfileCommon) == true)
                {
                        if (dataBonuses == null)
                        {
                                dataBonuses = new List<ReferenceBonusGrade>();
                        }
                        else
                        {
                                dataBonuses.Clear();
                        }

                        if (dataPermanentBonuses != null)
                        {
                                // False means the pair dictionary was created in this call. Pairs
                                // are only added then, so later resorts do not call Dictionary.Add
                                // again with keys it already holds.
                                var notCreatePair = true;
                                if (bonusPair == null)
                                {
                                        bonusPair = new Dictionary<ReferenceBonusGrade, DataPermanentBonus>();
                                        notCreatePair = false;
                                }    
                                
                                var betterGrades = new List<ReferenceBonusGrade>();
                                var worseGrades = new List<ReferenceBonusGrade>();
                                var sameGrades = new List<ReferenceBonusGrade>();
                                foreach (DataPermanentBonus dataBonus in dataPermanentBonuses.Items)
                                {
                                        if (dataBonus.Reference.Place == BonusPlace.Shop)
                                        {
                                                foreach (ReferenceBonusGrade grade in dataBonus.Reference.Grades.Items)
                                                {
                                                        // When NextGrade is null, no grade counts as
                                                        // "better", so every grade except level Grade + 1
                                                        // goes to the "worse" group.
                                                        if (dataBonus.NextGrade != null && grade.Level > dataBonus.NextGrade.Level)
                                                        {
                                                                betterGrades.Add(grade);
                                                        }
                                                        else if (grade.Level == dataBonus.Grade + 1)
                                                        {
                                                                sameGrades.Add(grade);
                                                        }
                                                        else
                                                        {
                                                                worseGrades.Add(grade);
                                                        }

                                                        if (notCreatePair == false)
                                                        {
                                                                bonusPair.Add(grade, dataBonus);
                                                        }
                                                }
                                        }
                                }
                                
                                sameGrades.Sort((p1, p2) => p1.Level.CompareTo(p2.Level));
                                betterGrades.Sort((p1, p2) => p1.Level.CompareTo(p2.Level));
                                worseGrades.Sort((p1, p2) => p1.Level.CompareTo(p2.Level));

                                dataBonuses.AddRange(sameGrades);
                                dataBonuses.AddRange(betterGrades);               
                                dataBonuses.AddRange(worseGrades);
                        }
                }
        } 
        
        /// <summary>
        /// Unsubscribes before the ad check, so hidden lists no longer react to data changes.
        /// </summary>
        protected override void AfterHide(params object[] parameters)
        {
                base.AfterHide(parameters);
                if (dataUnits != null) dataUnits.OnChangedCollection -= OnUnitsChanged;
                if (dataPermanentBonuses != null) { dataPermanentBonuses.OnChangedCollection -= UpdateOthers; dataPermanentBonuses.OnChangedCollection -= OnBonusDataChanged; }
                ShowADS();
                Event(Message.ShowSimplePanel, true);
        }

        /// <summary>
        /// Does nothing during the first 30 seconds of Time.time. After that, every close
        /// increments the counter, including closes by players who bought ad removal or VIP. The
        /// price is charged only when the counter is a multiple of the required value; for example,
        /// with a required value of 3, closes 3, 6 and 9 continue to the purchase checks.
        /// </summary>
        private void ShowADS()
        {
                if (Time.time <= 30f)
                {
                        return;
                }
                var count = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, dataResourceCloseCounterId);
                count.Increment(1);
                var adsRequired = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, "longs.ads.onclosesshop");
                if ((count.Value % adsRequired.Value) != 0)
                {
                        return;
                }

                if (ExtensionsBase.GetData<DataPurchase>(ReferenceType.Purchases, dataPurchaseRemoveAdsId).Count > 0)
                {
                        return;
                }
                
                if (ExtensionsBase.GetData<DataPurchase>(ReferenceType.Purchases, dataPurchaseVIPId).Count > 0)
                {
                        return;
                }
                priceShopCloseAds.Pay(Payer, OnPayAds, 1);
        }
        
        /// <summary>
        /// The payment result is ignored. The remove-ads page is requested at most once per day
        /// number, because the stored value is compared with DayOfYear only, so the same day number
        /// in a later year also counts as already shown.
        /// </summary>
        private void OnPayAds(bool result)
        {
                if (System.DateTime.Now.DayOfYear != lastADSShowDate.Value)
                {         
                        lastADSShowDate.Set(System.DateTime.Now.DayOfYear);  
                        ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.RemoveAds);   
                }
        }

        /// <summary>
        /// Builds one view per unit only while the dictionary is null or empty. Later calls,
        /// including those from OnUnitsChanged, leave the existing views untouched.
        /// </summary>
        private void UpdateUnits()
        {
                if (unitsItems == null || unitsItems.Count == 0)
                {
                        if (dataUnits != null)
                        {
                                unitsItems = new Dictionary<DataUnitMerge, ItemShopUnitMergeGames>();
                                foreach (DataUnitMerge unit in dataUnits.Items)
                                {
                                        unitsItems.Add(unit, CreateUnitView(unit));
                                }
                        }
                }
        }

        public void UpdateBonusItemsView()
        {
        }
        
        /// <summary>
        /// Outlines the separator rectangle in yellow. GetWorldCorners fills the four corners
        /// clockwise from bottom-left, so these four lines close the rectangle.
        /// </summary>
        private void OnDrawGizmos() {
           var angles = new Vector3[4];
           scrollSeparator.GetWorldCorners(angles);
           
           Debug.DrawLine(angles[0], angles[1], Color.yellow);
           Debug.DrawLine(angles[1], angles[2], Color.yellow);
           Debug.DrawLine(angles[2], angles[3], Color.yellow);
           Debug.DrawLine(angles[3], angles[0], Color.yellow);
        }
        
        /// <summary>
        /// Once any unit views exist, the size fitter and layout group are switched off, so Unity
        /// no longer recomputes the child positions.
        /// </summary>
        public void UpdateUnitItemsView()
        {
                if (unitsItems.Count > 0)
                {
                        if (unitsSizeFitter.enabled) unitsSizeFitter.enabled = false;
                        if (unitsGroup.enabled) unitsGroup.enabled = false;
                }
                
                // Only TypeA has behaviour; None and TypeB leave visibility unchanged.
                switch (optimisation)
                {
                        case OptimazingType.None:
                                break;

                        case OptimazingType.TypeA:
                                UpdateUnitItemsViewTypeA(); break;
                }     
        }
        
        private void UpdateUnitItemsViewTypeA()
        {
                foreach (var unitTiming in unitsItems)
                {
                        unitTiming.Value.SetVisibleInRect(scrollSeparator);
                }
        }
        
        /// <summary>
        /// Applies the same separator-rectangle visibility rule to the bonus views.
        /// </summary>
        private void UpdateBonusItemsViewTypeA()
        {
                foreach (var otherTiming in bonusItems)
                {
                        otherTiming.Value.SetVisibleInRect(scrollSeparator);
                }
        }

        /// <summary>
        /// Runs only after ResortBonuses has created the grade list. The list is resorted right
        /// before building, so the views are created in display order. Grades with level 0 or below
        /// get no view.
        /// </summary>
        private void UpdateOthers()
        {
                if (dataBonuses != null)
                {
                        if (bonusItems == null || bonusItems.Count == 0)
                        {                 
                                ResortBonuses();
                                bonusItems = new Dictionary<ReferenceBonusGrade, ItemShopOthersMergeGames>();
                                foreach (ReferenceBonusGrade bonus in dataBonuses)
                                {
                                        if (bonus.Level > 0)
                                        {
                                                bonusItems.Add(bonus, CreateOtherView(bonus));
                                        }
                                }
                        }
                }
        }

        /// <summary>
        /// Resorts the grades and moves each existing view to match the new order. The first view
        /// gets sibling index 1 because the counter is incremented before use, so index 0 is never
        /// assigned here. The level filter matches UpdateOthers, so every grade looked up here
        /// should have a view.
        /// </summary>
        private void OnBonusDataChanged()
        {
                if (dataBonuses != null)
                {
                        ResortBonuses(); 
                        var index = 0;
                        foreach (var bonus in dataBonuses)
                        {
                                if (bonus.Level > 0)
                                {
                                        index++;
                                        bonusItems[bonus].gameObject.transform.SetSiblingIndex(index);              
                                }
                        }
                }
        }
        
        /// <summary>
        /// The unit is cast to DataUnitMerge, so it must be one. The view receives callbacks for
        /// the no-slot message and for opening the gem shop.
        /// </summary>
        private ItemShopUnitMergeGames CreateUnitView(Data unit)
        {
                return UIItemType.ItemShopUnit.Create<ItemShopUnitMergeGames>(unitElementsPlacer, (DataUnitMerge)unit,
                        new ShowNoSlotCaptionDelegate(ShowNoSlotCaption), new OpenGemShopWindow(OpenGemShop));
        }

        private ItemShopOthersMergeGames CreateOtherView(ReferenceBonusGrade bonus)
        {
                // The bonusPair indexer throws KeyNotFoundException if the grade was not recorded
                // when the pair dictionary was first filled.
                return UIItemType.ItemShopOthers.Create<ItemShopOthersMergeGames>(othersElementsPlacer, bonus, bonusPair[bonus], new OpenExchangeWindowFromShop(OpenExchangeWindow));
        }
        
        /// <summary>
        /// Shows the units panel and tab image and hides the bonus panel. Only the units collection
        /// stays subscribed; the bonus handlers are removed so bonus changes are ignored while this
        /// tab is visible.
        /// </summary>
        private void OnUnitsActivate()
        {
                if (dataUnits != null)
                {
                        dataUnits.OnChangedCollection += OnUnitsChanged;
                }

                imgTabUnits.gameObject.SetActive(true);
                imgTabUnitsDisabled.gameObject.SetActive(false);
                unitPlacer.gameObject.SetActive(true);
            
                imgTabOthers.gameObject.SetActive(false);
                imgTabOthersDisabled.gameObject.SetActive(true);
                othersPlacer.gameObject.SetActive(false);
            
                if (dataPermanentBonuses != null)
                {
                        dataPermanentBonuses.OnChangedCollection -= OnBonusDataChanged;
                        dataPermanentBonuses.OnChangedCollection -= UpdateOthers;
                }
                
                
        }

        private void OnOthersActivate()
        {
                // UpdateOthers is subscribed before OnBonusDataChanged. Multicast delegates run in
                // subscription order, so missing views are built before the reordering looks them
                // up.
                if (dataPermanentBonuses != null)
                {
                        dataPermanentBonuses.OnChangedCollection += UpdateOthers;
                        dataPermanentBonuses.OnChangedCollection += OnBonusDataChanged;
                }

                imgTabUnits.gameObject.SetActive(false);
                imgTabUnitsDisabled.gameObject.SetActive(true);
                unitPlacer.gameObject.SetActive(false);
            
                imgTabOthers.gameObject.SetActive(true);
                imgTabOthersDisabled.gameObject.SetActive(false);
                othersPlacer.gameObject.SetActive(true);
                
                // Tells the UI that the bonus tab was opened.
                ExtensionsBase.Reaction(StaticType.UI, Message.OthersClick);
                if (dataUnits != null)
                {
                        dataUnits.OnChangedCollection -= OnUnitsChanged;
                }
        }
        
        private void OnUnitsChanged()
        {
                UpdateUnits();
        }
        
        private void OnOthersChanged()
        {
                UpdateOthers();
        }

        /// <summary>
        /// Repeats the unsubscriptions from AfterHide, so the data collections no longer call into
        /// this window after it is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
                base.OnDestroy();
                if (dataUnits != null) dataUnits.OnChangedCollection -= OnUnitsChanged;
                if (dataPermanentBonuses != null) { dataPermanentBonuses.OnChangedCollection -= UpdateOthers; dataPermanentBonuses.OnChangedCollection -= OnBonusDataChanged; }
        }

        /// <summary>
        /// Visibility strategies for the item lists; only TypeA is handled in this window.
        /// </summary>
        public enum OptimazingType
        {
                None,
                TypeA,
                TypeB,
        }
}
}
