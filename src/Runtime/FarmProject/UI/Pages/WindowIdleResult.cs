/*
 * Shows the idle income and lets the player either collect it or, once the daily double timer runs
 * out, pay to double it. While actuateVal is set, Update rewrites the value every frame. A
 * successful double stops that, and Percent then tweens the shown number up to twice the income.
 */
using CyreLor.FARM;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
	public class WindowIdleResult : WindowFarm
	{
		[SerializeField]
		private Button btnClose;

		[SerializeField]
		private Button btnAction;

		[SerializeField]
		private Image buttonBgr;

		[SerializeField]
		[SoundMixerSelectorAttribute(SoundMixer.UI, SoundMixer.Effect)]
		private int soundScoreUp = -1;

		[SerializeField]
		private TextMeshProUGUI val;

		[SerializeField]
		private TextMeshProUGUI buttonText;

		private bool canDouble;

		private bool actuateVal = true;

		private string resString = "";

		private double percent;

		private double Percent
		{
			get
			{
				return percent;
			}
			set
			{
				// Comparing the formatted strings plays the sound only when the visible number
				// changes, not on every tween step.
				string text = value.ToFormatNumberFarm();
				if (text != resString)
				{
					Sounds.Play(soundScoreUp);
				}
				percent = value;
				resString = text;
				val.SetText(resString);
			}
		}

		protected override void Init()
		{
			if (Application.isPlaying)
			{
				base.Init();
				btnAction.onClick.AddListener(Action);
			}
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			val.SetText(Farm.CurrentTotalReadyIncome.ToFormatNumberFarm());
			UpdateUI();
		}

		private void UpdateUI()
		{
			// A Left of zero or less means the daily double is available again. The button then
			// turns yellow with the double caption; otherwise it is green with the collect
			// caption.
			canDouble = Farm.Reference.TimeDailyDouble.Left <= 0.0;
			buttonBgr.overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/button_square_" + (canDouble ? "yellow" : "green"));
			buttonText.SetText((canDouble ? "idleResult_double" : "idleResult_collect").Translate());
		}

		private void Update()
		{
			if (Application.isPlaying && actuateVal)
			{
				val.SetText(Farm.CurrentTotalReadyIncome.ToFormatNumberFarm());
			}
		}

		private void Action()
		{
			if (!canDouble)
			{
				Close();
				return;
			}
			if (Farm.Reference.DailyDoublePrice.Check(Payer))
			{
				Farm.Reference.DailyDoublePrice.Pay(Payer, OnAdsComplete);
				return;
			}
			// When the price check fails, the failure path runs directly and opens the ad error
			// page.
			OnAdsComplete(false);
		}

		private void OnAdsComplete(bool complete)
		{
			if (complete)
			{
				Farm.AdsComplete();
				actuateVal = false;
				// The target is taken before TimeDailyDouble.Update and DailyDoubleIncome run, so
				// the tween goes from the current income, for example 500, up to 1000.
				double b = Farm.CurrentTotalReadyIncome * 2.0;
				Farm.Reference.TimeDailyDouble.Update();
				Percent = Farm.CurrentTotalReadyIncome;
				string id = DOTween.To(() => Percent, delegate(double x)
				{
					Percent = x;
				}, b, 2.5f);
				DOTween.SetEase(id, Ease.OutCubic);
				DOTween.OnComplete(id, delegate
				{
					UpdateUI();
				});
				ExtensionsBase.GetDatas<DataSlotsFarm>(ReferenceType.Slots).DailyDoubleIncome();
				UpdateUI();
			}
			else
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.AdsError);
			}
		}
	}
}
