/*
 * Popup for collecting silo profit. AfterShow shows IdleProfit and stores the RectTransform of the
 * button passed as parameter 0, which later serves as the origin of the SiloCollect animation.
 * Collect sends that animation message, collects once and returns to the base page. Double checks
 * SiloDoublePrice against Payer and, if it passes, pays with AdsResult as the callback. On
 * success, AdsResult records the completed ad, animates and calls Collect(2); on failure, it
 * requests the AdsError page.
 */
namespace CyreLor.UI.FARM
{
	using CyreLor.FARM;
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;

	public class WindowSiloCollect : Window
	{
		[SerializeField] private Button btnClose = null;
		[SerializeField] private Button btnCollect = null;
		[SerializeField] private Button btnDouble = null;
		
		[SerializeField] private TextMeshProUGUI val = null;

		private RectTransform siloObject = null;
		
		private DataFarm farm = null;
		/// <summary>
		/// Looks up the farm data on first use and caches it.
		/// </summary>
		private DataFarm Farm
		{
			get
			{
				if (farm == null) farm = ReferenceType.Farm.GetDatas<DataFarm>();
				return farm;
			}
		}
		
		protected override void Init()
		{
			if (!Application.isPlaying) return;
			
			base.Init();
			
			btnClose.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Base));
			btnCollect.onClick.AddListener(Collect);
			btnDouble.onClick.AddListener(Double);
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			val.SetText(ReferenceType.Silos.GetDatas<DataSilos>().IdleProfit.ToFormatNumberFarm(3));
			// Parameter 0 must be a Button.
			siloObject = parameters.Get<Button>(0).GetComponent<RectTransform>();
		}

		private void Collect()
		{
			StaticType.UI.Reaction(Message.SiloCollect, siloObject);
			ReferenceType.Silos.GetDatas<DataSilos>().Collect();
			StaticType.UI.Reaction(Message.RequestPage, Page.Base);
		}
		private void Double()
		{
			if (Farm.Reference.SiloDoublePrice.Check(Payer))
			{
				Farm.Reference.SiloDoublePrice.Pay(Payer, AdsResult);
			}
			else
			{
				StaticType.UI.Reaction(Message.RequestPage, Page.AdsError);
			}
			StaticType.UI.Reaction(Message.RequestPage, Page.Base);
		}

		private void AdsResult(bool result)
		{
			if (result)
			{
				// AdsComplete is called before the animation and the collection.
				Farm.AdsComplete();
				StaticType.UI.Reaction(Message.SiloCollect, siloObject);
				ReferenceType.Silos.GetDatas<DataSilos>().Collect(2);
			}
			else
			{
				StaticType.UI.Reaction(Message.RequestPage, Page.AdsError);
			}
		}
    }
}
