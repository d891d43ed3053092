/*
 * Offers the rain time bonus. On init it fetches the rain bonus data and subscribes to its change
 * callback. Each show or change reruns UpdateCloudBonus, which picks one of three text states:
 * idle, active or expiring. The two running states enable a per-frame countdown in Update. The
 * action buys the bonus; success counts the activations and returns to the base page, and failure
 * opens the ad error page.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
	public class WindowBonusCloud : WindowFarm
	{
		[SerializeField]
		private Button btnClose;

		[SerializeField]
		private Button btnAction;

		[SerializeField]
		private TextMeshProUGUI period;

		[SerializeField]
		private TextMeshProUGUI description;

		[SerializeField]
		private TextMeshProUGUI title;

		[SerializeField]
		private TextMeshProUGUI buttonText;

		private DataTimeBonus bonus;

		private bool dynamicTime;

		private bool expiring;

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
			bonus = ExtensionsBase.GetData<DataTimeBonus>(ReferenceType.TimeBonuses, "timeBonuses.rain");
			bonus.OnChangedItem = (Action)Delegate.Combine(bonus.OnChangedItem, new Action(UpdateCloudBonus));
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			UpdateCloudBonus();
		}

		private void UpdateCloudBonus()
		{
			// A Left.current above zero means the bonus is running. With Reduction at 60, for
			// example, 120 seconds left picks the active texts and 45 picks the expiring ones.
			if (bonus.Left.current > 0f)
			{
				if (bonus.Left.current > (float)bonus.Reference.Settings[SettingName.Reduction])
				{
					expiring = false;
					title.SetText("bonusCloud_title_active".Translate());
					buttonText.SetText("bonusCloud_button_active".Translate());
					description.SetText(string.Format("bonusCloud_text_active".Translate(), bonus.Reference.Settings[SettingName.Duration].current.ToTime()));
				}
				else
				{
					expiring = true;
					title.SetText("bonusCloud_title_expiring".Translate());
					buttonText.SetText("bonusCloud_button_expiring".Translate());
					description.SetText(string.Format("bonusCloud_text_expiring".Translate(), bonus.Reference.Settings[SettingName.Duration].current.ToTime(), bonus.Reference.Settings[SettingName.Duration].Max.ToTime()));
				}
				// Update refreshes the countdown only while this flag is set, so the idle state
				// keeps the static duration text written into period below.
				dynamicTime = true;
			}
			else
			{
				dynamicTime = false;
				title.SetText("bonusCloud_title".Translate());
				buttonText.SetText("bonusCloud_button".Translate());
				description.SetText("bonusCloud_text".Translate());
				period.SetText(((int)bonus.Reference.Settings[SettingName.Duration].current).GetTimeString(1) + "!");
			}
		}

		private void Action()
		{
			bonus.Buy(Payer, true, OnAdsComplete);
		}

		private void OnAdsComplete(bool complete)
		{
			if (complete)
			{
				Farm.Resources.GetItem<DataResource>("resources.rainActivated").Increment();
				Farm.Resources.GetItem<DataResource>("resources.weatherActivated").Increment();
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Base);
				Farm.AdsComplete();
			}
			else
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.AdsError);
			}
		}

		protected new void Update()
		{
			base.Update();
			if (dynamicTime)
			{
				// Switches from the active to the expiring texts once the remaining time falls to
				// the Reduction threshold. The expiring flag set in UpdateCloudBonus stops this
				// from rerunning every frame.
				if (!expiring && bonus.Left.current <= (float)bonus.Reference.Settings[SettingName.Reduction])
				{
					UpdateCloudBonus();
				}
				period.SetText(((int)bonus.Left.current).GetTimeString(4, true, false, false, false, false, false));
			}
		}
	}
}
