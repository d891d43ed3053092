/*
 * Offers the sun time bonus. On show it writes the configured bonus duration into the period text,
 * and the action buys the bonus through the window's payer. A completed purchase counts the sun
 * and weather activations, boosts slot income and opens the sun page; a failed one opens the ad
 * error page.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
	public class WindowBonusSun : WindowFarm
	{
		[SerializeField]
		private Button btnClose;

		[SerializeField]
		private Button btnAction;

		[SerializeField]
		private TextMeshProUGUI period;

		protected override void Init()
		{
			if (!Application.isPlaying)
			{
				return;
			}
			base.Init();
			btnClose.onClick.AddListener(delegate
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Base);
			});
			btnAction.onClick.AddListener(Action);
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			period.SetText(string.Format("bonusSun_period".Translate(), ((int)ExtensionsBase.GetRef<ReferenceTimeBonus>(ReferenceType.TimeBonuses, "timeBonuses.sun").Settings[SettingName.Duration].current).GetDigitTimeString(4, false, true)));
		}

		private void Action()
		{
			ExtensionsBase.GetData<DataTimeBonus>(ReferenceType.TimeBonuses, "timeBonuses.sun").Buy(Payer, true, OnAdsComplete);
		}

		private void OnAdsComplete(bool complete)
		{
			if (complete)
			{
				Farm.Resources.GetItem<DataResource>("resources.sunActivated").Increment();
				Farm.Resources.GetItem<DataResource>("resources.weatherActivated").Increment();
				// Multiplies the current income of the slots collection by 2.0, so an income of 10
				// becomes 20 for the temporary period.
				ExtensionsBase.GetDatas<CyreLor.FARM.DataSlotsFarm>(ReferenceType.Slots).MultiplyCurrentIncomeTemporarily(2.0);
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Sun);
				Farm.AdsComplete();
			}
			else
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.AdsError);
			}
		}
	}
}
