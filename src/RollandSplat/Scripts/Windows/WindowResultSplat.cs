/*
 * Result window shown at the end of a level, displaying the level number, the session's move count
 * and the previous level's duration. AfterShow fills the texts and also loads the persistent
 * counters that the ad logic uses, so it must run before the Next button is pressed. Pressing Next
 * may run the ad flow and then always requests the base page. The ad flow skips everything when
 * the remove-ads purchase is owned. Otherwise it counts closes and pays the ad price on every N-th
 * close. After that payment, the no-ads page is requested at most once per day-of-year value.
 */
using CyreLor.UI.MERGE;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.SPLAT
{
    public class WindowResultSplat : Window 
    {
		/// <summary>
		/// Keys of the persisted entries that are resolved in AfterShow and ShowADS.
		/// </summary>
		[SerializeField] private string  dataPurchaseRemoveAdsId        = "miniit.rollandsplat.removeads";
		[SerializeField] private string  dataLastADSShowDataId          = "longs.time.lastAdsShowData";
		[SerializeField] private string  dataResourceResultCloseCountId = "resources.resultCloseCount";
		[SerializeField] private string  dataLongAdsOnEndBattleId        = "longs.counter.adsOnEndSession";
				   [SerializeField] private TextMeshProUGUI title1;
				   [SerializeField] private TextMeshProUGUI textTop;
				   [SerializeField] private TextMeshProUGUI valueTime;
				   [SerializeField] private TextMeshProUGUI valueMoves;
				   [SerializeField] private Button buttonNext;
				   [SerializeField] private Button buttonDouble;
				   [SerializeField] private ReferencePriceAds priceNext;
                   [SerializeField] private ReferenceGetter dataCheat;
		
		private DataResource dataResourceResultCloseCount;
		private DataLong dataLongAdsOnEndBattle;
		private DataLong dataLastADSShowDate;
		
		protected override void Awake()
		{
			base.Awake();
			
			this.buttonNext.onClick.AddListener(this.OnNextClick);
			this.buttonDouble.onClick.AddListener(this.OnDoubleClick);
		}	
		
		private void OnNextClick()
		{
            // Ads are considered only past level 5 and while the cheat flag is false.
            if (ReferenceType.Scenes.GetDatas<DataLevels>().Current > 5 && !dataCheat.GetData<DataBool>().Value)
			    this.ShowADS();
			
			this.UI.Reaction(Message.RequestPage, new object[] {
				Page.Base,
			});
		}
		
		private void OnDoubleClick()
		{
				
		}	
		
		private bool ShowADS()
		{
			if (ReferenceType.Purchases.GetData<DataPurchase>(dataPurchaseRemoveAdsId).Count > 0)
				return false;
			
			dataResourceResultCloseCount.Increment(1);
			
			// N is read from the long data. With N = 3, closes 3, 6, 9 and so on trigger the ad
			// payment.
			if (dataResourceResultCloseCount.Value % dataLongAdsOnEndBattle.Value == 0)
				this.priceNext.Pay(this.Payer, this.OnPayAds, 1);
			
			return true;
		}
		
		private void OnPayAds(bool result)
		{
			// Stores the day-of-year number, so the no-ads page is requested at most once for each
			// day value.
			if (System.DateTime.Now.DayOfYear == dataLastADSShowDate.Value)
				return;
			
			dataLastADSShowDate.Set(System.DateTime.Now.DayOfYear);
			StaticType.UI.Reaction(Message.RequestPage, new object[] {
				Page.NoAds,
			});
		}
		
		protected override void Initialize()
		{
			base.Initialize();
		}
		
		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			
			this.title1.SetText("main_level".Translate() + " " + ReferenceType.Scenes.GetDatas<DataLevels>().Current);
			// These data fields are assigned only here, not in Awake.
			this.dataLastADSShowDate = ReferenceType.Longs.GetData<DataLong>(this.dataLastADSShowDataId);
			this.dataResourceResultCloseCount = ReferenceType.Resources.GetData<DataResource>(this.dataResourceResultCloseCountId);
			this.dataLongAdsOnEndBattle = ReferenceType.Longs.GetData<DataLong>(this.dataLongAdsOnEndBattleId);
			this.valueMoves.SetText(ReferenceType.Longs.GetData<DataLong>("longs.moves.session").Value.ToString());

            this.valueTime.SetText(ReferenceType.Scenes.GetDatas<DataLevels>().PreviousLevel.Duration.ToTime());
        }		
    }
}
