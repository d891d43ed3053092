/*
 * Holds the farm's per-profile state and the rules that change it: gold and seeds per season,
 * swipes, loot-box and experience drops, the daily and chain reward plants, quest refresh timers
 * and rate-us prompts. Sibling collections and resources are looked up lazily through
 * ExtensionsBase and cached in private fields. Extract restores saved values, wires purchase and
 * rank events and picks the start page, while Init and the ProfileLoaded reaction hook plant and
 * slot events. Messages from the UI, daily bonus and rank system arrive through Reaction, which
 * also runs the random experience and box drops, and state-changing methods finish with Send.
 */
using CyreLor.UI.FARM;
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using System.Collections;

namespace CyreLor.FARM
{
	public class DataFarm : DataCollection, ISubscriber
	{
		bool firstSeasonEnded = false;
		bool harvestModeEnabled = false;
		/// <summary>
		/// Set by UpdateNonIdleTimeStamp from CurrentTime and compared in Extract against
		/// IdleResultWindowDeltaTime to decide on the idle-result page.
		/// </summary>
		double nonIdleTimeStamp = 0;
		public long CurrentMonth;
		string dailyPlant12 = "";
		string dailyPlant18 = "";
		string dailyPlant24 = "";
		long totalSwipes = 0;
		double sunProfits = 0;
		/// <summary>
		/// Plant ids for the chain rewards, in order; they feed chain reward entries 6 to 9 and are
		/// saved under chainPlant_ keys.
		/// </summary>
		List<string> chainPlants = new List<string>();
		bool allSlotsOpened = false;
		bool chainAdsLaunched = false;
		bool chainAdsAwardReady = false;
		[SerializeField] RequirementTimeResource timeChainAds;
		/// <summary>
		/// Each accessor looks its collection or resource up on first use and caches it in the
		/// matching field of the Data region; MarketCount differs and queries the market resource
		/// on every read.
		/// </summary>
		public DataPlants Plants { get => plants ?? (plants = ExtensionsBase.GetDatas<DataPlants>(ReferenceType.Plants)); }
		public DataTutorials Tutorials { get => tutorials ?? (tutorials = ExtensionsBase.GetDatas<DataTutorials>(ReferenceType.Tutorials)); }
		/// <summary>
		/// Tutorial is the first item of the Tutorials collection; TutorialCompleted and
		/// QuestsCheck both read its Step.
		/// </summary>
		public DataTutorial Tutorial { get => tutorial ?? (tutorial = Tutorials.Items[0] as DataTutorial); }
		public DataSlotsFarm Slots { get => slots ?? (slots = ExtensionsBase.GetDatas<DataSlotsFarm>(ReferenceType.Slots)); }
		public DataResource Seeds { get => seeds ?? (seeds = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.seeds")); }
		public DataResource Gems { get => gems ?? (gems = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gems")); }
		public DataPurchases Purchases { get => purchases ?? (purchases = ExtensionsBase.GetDatas<DataPurchases>(ReferenceType.Purchases)); }
		public DataBonusesFarm Bonuses { get => bonuses ?? (bonuses = ExtensionsBase.GetDatas<DataBonusesFarm>(ReferenceType.PermatentBonuses)); }
		public DataLootBoxesFarm LootBoxes { get => lootBoxes ?? (lootBoxes = ExtensionsBase.GetDatas<DataLootBoxesFarm>(ReferenceType.LootBox)); }
		public DataResources Resources { get => resources ?? (resources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources)); }
		public DataResource SeedsTotal { get => seedsTotal ?? (seedsTotal = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.seeds.total")); }
		public DataSilos Silos { get => silos ?? (silos = ExtensionsBase.GetDatas<DataSilos>(ReferenceType.Silos)); }
		public DataRewardsCounter RewardsCounter { get => rewardsCounter ?? (rewardsCounter = ExtensionsBase.GetDatas<DataRewardsCounter>(ReferenceType.RewardsCounter)); }
		public DataRewardCounter Chain { get => chain ?? (chain = RewardsCounter.GetItem<DataRewardCounter>("rewards.counter.chain")); }
		public DataQuestsFarm Quests { get => quests ?? (quests = ExtensionsBase.GetDatas<DataQuestsFarm>(ReferenceType.Quests)); }
		public DataResource Gold { get => gold ?? (gold = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gold")); }
		public DataResource GoldSeason { get => goldSeason ?? (goldSeason = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gold.season")); }
		public DataResource GoldTotal { get => goldTotal ?? (goldTotal = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gold.total")); }
		public IRankSystem Rank { get => rank ?? (rank = ExtensionsBase.Instance<IRankSystem>(StaticType.RankSystem)); }
		public DataTimeBonus BonusSun { get => bonusSun ?? (bonusSun = ExtensionsBase.GetData<DataTimeBonus>(ReferenceType.TimeBonuses, "timeBonuses.sun")); }
		public long MarketCount { get => (long)(ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.market").Value); }
		public bool FirstSeason { get => !firstSeasonEnded; }
		public long TotalSwipes { get => totalSwipes; }
		public double SunProfits { get => sunProfits; }
		/// <summary>
		/// Random index into Purchases, rerolled by UpdatePurchaseWithPriority whenever the
		/// purchase collection changes.
		/// </summary>
		public int PurchaseWithPriority { get; private set; }
		public int PurchaseGemsWithPriority { get; private set; }
		public bool AllSlotsOpened { get => allSlotsOpened; }
		public bool ChainAdsLaunched { get => chainAdsLaunched; }
		public bool ChainAdsRewardReady { get => chainAdsAwardReady; }
		public RequirementTimeResource TimeChainAds { get => timeChainAds; }

		public long OpenedPlants { get; private set; }
		public long OpenedSlots { get; private set; }

		public new ReferenceFarm Reference { get => (ReferenceFarm)base.Reference; }

		#region Data
		protected override ReferenceType ReferenceType { get => ReferenceType.Farm; }
		DataPlants plants;
		DataTutorials tutorials;
		DataTutorial tutorial;
		DataSlotsFarm slots;
		DataResource seeds;
		DataResource gems;
		DataPurchases purchases;
		DataBonusesFarm bonuses;
		DataLootBoxesFarm lootBoxes;
		DataResources resources;
		DataResource seedsTotal;
		DataSilos silos;
		DataRewardsCounter rewardsCounter;
		DataRewardCounter chain;
		DataQuestsFarm quests;
		DataResource gold;
		DataResource goldSeason;
		DataResource goldTotal;
		IRankSystem rank;
		DataTimeBonus bonusSun;
		#endregion Data

		/// <summary>
		/// Step thresholds: quests begin refreshing after step 12 and the tutorial counts as done
		/// after step 16, which switches the rate-us rule.
		/// </summary>
		public bool TutorialCompleted { get => Tutorial.Step > 16; }
		public bool IsBonusSunActive { get => BonusSun.Left > 0; }

		List<RequirementTimeResource> questTimes;
		/// <summary>
		/// Three refresh timers, index-aligned with slots 0, 1 and 2 of Quests.ActiveItems.
		/// </summary>
		public List<RequirementTimeResource> QuestTimes { get => questTimes ?? (questTimes = new List<RequirementTimeResource>() { Reference.TimeQuest1, Reference.TimeQuest2, Reference.TimeQuest3 }); }

		public string Description { get => ""; set { } }

		/// <summary>
		/// Returns true as soon as one filled slot's current price can be paid by payer; empty
		/// slots are skipped, and with no slots the result is false.
		/// </summary>
		public bool CanAddCrops(IPayer payer)
		{
			DataSlotFarm slot = null;
			for (int i = 0; i < Slots.Items.Count; i++)
			{
				slot = Slots.Items[i] as DataSlotFarm;
				if (slot.IsFilled)
					if (slot.CurrentPrice.Check(payer))
						return true;
			}

			return false;
		}

		/// <summary>
		/// Sums IncomeReady over every slot, filled or not; 0 when there are no slots.
		/// </summary>
		public double CurrentTotalReadyIncome
		{
			get
			{
				double total = 0;
				for (int i = 0; i < Slots.Items.Count; i++)
				{
					total += (Slots.Items[i] as DataSlotFarm).IncomeReady;
				}
				return total;
			}
		}

		#region Memory
		/// <summary>
		/// Event wiring is split: UI and daily bonus subscriptions happen here, the rank
		/// subscription and purchase handler in Extract, and the slot plant-added handlers on
		/// ProfileLoaded.
		/// </summary>
		protected override void Init()
		{
			base.Init();

			//Reaction events
			ExtensionsBase.AddSubscriber(StaticType.UI, this);
			ExtensionsBase.AddSubscriber(StaticType.DailyBonus, this);

			// Counts once now, then recounts whenever any plant levels up or unlocks a part, so
			// OpenedPlants stays current without polling.
			UpdateOpenedPlants();
			for (int i = 0; i < Plants.Items.Count; i++)
			{
				(Plants.Items[i] as DataPlant).OnLevelUp += UpdateOpenedPlants;
				(Plants.Items[i] as DataPlant).OnPartUnlocked += UpdateOpenedPlants;
			}
		}



		void UpdateOpenedPlants()
		{
			var count = 0;
			for (int i = 0; i < Plants.Items.Count; i++)
			{
				// A plant counts as opened at level 0 or above, so a locked plant must carry a
				// negative level.
				if ((Plants.Items[i] as DataPlant).Level >= 0)
					count++;
			}
			OpenedPlants = count;
		}
		/// <summary>
		/// init is true only when called from Extract, where the count is restored quietly; with
		/// false, after a plant is added to a slot, the market timer and rate-us prompt may react.
		/// </summary>
		void UpdateOpenedSlots(bool init)
		{
			var count = 0;
			for (int i = 0; i < Slots.Items.Count; i++)
			{
				if ((Slots.Items[i] as DataSlotFarm).IsFilled)
					count++;
			}
			// Reaching exactly six filled slots restarts the market-opens timer.
			if (!init && count == 6)
				Reference.TimeMarketOpens.Update();

			OpenedSlots = count;

			//Ratings
			if (!init)
				if (!ExtensionsBase.GetData<DataBool>(ReferenceType.Bools, "bools.rateUs").Value)
				{
					// During the tutorial the prompt fires when the sixth slot fills; afterwards
					// it fires at three or more filled slots but only once TimeRateUs has run out,
					// and each prompt restarts that timer. A true rateUs bool suppresses both.
					if (!TutorialCompleted && count == 6)
					{
						ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.RateUs, ExtensionsBase.Instance<IUI>(StaticType.UI).CurrentPage);
						Reference.TimeRateUs.Update();
					}
					else if (TutorialCompleted && count >= 3)
						if (Reference.TimeRateUs.Left <= 0)
						{
							ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.RateUs, ExtensionsBase.Instance<IUI>(StaticType.UI).CurrentPage);
							Reference.TimeRateUs.Update();
						}
				}

			// allSlotsOpened latches at nine filled slots; nothing here clears it apart from a
			// value restored in Extract.
			if (count == 9)
				allSlotsOpened = true;
			// The UI is notified on every call, including the silent one from Extract.
			ExtensionsBase.Reaction(StaticType.UI, Message.SlotOpened, OpenedSlots);
		}
		#endregion Memory

		#region Extraction and serialization
		protected override void Extract(Dictionary<string, object> fullData)
		{
			base.Extract(fullData);

			totalSwipes = ExtensionsBase.Extract<long>(fullData, "totalSwipes");

			harvestModeEnabled = ExtensionsBase.Extract<bool>(fullData, "harvestMode");
			firstSeasonEnded = ExtensionsBase.Extract<bool>(fullData, "firstSeasonEnded");
			sunProfits = ExtensionsBase.Extract<double>(fullData, "sunProfits");
			nonIdleTimeStamp = ExtensionsBase.Extract<double>(fullData, "nonIdleTimeStamp");

			dailyPlant12 = ExtensionsBase.Extract<string>(fullData, "dailyPlant12");
			dailyPlant18 = ExtensionsBase.Extract<string>(fullData, "dailyPlant18");
			dailyPlant24 = ExtensionsBase.Extract<string>(fullData, "dailyPlant24");
			// Exactly four chain plants are read and appended to chainPlants; empty entries are
			// repaired by RemakeChain on ProfileLoaded.
			for (int i = 0; i < 4; i++)
			{
				chainPlants.Add(ExtensionsBase.Extract<string>(fullData, "chainPlant_" + i));
			}
			boxChance = ExtensionsBase.Extract<double>(fullData, "boxChance");

			allSlotsOpened = ExtensionsBase.Extract<bool>(fullData, "allSlotsOpened");
			chainAdsAwardReady = ExtensionsBase.Extract<bool>(fullData, "chainAdsAwardReady");
			chainAdsLaunched = ExtensionsBase.Extract<bool>(fullData, "chainAdsLaunched");

			// The chain ad timer's duration is restored onto the reference, because ChainStep
			// grows it step by step.
			Reference.TimeChainAds.Seconds = ExtensionsBase.Extract<long>(fullData, "chainSeconds");

			// Passing true keeps the restored slot count from restarting the market timer or
			// prompting for a rating.
			UpdateOpenedSlots(true);

			UpdatePurchaseWithPriority();
			// The priority purchase is drawn now and redrawn whenever the purchase collection
			// changes.
			Purchases.OnChangedCollection += UpdatePurchaseWithPriority;

			// Rank changes reach Reaction as RankUp, which can trigger the silo offer.
			ExtensionsBase.AddSubscriber(StaticType.RankSystem, this);

			// An unfinished harvest resumes on the next-season page; otherwise, if more than
			// IdleResultWindowDeltaTime has passed since nonIdleTimeStamp and at least one slot is
			// automated, the idle-result page opens first. Example: with a window of 600 and a gap
			// of 900, a single automated slot is enough.
			if (harvestModeEnabled)
				ExtensionsBase.Reaction(StaticType.UI, Message.SetStartPage, Page.NextSeason);
			else
			{
				if (ExtensionMethods.CurrentTime() - nonIdleTimeStamp > Reference.IdleResultWindowDeltaTime)
					for (int i = 0; i < Slots.Items.Count; i++)
					{
						if ((Slots.Items[i] as DataSlotFarm).Automation)
						{
							ExtensionsBase.Reaction(StaticType.UI, Message.SetStartPage, Page.IdleResult);
							break;
						}
					}
			}
		}

		public override Dictionary<string, object> Serialize()
		{
			var answer = base.Serialize();

			answer["totalSwipes"] = totalSwipes;

			answer["harvestMode"] = harvestModeEnabled;
			answer["firstSeasonEnded"] = firstSeasonEnded;
			answer["sunProfits"] = sunProfits;
			answer["nonIdleTimeStamp"] = nonIdleTimeStamp;

			// chainPlants is written with as many entries as it holds, while Extract reads back
			// exactly four.
			for (int i = 0; i < chainPlants.Count; i++)
				answer["chainPlant_" + i] = chainPlants[i];
			answer["dailyPlant12"] = dailyPlant12;
			answer["dailyPlant18"] = dailyPlant18;
			answer["dailyPlant24"] = dailyPlant24;
			answer["expChance"] = expChance;
			answer["boxChance"] = boxChance;

			answer["allSlotsOpened"] = allSlotsOpened;
			answer["chainAdsAwardReady"] = chainAdsAwardReady;
			answer["chainAdsLaunched"] = chainAdsLaunched;

			answer["chainSeconds"] = Reference.TimeChainAds.Seconds;

			return answer;
		}
		#endregion Extraction and serialization

		void UpdatePurchaseWithPriority()
		{
			PurchaseWithPriority = ExtensionMethods.GetRnd(Purchases.Items.Count, false);
		}

		void UpdateGemsPurchaseWithPriority()
		{
			PurchaseGemsWithPriority = ExtensionMethods.GetRnd(ExtensionsBase.GetRefs<ReferenceRewardsUniversal>(ReferenceType.Rewards).Items.Count + 1, false);
		}

		public void ChainAdsCheck()
		{
			// The award becomes ready only once the chain has started, the award is not already
			// ready and the timer's Left has gone strictly below zero.
			if (!chainAdsAwardReady && chainAdsLaunched && Reference.TimeChainAds.Left < 0)
			{
				chainAdsAwardReady = true;
				Send();
				ExtensionsBase.Reaction(StaticType.UI, Message.ChainRewardReady);
			}
		}

		/// <summary>
		/// Each of the three quest slots refills on its own: a slot that is empty or holds a
		/// collected quest gets a new quest once its own timer has run out. The QuestStateChanged
		/// reaction restarts that timer when a quest is collected, which creates the wait between
		/// quests.
		/// </summary>
		public void QuestsCheck(IPayer payer)
		{
			if (Tutorial.Step <= 12)
				return;

			bool changed = false;
			bool current1 = !ExtensionsBase.IsNullOrEmpty(Quests.ActiveItems[0]) && !(Quests.GetItem<DataQuestFarm>(Quests.ActiveItems[0]).State == QuestState.Collected);
			bool current2 = !ExtensionsBase.IsNullOrEmpty(Quests.ActiveItems[1]) && !(Quests.GetItem<DataQuestFarm>(Quests.ActiveItems[1]).State == QuestState.Collected);
			bool current3 = !ExtensionsBase.IsNullOrEmpty(Quests.ActiveItems[2]) && !(Quests.GetItem<DataQuestFarm>(Quests.ActiveItems[2]).State == QuestState.Collected);
			if (!current1)
				if (Reference.TimeQuest1.Left <= 0)
				{
					Quests.GetInactiveQuest(0, payer);
					changed = true;
					Debug.LogFormat("NEW QUEST 1 {0}", quests.ActiveItems[0]);
				}
			if (!current2)
				if (Reference.TimeQuest2.Left <= 0)
				{
					Quests.GetInactiveQuest(1, payer);
					changed = true;
					Debug.LogFormat("NEW QUEST 2 {0}", quests.ActiveItems[1]);
				}
			if (!current3)
				if (Reference.TimeQuest3.Left <= 0)
				{
					Quests.GetInactiveQuest(2, payer);
					changed = true;
					Debug.LogFormat("NEW QUEST 3 {0}", quests.ActiveItems[2]);
				}

			// Saves only when at least one slot was refilled.
			if (changed)
				Send();
		}

		public void ChainStep()
		{
			// Every step adds ChainAdsAddition seconds to the chain ad timer; the first step
			// (counter becomes 1) also launches the chain and starts the timer. Example: starting
			// from 0 after RemakeChain, three steps with an addition of 30 leave Seconds at 90.
			Chain.Get();
			Reference.TimeChainAds.Seconds += Reference.ChainAdsAddition;
			if (Chain.Counter == 1)
			{
				chainAdsLaunched = true;
				Reference.TimeChainAds.Update();
			}
			Send();
		}
		/// <summary>
		/// Extract compares this stamp with the current time on the next load to decide whether to
		/// show the idle result.
		/// </summary>
		public void UpdateNonIdleTimeStamp()
		{
			nonIdleTimeStamp = ExtensionMethods.CurrentTime();
			Send();
		}

		#region Updaters
		public void AddGold(double value)
		{
			// Gold earned while the sun bonus runs is also tallied in sunProfits, which resets
			// when the Sun page opens.
			if (IsBonusSunActive)
				sunProfits += value;

			// The same amount goes into current, season and all-time gold.
			Gold.Increment(value);
			GoldSeason.Increment(value);
			GoldTotal.Increment(value);

			Send();
		}
		public void NextSeason()
		{
			// Order matters: seeds are computed from GoldSeason before it is zeroed, and the
			// fractional result is floored. The market resource rises by one each season and the
			// silos reset.
			firstSeasonEnded = true;
			harvestModeEnabled = false;

			Debug.LogFormat("Incrementing by 1 market");
			ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.market").Increment(1);
			AddSeeds(System.Math.Floor(CalculateSeeds()));
			Gold.Set(0);
			GoldSeason.Set(0);
			Silos.Reset();

			Send();
		}
		/// <summary>
		/// Treats season gold above SeedsStartSum as the sum of an arithmetic series starting at
		/// SeedsFirst and growing by SeedsDelta, and solves delta·n² + (2·start − delta)·n −
		/// 2·(GoldSeason − startSum) = 0 for its positive root n. Example: start 10, delta 5,
		/// startSum 0 and GoldSeason 45 give discriminant 225 + 1800 = 2025 and n = (5 − 20 + 45) /
		/// 10 = 3, matching 10 + 15 + 20 = 45. The result may be fractional.
		/// </summary>
		public double CalculateSeeds()
		{
			double answer = 0;
			double delta = Reference.SeedsDelta;
			double start = Reference.SeedsFirst;
			double startSum = Reference.SeedsStartSum;
			double discriminant = System.Math.Pow(2 * start - delta, 2) + 8 * (GoldSeason.Value - startSum) * delta;

			answer = ((delta - 2 * start + System.Math.Sqrt(discriminant)) / (2 * delta));

			// The check comes after the division; Math.Sqrt of a negative discriminant gives NaN,
			// which is discarded here in favour of 0.
			if (discriminant > 0)
				return answer;
			else
				return 0;
		}
		public void AddSeeds(double value)
		{
			Seeds.Increment(value);
			SeedsTotal.Increment(value);
			Send();
		}
		public void AddSwipe()
		{
			totalSwipes++;
			Send();
		}
		#endregion Updaters

		#region Reactions
		public void Reaction(Message message, params object[] parameters)
		{
			switch (message)
			{
				case Message.SetPage:
					// Opening the Sun page resets the tally of gold earned under the sun bonus.
					if (parameters.Get<Page>(0) == Page.Sun)
						sunProfits = 0;
					break;
				case Message.RankUp:
					// Offers the silo when the rank reaches exactly level 4; ProfileLoaded covers
					// profiles already at level 4 or above.
					if (parameters.Get<IRank>(0).Level == 4 && !Silos.SiloReceived)
						ExtensionsBase.Instance<ICoroutines>(StaticType.Coroutines).StartStaticCoroutine(this, CoroutineOfferSilo());
					break;
				case Message.ProfileLoaded:
					// Each slot gets a handler so that adding a plant recounts slots with init
					// false.
					for (int i = 0; i < Slots.Items.Count; i++)
					{
						var item = Slots.Items[i] as DataSlotFarm;
						item.OnPlantAdded += () =>
						{
							UpdateOpenedSlots(false);
						};
					}

					if (ExtensionsBase.Instance<IRankSystem>(StaticType.RankSystem).Current.Level >= 4 && !Silos.SiloReceived)
						ExtensionsBase.Instance<ICoroutines>(StaticType.Coroutines).StartStaticCoroutine(this, CoroutineOfferSilo());

					if (chainAdsAwardReady)
						ExtensionsBase.Reaction(StaticType.UI, Message.ChainRewardReady);

					GenerateMonthDaily();
					// A single empty chain entry is enough to regenerate the whole chain.
					for (int i = 0; i < chainPlants.Count; i++)
					{
						if (ExtensionsBase.IsNullOrEmpty(chainPlants[i]))
						{
							RemakeChain();
						}
					}

					// Chain reward entries 6 to 9 display the four chain plants, reapplied after
					// load from chainPlants.
					for (int i = 0; i < 4; i++)
					{
						(Chain.Reference.Rewards.Items[6 + i] as ReferenceRewardUniversal).ResourceId = chainPlants[i];
						(Chain.Reference.Rewards.Items[6 + i] as ReferenceRewardUniversal).Icon = Plants.GetItem<DataPlant>(chainPlants[i]).Reference.Icon;
					}

					// Low ranks get a head start: level 0 gives 4, level 1 gives 2 and level 2
					// gives 0; from level 3 expChance keeps its current value.
					if (Rank.Current.Level < 3)
						expChance = (2 - Rank.Current.Level) * 2;

					break;
				case Message.HarvestAnimation:
					break;
				case Message.ToHarvest:
					harvestModeEnabled = true;
					Send();
					break;
				case Message.DailyNewMonth:
					// A new daily month redraws all three daily plants, not only the empty ones.
					GenerateMonthDaily(true);
					break;
				case Message.IncomeCollected:
					var slot = parameters.Get<ItemSlot>(0);
					// The increment shrinks with rank: the multiplier is 12 − 2·level with a floor
					// of 1, so level 3 adds 6·ExpChanceDelta and level 6 or higher adds
					// 1·ExpChanceDelta.
					expChance += Reference.ExpChanceDelta * Mathf.Max((12 - Rank.Current.Level * 2), 1);
					// Rolls only every few collections: at level 1 the limit is 0, so every call
					// rolls; at level 4 it is 3, so every fourth call rolls; from level 9 the cap
					// of 8 makes it every ninth. The counter resets whether or not the roll hits.
					if (++expChanceCounter > Math.Min(8, Rank.Current.Level - 1))
					{
						expChanceCounter = 0;
						if (ExtensionMethods.GetRnd(100, false) < expChance)
						{
							slot.SpawnExp();
							// After a hit, ranks below 3 restart at 1 and the rest at 0.
							expChance = ((Rank.Current.Level < 3) ? (1) : (0));
						}
					}
					BoxChance(slot, Reference.BoxChanceDelta);
					break;
				case Message.SlotHarvested:
					// A harvested slot adds 2.2 and forces a roll regardless of the counter.
					BoxChance(parameters.Get<ItemSlot>(0), 2.2, force: true);
					break;
				case Message.GardenPCMModeChanged:
					break;
				case Message.SiloReceived:
					Silos.SiloReceived = true;
					Send();
					break;
				case Message.RemakeChain:
					RemakeChain();
					break;
				case Message.QuestStateChanged:
					var quest = parameters.Get<DataQuest>(0);
					// Collecting a quest restarts the timer of the slot holding it, and
					// QuestsCheck waits on that timer before refilling the slot.
					if (quest.State == QuestState.Collected)
					{
						if (quest.Reference.Id == Quests.ActiveItems[0])
							Reference.TimeQuest1.Update();
						else if (quest.Reference.Id == Quests.ActiveItems[1])
							Reference.TimeQuest2.Update();
						else if (quest.Reference.Id == Quests.ActiveItems[2])
							Reference.TimeQuest3.Update();
					}
					break;
				default:
					break;
			}
		}

		double expChance;
		long expChanceCounter;

		public void AdsComplete()
		{
			// A draw below 34 from GetRandom(100, false) grants a free box after an ad.
			if (ExtensionMethods.GetRandom(100, false) < 34)
			{
				GiveBox();
			}
		}
		#endregion Reactions

		#region Boxops
		/// <summary>
		/// boxChance starts at -1 and rises by delta on every call; it is saved and restored, while
		/// boxChanceCounter is not.
		/// </summary>
		double boxChance = -1;
		long boxChanceCounter;
		/// <summary>
		/// Rolls only when the counter passes 100 or force is set; the counter returns to 0 after
		/// passing 100 or on a hit. A hit drops the chance to -0.3, spawns the box on the slot and
		/// grants one. Example: from -1, a forced harvest roll adds 2.2, so only draws from
		/// GetRnd(1000, false) below 1.2 succeed.
		/// </summary>
		void BoxChance(ItemSlot slot, double delta, bool force = false)
		{
			boxChance += delta;
			if (++boxChanceCounter > 100 | force)
			{
				if (boxChanceCounter > 100)
					boxChanceCounter = 0;
				if (ExtensionMethods.GetRnd(1000, false) < boxChance)
				{
					boxChanceCounter = 0;
					boxChance = -0.3;
					slot.SpawnBox();
					GiveBox();
				}
			}
		}

		public void GiveBox()
		{
			// Adds one box to the farm's loot boxes and raises the box popup.
			LootBoxes.AddLootBoxes(1);
			ExtensionsBase.Reaction(StaticType.UI, Message.NewPopup, PopupType.Box);
		}
		#endregion Boxops

		#region Updaters
		/// <summary>
		/// Clears chain progress and its ad timer state, then picks four distinct plants: a box id
		/// is drawn from the common box, then plants are drawn from that box until one differs from
		/// those already chosen. Entries 6 to 9 receive the four plants and entry 5 the last one
		/// drawn.
		/// </summary>
		void RemakeChain()
		{
			Chain.Reset();
			Reference.TimeChainAds.Seconds = 0;
			chainAdsAwardReady = false;
			chainAdsLaunched = false;

			ReferenceRewardWeight crop = null;
			DataLootBoxFarm loot = null;
			chainPlants.Clear();
			for (int i = 0; i < 4; i++)
			{
				crop = ExtensionsBase.GetData<DataLootBoxFarm>(ReferenceType.LootBox, "lootBox.common").Reference.Rewards.GetOne();
				loot = ExtensionsBase.GetData<DataLootBoxFarm>(ReferenceType.LootBox, crop.ResourceId);
				bool itIsUnique = true;
				do
				{
					itIsUnique = true;
					crop = loot.Reference.Rewards.GetOne();
					for (int j = 0; j < chainPlants.Count; j++)
					{
						if (chainPlants[j] == crop.ResourceId)
						{
							itIsUnique = false;
						}
					}
				} while (!itIsUnique);

				chainPlants.Add(crop.ResourceId);
				(Chain.Reference.Rewards.Items[6 + i] as ReferenceRewardUniversal).ResourceId = crop.ResourceId;
				(Chain.Reference.Rewards.Items[6 + i] as ReferenceRewardUniversal).Icon = Plants.GetItem<DataPlant>(crop.ResourceId).Reference.Icon;
			}
			(Chain.Reference.Rewards.Items[5] as ReferenceRewardUniversal).ResourceId = crop.ResourceId;

			Send();
		}

		/// <summary>
		/// Each daily plant is drawn in two stages, a box id from the common or golden box and then
		/// a plant from that box; only empty entries are redrawn unless force is set.
		/// </summary>
		void GenerateMonthDaily(bool force = false)
		{
			ReferenceRewardWeight target = null;
			if (string.IsNullOrEmpty(dailyPlant12) | force)
			{
				target = ExtensionsBase.GetData<DataLootBoxFarm>(ReferenceType.LootBox, "lootBox.common").Reference.Rewards.GetOne();
				target = ExtensionsBase.GetData<DataLootBoxFarm>(ReferenceType.LootBox, target.ResourceId).Reference.Rewards.GetOne();
				dailyPlant12 = target.ResourceId;
			}
			if (string.IsNullOrEmpty(dailyPlant18) | force)
			{
				target = ExtensionsBase.GetData<DataLootBoxFarm>(ReferenceType.LootBox, "lootBox.golden").Reference.Rewards.GetOne();
				target = ExtensionsBase.GetData<DataLootBoxFarm>(ReferenceType.LootBox, target.ResourceId).Reference.Rewards.GetOne();
				dailyPlant18 = target.ResourceId;
			}
			if (string.IsNullOrEmpty(dailyPlant24) | force)
			{
				target = ExtensionsBase.GetData<DataLootBoxFarm>(ReferenceType.LootBox, "lootBox.golden").Reference.Rewards.GetOne();
				target = ExtensionsBase.GetData<DataLootBoxFarm>(ReferenceType.LootBox, target.ResourceId).Reference.Rewards.GetOne();
				dailyPlant24 = target.ResourceId;
			}

			// Indexes 11, 17 and 23 are the 12th, 18th and 24th daily rewards, matching the field
			// names.
			var daily = RewardsCounter.GetItem<DataRewardCounter>("rewards.counter.daily");

			(daily.Reference.Rewards.Items[11] as ReferenceRewardUniversal).ResourceId = dailyPlant12;
			(daily.Reference.Rewards.Items[17] as ReferenceRewardUniversal).ResourceId = dailyPlant18;
			(daily.Reference.Rewards.Items[23] as ReferenceRewardUniversal).ResourceId = dailyPlant24;

			(daily.Reference.Rewards.Items[11] as ReferenceRewardUniversal).Icon = Plants.GetItem<DataPlant>(dailyPlant12).Reference.Icon;
			(daily.Reference.Rewards.Items[17] as ReferenceRewardUniversal).Icon = Plants.GetItem<DataPlant>(dailyPlant18).Reference.Icon;
			(daily.Reference.Rewards.Items[23] as ReferenceRewardUniversal).Icon = Plants.GetItem<DataPlant>(dailyPlant24).Reference.Icon;

			Send();
		}

		/// <summary>
		/// Waits 5 seconds, then polls every 5 seconds until the base page is showing, so the offer
		/// waits for the base page; it then signals the offer and a second later requests the silo
		/// page.
		/// </summary>
		IEnumerator CoroutineOfferSilo()
		{
			yield return new WaitForSeconds(5);
			while (ExtensionsBase.Instance<IUI>(StaticType.UI).CurrentPage != Page.Base)
			{
				yield return new WaitForSeconds(5);
			}
			ExtensionsBase.Reaction(StaticType.UI, Message.SiloOffer);
			yield return new WaitForSeconds(1);
			ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.SiloReceived);
		}
		#endregion Updaters
	}
}
