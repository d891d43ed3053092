/*
 * Victory window. AfterShow loads level data and shows the stage and reward. Both OK and the x2 ad
 * end in CompleteLevel, which logs level_finish, pays the reward, ends the level and returns to
 * the base page and the hangar with a victory.
 */
using CyreLor.TRAFFIC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.TRAFFIC
{
	public class WindowResultTraffic : Window
	{
		[SerializeField] TMPro.TextMeshProUGUI levelText;
		[SerializeField] Button okButton;
		[SerializeField] Button x2Button;
		[SerializeField] TMPro.TextMeshProUGUI rewardText;
		[SerializeField] ReferencePriceAds priceX2Ads;

		DataLevels dataLevels;

		protected override void Start()
		{
			base.Start();
			okButton.onClick.AddListener(OnOkClick);
			x2Button.onClick.AddListener(OnX2Click);
		}

		private void OnX2Click()
		{
			priceX2Ads.Pay(Payer, AfterPay);
		}

		/// <summary>
		/// A successful ad pays the reward here and CompleteLevel pays it again, so the x2 path
		/// grants it twice against once for OK.
		/// </summary>
		private void AfterPay(bool result)
		{
			if (result)
			{
				dataLevels.CurrentLevel.Reference.Reward.Pay(Payer);
			}

			CompleteLevel(true);
		}

		private void CompleteLevel(bool x2)
		{
			Analytics.SendEvent("level_finish", new Dictionary<string, object>()
			{
				{ "level", dataLevels.CurrentLevel.ReferenceId },
				{ "x2", x2 },
				{ "reward", dataLevels.CurrentLevel.Reference.Reward.Amount },
				{ "result", "complete" }
			});

			dataLevels.CurrentLevel.Reference.Reward.Pay(Payer);
			dataLevels.EndLevel(false, 0);

			UI.Reaction(Message.RequestPage, Page.Base, x2);
			UI.Reaction(Message.ToHangar, x2, BattleResult.Victory);
		}

		private void OnOkClick()
		{
			CompleteLevel(false);
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);

			// dataLevels is first set here, so CompleteLevel relies on the window having been
			// shown.
			dataLevels = ReferenceType.Scenes.GetDatas<DataLevels>();
			levelText.text = string.Format("label_stage".Translate(), dataLevels.Current + 1);
			rewardText.text = dataLevels.CurrentLevel.Reference.Reward.GetAmount(Payer).ToString();
		}
	}

}
