/*
 * Runs the hero's end-of-battle window: buttons for replay, leaderboard, roulette and a timed gift
 * chest, plus captions showing how much gold the roulette still needs or how long until the chest
 * is ready. Awake wires button listeners and caches counters; AfterShow calls UpdateData, which
 * fetches and subscribes to the roulette and gold data once, then toggles the caption and button
 * groups. While the chest timer runs, UpdateTimer re-arms a one-second coroutine until time is up
 * and UpdateData switches to the claim button. On hide, an end-of-battle counter decides whether
 * an ad is paid for.
 */
using System;
using System.Collections;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor
{
	public class WindowDeathHero : Window
	{
		[SerializeField]
		private Button shareButton;

		[SerializeField]
		private Button playButton;

		[SerializeField]
		private Button facebookButton;

		[SerializeField]
		private Button getGiftButton;

		[SerializeField]
		private Button rollFortuneButton;

		[SerializeField]
		private RectTransform getBonusCaptionPlace;

		[SerializeField]
		private RectTransform getBonusButtonPlace;

		[SerializeField]
		private TextMeshProUGUI timeAmountText;

		[SerializeField]
		private TextMeshProUGUI prizeAmountText;

		[SerializeField]
		private RectTransform prizeInCaptionPlace;

		[SerializeField]
		private RectTransform winPrizeCaptionPlace;

		[SerializeField]
		private RectTransform rouleteButtonPlace;

		[SerializeField]
		private RectTransform amountContainerPlace;

		[SerializeField]
		private TextMeshProUGUI shareAmountText;

		[SerializeField]
		private string resourceGoldId = "resources.gold";

		[SerializeField]
		private string dataRouleteId = "roulettes.main";

		[SerializeField]
		private string dataChestBonusId = "purchase.chest";

		[SerializeField]
		private string dataLongRentShowCountId = "longs.rent_on_end_battle";

		[SerializeField]
		private string dataLongADSShowConterId = "longs.adsonendbattle";

		[SerializeField]
		private string dataLongEndGameCountId = "longs.endbattlecount";

		[SerializeField]
		private string boolGameContinuedID = "bools.game_continued";

		[SerializeField]
		private string longScoreId = "longs.score";

		[SerializeField]
		private RequirementTimeResource requirementChest;

		[SerializeField]
		private ReferencePriceAds priceADS;

		/// <summary>
		/// Fetched lazily in UpdateData and subscribed to there; OnDestroy removes the same
		/// handler.
		/// </summary>
		private DataResource dataGold;

		private DataLootBox dataRoulete;

		private DataLong dataLongADSShowCounter;

		private DataLong dataLongEndGameCount;

		private DataLong dataScore;

		private DataLong dataRentShowCount;

		private DataBool dataGameContinued;

		/// <summary>
		/// Holds the single pending one-second tick, so a new tick can stop the previous one.
		/// </summary>
		private Coroutine timeUpdate;

		protected override void AfterHide(params object[] parameters)
		{
			base.AfterHide(parameters);
			ShowADS();
		}

		private void ShowADS()
		{
			// Counts every closed window; an ad is paid for only when the count is a multiple of
			// the show counter, e.g. with a counter value of 3 the 3rd, 6th and 9th closings pay.
			dataLongEndGameCount.Increment(1L);
			if (dataLongEndGameCount.Value % dataLongADSShowCounter.Value == 0L)
			{
				priceADS.Pay(Payer);
			}
		}

		private void OnTweenRollFortuneButton()
		{
			// Opens the roulette page only if the profile can currently afford its price;
			// otherwise the tap does nothing.
			if (dataRoulete.Reference.Price.Check(Payer))
			{
				UI.Reaction(Message.SetPage, Page.Roulette, Page.Result);
			}
		}

		private void OnRollFortuneClick()
		{
			// The action runs in the tween callback, after the button's scale animation, not at
			// the click itself; the other buttons follow the same pattern.
			rollFortuneButton.transform.TweenScale(OnTweenRollFortuneButton);
		}

		private void OnTweenShareButton()
		{
			Event(Message.RequestLeaderboard);
		}

		private void OnShareClick()
		{
			shareButton.transform.TweenScale(OnTweenShareButton);
		}

		private void OnTweenGetGiftButton()
		{
			// The gift is claimable only once the chest requirement's remaining time is zero or
			// less; the window closes before the requirement is updated and the chest page is
			// requested.
			if (requirementChest != null && requirementChest.Left <= 0.0)
			{
				Close(-1f);
				requirementChest.Update(Payer);
				UI.Reaction(Message.RequestPage, Page.ChestOpen, Page.Result);
			}
		}

		private void OnGetGiftClick()
		{
			getGiftButton.transform.TweenScale(OnTweenGetGiftButton);
		}

		protected override void Awake()
		{
			base.Awake();
			// Each button is optional in the scene; a missing one simply gets no listener.
			if (getGiftButton != null)
			{
				getGiftButton.onClick.AddListener(OnGetGiftClick);
			}
			if (shareButton != null)
			{
				shareButton.onClick.AddListener(OnShareClick);
			}
			if (rollFortuneButton != null)
			{
				rollFortuneButton.onClick.AddListener(OnRollFortuneClick);
			}
			if (playButton != null)
			{
				playButton.onClick.AddListener(OnPlayClick);
			}
			// Counters are looked up only while their field is still null and then kept.
			if (dataLongADSShowCounter == null)
			{
				dataLongADSShowCounter = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dataLongADSShowConterId);
			}
			if (dataLongEndGameCount == null)
			{
				dataLongEndGameCount = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dataLongEndGameCountId);
			}
			if (dataScore == null)
			{
				dataScore = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, longScoreId);
			}
			if (dataGameContinued == null)
			{
				dataGameContinued = ExtensionsBase.GetData<DataBool>(ReferenceType.Bools, boolGameContinuedID);
			}
		}

		private void OnPlayClick()
		{
			playButton.transform.TweenScale(OnTweenPlayClick);
		}

		private void OnTweenPlayClick()
		{
			UI.Event(Message.ToHangar);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Unsubscribes only the handlers UpdateData actually added, since each field is set
			// only when its lookup succeeded.
			if (dataRoulete != null)
			{
				DataLootBox dataLootBox = dataRoulete;
				dataLootBox.OnChangedItem = (Action)Delegate.Remove(dataLootBox.OnChangedItem, new Action(UpdateData));
			}
			if (dataGold != null)
			{
				DataResource dataResource = dataGold;
				dataResource.OnChangedItem = (Action)Delegate.Remove(dataResource.OnChangedItem, new Action(UpdateData));
			}
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			// Refreshes on each show, since gold and chest time may have changed in the meantime.
			UpdateData();
		}

		private void UpdateTimer()
		{
			double left = 0.0;
			if (requirementChest != null)
			{
				left = requirementChest.Left;
				if (left > 0.0)
				{
					timeAmountText.text = left.ToTime();
					// Stops any earlier tick so that calls from both UpdateData and the timer
					// itself never leave two chains running.
					if (timeUpdate != null)
					{
						StopCoroutine(timeUpdate);
					}
					// Unity cannot start a coroutine on an inactive object, so the tick is skipped
					// while it is hidden.
					if (base.gameObject.activeSelf)
					{
						timeUpdate = StartCoroutine(OnTimeoutUpdate());
					}
				}
				else
				{
					// When time runs out, UpdateData swaps the caption for the claim button; it
					// does not call back here because Left is no longer positive.
					UpdateData();
				}
			}
		}

		private IEnumerator OnTimeoutUpdate()
		{
			yield return new WaitForSeconds(1f);
			UpdateTimer();
		}

		private void UpdateData()
		{
			// The first call resolves the data and adds UpdateData as change handler, so later
			// gold or roulette changes refresh the window on their own.
			if (dataRoulete == null)
			{
				dataRoulete = ExtensionsBase.GetData<DataLootBox>(ReferenceType.LootBox, dataRouleteId);
				if (dataRoulete != null)
				{
					DataLootBox dataLootBox = dataRoulete;
					dataLootBox.OnChangedItem = (Action)Delegate.Combine(dataLootBox.OnChangedItem, new Action(UpdateData));
				}
			}
			if (dataGold == null)
			{
				dataGold = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, resourceGoldId);
				if (dataGold != null)
				{
					DataResource dataResource = dataGold;
					dataResource.OnChangedItem = (Action)Delegate.Combine(dataResource.OnChangedItem, new Action(UpdateData));
				}
			}
			// Affordable: show the win caption and roulette button and hide the missing amount.
			if (dataRoulete.Reference.Price.Check(Payer))
			{
				prizeInCaptionPlace.gameObject.SetActive(value: false);
				winPrizeCaptionPlace.gameObject.SetActive(value: true);
				rouleteButtonPlace.gameObject.SetActive(value: true);
				amountContainerPlace.gameObject.SetActive(value: false);
			}
			else
			{
				if (prizeAmountText != null)
				{
					// Shows the gold still missing, e.g. a price of 500 with 320 gold displays
					// 180.
					prizeAmountText.text = (dataRoulete.Reference.Price.GetAmount(Payer) - dataGold.Value).ToString();
				}
				prizeInCaptionPlace.gameObject.SetActive(value: true);
				winPrizeCaptionPlace.gameObject.SetActive(value: false);
				rouleteButtonPlace.gameObject.SetActive(value: false);
				amountContainerPlace.gameObject.SetActive(value: true);
			}
			if (requirementChest != null)
			{
				if (requirementChest.Left <= 0.0)
				{
					getBonusButtonPlace.gameObject.SetActive(value: true);
					getBonusCaptionPlace.gameObject.SetActive(value: false);
				}
				else
				{
					getBonusButtonPlace.gameObject.SetActive(value: false);
					if (timeAmountText != null)
					{
						timeAmountText.text = requirementChest.Left.ToTime();
					}
					getBonusCaptionPlace.gameObject.SetActive(value: true);
					// Starts the per-second countdown, which calls UpdateData again once the time
					// reaches zero.
					UpdateTimer();
				}
			}
		}
	}
}
