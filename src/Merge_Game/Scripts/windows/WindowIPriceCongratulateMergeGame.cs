/*
 * Shows a received reward with its description and icon, then sends the player back to where they
 * came from. AfterShow takes the reward from parameter 0 and the origin page from parameter 1. Any
 * origin page not listed in canReturnToPages becomes Page.Main. Exit plays a sound and a scale
 * tween. When the tween completes, the window closes if the page is Main; otherwise a SetPage
 * reaction goes to the UI instance.
 */
using System;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor
{
	public class WindowIPriceCongratulateMergeGame : Window
	{
		[SerializeField] private Button btnExit;

		[Space]
		[SerializeField] private TextMeshProUGUI txtUpgradeDescription;
		[SerializeField] private Image imgUpgradeIcon;

		[SerializeField] private Page[] canReturnToPages;

		[SerializeField]
		[SoundMixerSelector(SoundMixer.UI)]
		private int soundOnExitClick = 12;

		private IPrice bonus;

		private Page fromPage = Page.Main;

		protected override void Awake()
		{
			base.Awake();
			if (btnExit != null)
				btnExit.onClick.AddListener(OnTweenReaction);
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);

			bonus        = parameters.Get<IPrice>(0);
			fromPage = parameters.Get<Page>(1);

			bool pagechecked = false;
			// This is an allow-list check. For example, with canReturnToPages {Shop} and fromPage
			// Career, fromPage falls back to Main, so exit only closes the window.
			foreach (var page in canReturnToPages)
			{
				if (fromPage == page)
				{
					pagechecked = true;
					break;
				}
			}

			if (!pagechecked)
			{
				fromPage = Page.Main;
			}
			UpdateInfo();
		}
		
        private void OnTweenReaction()
        {
	        btnExit.gameObject.transform.TweenScale(OnExitReaction);
	        Instance<ISounds>(StaticType.Sounds).Play(soundOnExitClick);
		}

        
		private void OnExitReaction()
		{
			if (fromPage == Page.Main)
			{
				Close();
				return;
			}
			((ISubscriber) Instance(StaticType.UI)).Reaction(Message.SetPage, fromPage);
		}

		private void UpdateInfo()
		{
			if (txtUpgradeDescription != null)
			{
				// With no TextRight, the translated amount string is shown. Otherwise the
				// translated TextRight is a format template with the amount as {0}, so "+{0}
				// coins" becomes "+50 coins".
				txtUpgradeDescription.text = bonus.TextRight.IsNullOrEmpty()
				 ? bonus.GetAmountString(Payer).Translate()
				 : String.Format(bonus.TextRight.Translate(), bonus.GetAmountString(Payer));
			}

			if (imgUpgradeIcon != null)
			{
				string iconPath;
				// This requires bonus to be a ReferencePrice at runtime, or the cast throws
				// InvalidCastException. Units use the GetIcon("slot", "hr") variant; other types
				// use Icon.
				if (((ReferencePrice) bonus).ResourceType == ReferenceType.Units)
				{
					iconPath = bonus.GetIcon("slot", "hr");
				}
				else
				{
					iconPath = bonus.Icon;
				}

				var icon = ResourcesLoader.Load<Sprite>(iconPath);
				// If the load fails, the previous sprite stays.
				if (icon != null)
				{
					imgUpgradeIcon.sprite = icon;
				}
			}
		}
	}
}
