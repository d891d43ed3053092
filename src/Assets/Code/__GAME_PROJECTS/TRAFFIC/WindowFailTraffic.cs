/*
 * Shows the failure window. AfterShow turns the completed fraction into a percent, offers a timed
 * ad-paid revive only above 50 percent, fills the completed-stage text and sends a level_fail
 * analytics event. A successful revive payment hides the revive block, requests the game mode page
 * and resets the end-battle counter. OK returns to the base page and sends a defeat to the hangar.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using CyreLor.TRAFFIC;
using System.Collections.Generic;

namespace CyreLor.UI.TRAFFIC
{
	public class WindowFailTraffic : Window
	{
		[SerializeField] TextMeshProUGUI completedText;
		[SerializeField] Button okButton;

		[SerializeField] Button reviveButton;
		[SerializeField] Image reviveProgress;
		[SerializeField] GameObject reviveParent;
		[SerializeField] ReferencePriceAds reviveAds;

		[SerializeField] float reviveTime = 5f;

		[SerializeField] GameObject tapText;

		DataLevels dataLevels;
		[SerializeField] ReferenceGetter endBattleCount;

		protected override void Start()
		{
			base.Start();
			okButton.onClick.AddListener(OnOkClick);
			reviveButton.onClick.AddListener(OnReviveClick);
		}

		private void OnReviveClick()
		{
			reviveAds.Pay(Payer, OnPay);
		}

		private void OnPay(bool result)
		{
			if (result)
			{
				reviveParent.SetActive(false);
				UI.Reaction(Message.RequestPage, Page.GameMode, true);
				endBattleCount.GetData<DataLong>().Set(0);
			}
		}

		/// <summary>
		/// Counts down from time while reviveProgress drains from 1 to 0; the tap text appears once
		/// less than 85 percent remains, which with the default 5 seconds is after 0.75 seconds.
		/// </summary>
		private IEnumerator ReviveCoroutine(float time)
		{
			float startTime = time;
			reviveParent.SetActive(true);
			tapText.SetActive(false);

			while (time > 0)
			{
				time -= Time.deltaTime;

				if (time / startTime < 0.85f)
				{
					tapText.SetActive(true);
				}

				reviveProgress.fillAmount = time / startTime;
				yield return null;
			}
			reviveParent.SetActive(false);
		}

		private void OnOkClick()
		{
			UI.Reaction(Message.RequestPage, Page.Base);
			UI.Reaction(Message.ToHangar, BattleResult.Defeat);
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);

			// A fraction of 0.634 becomes 63 and opens the revive; exactly 0.5 becomes 50 and does
			// not.
			var value = Mathf.Round(parameters.Get<float>(0) * 100);

			if (value > 50)
			{
				StartCoroutine(ReviveCoroutine(reviveTime));
			}
			else
			{
				tapText.SetActive(true);
				reviveParent.SetActive(false);
			}

			completedText.text = string.Format("label_completed_stage".Translate(), value);

			if (dataLevels == null)
			{
				dataLevels = ReferenceType.Scenes.GetDatas<DataLevels>();
			}

			Analytics.SendEvent("level_fail", new Dictionary<string, object>()
			{
				{ "level", dataLevels.CurrentLevel.ReferenceId },
				{ "percent", value }
			});
		}
	}
}
