/*
 * Shows a daily bonus window with a seven-step streak: up to six daily reward items, plus an extra
 * seventh reward taken from a roulette loot box. Awake wires both collect buttons and loads the
 * reward counter. Start prepares the roulette rewards and picks the extra reward. AfterShow
 * rebuilds the items and button state from two stored longs: the streak step and the day of year
 * of the last collect. Collecting pays coins, advances the step (wrapping to 0 after 6), stores
 * today's day and closes the window. Update keeps one of two duplicate layouts, vertical or
 * horizontal, active to match the screen orientation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor
{
	public class WindowsDailyBonus : Window
	{
		[SerializeField]
		private Button collectButtonV;

		[SerializeField]
		private Button collectButtonH;

		[SerializeField]
		private RectTransform[] verticalItemsPlacer;

		[SerializeField]
		private RectTransform verticalViewPort;

		[SerializeField]
		private RectTransform[] horizontalItemPlacer;

		[SerializeField]
		private RectTransform horizontalViewPort;

		[SerializeField]
		private TextMeshProUGUI extrabonusHeaderCaptionV;

		[SerializeField]
		private Image extrabonusIconV;

		[SerializeField]
		private RectTransform extraCurrentMarkV;

		[SerializeField]
		private TextMeshProUGUI extrabonusHeaderCaptionH;

		[SerializeField]
		private Image extrabonusIconH;

		[SerializeField]
		private RectTransform extraCurrentMarkH;

		private DataRewardCounter dataDaily;

		private List<ItemDailyBonus> itemsV;

		private List<ItemDailyBonus> itemsH;

		private DataLong dailyCurrent;

		private DataLong dailyDaysBefore;

		[SerializeField]
		private string dailyLongsId = "longs.daily";

		[SerializeField]
		private string dailyDatesBeforeId = "longs.daily.days";

		[SerializeField]
		private string dailyDataId = "rewards.daily";

		[SerializeField]
		private string rouletteId = "roulettes.main";

		/// <summary>
		/// Tracks which viewport Update last activated; it starts false, so a landscape screen
		/// switches layouts on the first frame.
		/// </summary>
		private bool isHorizontal;

		private DataLootBox dataRoulette;

		/// <summary>
		/// Extra reward for step 6, chosen in Start and used both for the icon in UpdateData and
		/// for the payout in OnCollectClick.
		/// </summary>
		private IPrice currentReward;

		protected override void Start()
		{
			base.Start();
			if (dataRoulette == null)
			{
				dataRoulette = ExtensionsBase.GetData<DataLootBox>(ReferenceType.LootBox, rouletteId);
			}
			FillRoulettePage();
			// Picked after FillRoulettePage has rewritten the reward resource ids.
			currentReward = dataRoulette.Reference.Rewards.GetOne();
			StaticType.UI.Reaction(Message.UpdateDaily);
		}

		private void FillRoulettePage()
		{
			DataUnitsHero dataUnitsHero = ExtensionsBase.GetDatas<DataUnitsHero>(ReferenceType.Units);
			List<IReference> items = dataRoulette.Reference.Rewards.Items;
			// Capped by the number of unbought heroes so the loop below can find enough distinct
			// ones; e.g. 5 rewards and 3 unbought heroes give count 3, leaving rewards 3 and 4
			// unchanged.
			int count = Mathf.Min(items.Count, dataUnitsHero.Items.FindAll(x => !((DataUnitHero)x).Bought).Count);
			List<DataUnitHero> list = new List<DataUnitHero>();
			// Draws random heroes, skipping bought ones and repeats, until count distinct heroes
			// are collected.
			while (list.Count < count)
			{
				DataUnitHero dataUnitHero = dataUnitsHero.Random;
				if (!dataUnitHero.Bought && !list.Contains(dataUnitHero))
				{
					list.Add(dataUnitHero);
				}
			}
			for (int i = 0; i < list.Count; i++)
			{
				((ReferencePrice)items[i]).ResourceId = list[i].ReferenceId;
			}
		}

		private void OnTweenCollectButtonV()
		{
			collectButtonV.transform.TweenScale(OnCollectClick);
		}

		private void OnTweenCollectButtonH()
		{
			collectButtonH.transform.TweenScale(OnCollectClick);
		}

		private void OnCollectClick()
		{
			ReferenceRewardUniversal referenceRewardUniversal = dataDaily.Get();
			StartCoroutine(CoinsGiver(referenceRewardUniversal.GetAmount(Payer)));
			// Step 6 is the seventh day: it pays the extra roulette reward and opens the
			// congratulation page instead of clicking a daily item.
			if (dailyCurrent.Value == 6L)
			{
				currentReward.Pay(Payer);
				UI.Reaction(Message.SetPage, Page.CongratulationReward, currentReward, pageOnClose);
			}
			else
			{
				// Modulo keeps the index inside each item list; both layouts are clicked so they
				// stay in step.
				itemsV[(int)(dailyCurrent.Value % itemsV.Count)].OnItemClick();
				itemsH[(int)(dailyCurrent.Value % itemsH.Count)].OnItemClick();
			}
			// Advances the streak: 5 becomes 6, and 6 wraps back to 0.
			dailyCurrent.Set((dailyCurrent.Value + 1 <= 6) ? (dailyCurrent.Value + 1) : 0);
			// UpdateData compares this stored day of year to block a second collect on the same
			// day.
			dailyDaysBefore.Set(DateTime.Now.DayOfYear);
			collectButtonV.interactable = false;
			collectButtonH.interactable = false;
			Close(2f);
		}

		private IEnumerator CoinsGiver(double amount)
		{
			int curent = 0;
			// Sends one AddMoney event per whole unit, 10 ms apart; an amount of 2.5 sends three
			// events, since 0, 1 and 2 are below 2.5.
			while (curent < amount)
			{
				int num = curent;
				curent = num + 1;
				UI.Event(Message.AddMoney, false, true);
				yield return new WaitForSeconds(0.01f);
			}
		}

		private void Update()
		{
			// When width equals height neither branch fires, so the current layout stays active.
			if (!isHorizontal)
			{
				if (Screen.width > Screen.height)
				{
					horizontalViewPort.gameObject.SetActive(value: true);
					verticalViewPort.gameObject.SetActive(value: false);
					isHorizontal = true;
				}
			}
			else if (Screen.width < Screen.height)
			{
				horizontalViewPort.gameObject.SetActive(value: false);
				verticalViewPort.gameObject.SetActive(value: true);
				isHorizontal = false;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			if (collectButtonV != null)
			{
				collectButtonV.onClick.AddListener(OnTweenCollectButtonV);
			}
			if (collectButtonH != null)
			{
				collectButtonH.onClick.AddListener(OnTweenCollectButtonH);
			}
			// Loaded here so it exists before any click can reach OnCollectClick.
			dataDaily = ExtensionsBase.GetData<DataRewardCounter>(ReferenceType.RewardsCounter, dailyDataId);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			UpdateData();
		}

		private void UpdateData()
		{
			if (dailyCurrent == null)
			{
				dailyCurrent = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dailyLongsId);
			}
			if (dailyDaysBefore == null)
			{
				dailyDaysBefore = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dailyDatesBeforeId);
			}
			int dayOfYear = DateTime.Now.DayOfYear;
			// Collecting is allowed once per day: an equal day-of-year value disables both
			// buttons.
			collectButtonV.interactable = dayOfYear != dailyDaysBefore.Value;
			collectButtonH.interactable = dayOfYear != dailyDaysBefore.Value;
			// A gap of two or more days resets the streak; e.g. a last collect on day 10 and today
			// being day 12 gives 2 and resets, while day 11 keeps it.
			if (dayOfYear - dailyDaysBefore.Value >= 2)
			{
				dailyCurrent.Set(0L);
				dataDaily.Counter = 0;
			}
			if (dataDaily != null)
			{
				if (itemsV == null)
				{
					itemsV = new List<ItemDailyBonus>();
				}
				if (itemsH == null)
				{
					itemsH = new List<ItemDailyBonus>();
				}
				// At most six items are shown; the seventh step is shown as the separate extra
				// bonus.
				int num = ((dataDaily.Reference.Rewards.Items.Count <= 6) ? dataDaily.Reference.Rewards.Items.Count : 6);
				// Items built on a previous show are re-initialized; itemsH uses the same count as
				// itemsV because both lists are filled together.
				for (int i = 0; i < itemsV.Count; i++)
				{
					itemsV[i].Initialize(new object[] { dataDaily.Reference.Rewards.Items[i], i });
					itemsH[i].Initialize(new object[] { dataDaily.Reference.Rewards.Items[i], i });
				}
				// Creates only the missing items, one per placer slot in each layout, so each
				// placer array needs at least num entries.
				for (int i = itemsV.Count; i < num; i++)
				{
					ItemDailyBonus item = UIItemType.ItemDailyBonus.Create<ItemDailyBonus>(verticalItemsPlacer[i], dataDaily.Reference.Rewards.Items[i], i);
					itemsV.Add(item);
					ItemDailyBonus item2 = UIItemType.ItemDailyBonus.Create<ItemDailyBonus>(horizontalItemPlacer[i], dataDaily.Reference.Rewards.Items[i], i);
					itemsH.Add(item2);
				}
			}
			string text = "caption_day_7".Translate();
			// Reads currentReward, which is set in Start.
			Sprite sprite = ResourcesLoader.Load<Sprite>(currentReward.Icon);
			if (extrabonusHeaderCaptionV != null)
			{
				extrabonusHeaderCaptionV.text = text;
			}
			if (extrabonusIconV != null && sprite != null)
			{
				extrabonusIconV.sprite = sprite;
			}
			if (extrabonusHeaderCaptionH != null)
			{
				extrabonusHeaderCaptionH.text = text;
			}
			if (extrabonusIconH != null && sprite != null)
			{
				extrabonusIconH.sprite = sprite;
			}
			// Highlights the extra bonus when the streak sits on step 6.
			extraCurrentMarkH.gameObject.SetActive(dailyCurrent.Value == 6);
			extraCurrentMarkV.gameObject.SetActive(dailyCurrent.Value == 6);
		}
	}
}
