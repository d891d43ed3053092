/*
 * Keeps the farm's permanent-bonus collection. It rebuilds the grade tables of several bonuses
 * from formulas, then builds a sorted shop list of every grade above each bonus's current one.
 * Init hooks resource changes, each slot's plant-added event and the UI subscriber list, then
 * calls GenerateGrades(true) so every slot's profit grades exist from the start. Grades are
 * rebuilt on every Send and whenever a plant is added. The UI gets a ShopNotification only when an
 * affordable item is new to the list or an item just became affordable. A NextSeason message runs
 * ResetBonuses, which returns the listed bonuses to grade 0, rebuilds and sends them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyreLor.FARM
{
	public class DataBonusesFarm : DataPermanentBonuses, ISubscriber
	{
		/// <summary>
		/// Set while comparing shop lists and cleared as soon as the notification is sent, so it
		/// never stays true between calls.
		/// </summary>
		private bool shopItemsChanged;
		/// <summary>
		/// True only while ResetBonuses sends the individual bonuses; during that window Send on
		/// this collection does nothing.
		/// </summary>
		private bool ignoreSend;

		/// <summary>
		/// Rebuilt by GenerateGrades and kept sorted by ascending price; ResourcesChanged reads it
		/// between rebuilds.
		/// </summary>
		private List<IShopItemData> shopList;

		private DataResource gold;

		protected override ReferenceType ReferenceType
		{
			get
			{
				return ReferenceType.PermatentBonuses;
			}
		}
		
		public new ReferenceBonusesFarm Reference
		{
			get
			{
				return (ReferenceBonusesFarm) base.Reference;
			}
		}

		public long BonusLevelAcceleration
		{
			get;
			set;
		}

		public long BonusLevelProfits
		{
			get;
			set;
		}

		public List<IShopItemData> ShopList
		{
			get
			{
				return shopList;
			}
		}

		public string Description
		{
			get
			{
				return "DataBonusesFarm";
			}
			set
			{
			}
		}

		public DataBonusesFarm() : base()
		{
			shopList = new List<IShopItemData>();
		}

		protected override Data Create(Dictionary<string, object> dictionary)
		{
			return new DataBonusFarm(dictionary);
		}

		/// <summary>
		/// The new item's id is the current item count as text, e.g. "3" when three items already
		/// exist.
		/// </summary>
		protected override Data Create(IReference reference)
		{
			return new DataBonusFarm(Items.Count.ToString(), reference);
		}

		protected override void Extract(Dictionary<string, object> fullData)
		{
			// Base fields are read first; the two keys below must match the ones written in
			// Serialize or saved levels load as default values.
			base.Extract(fullData);

			BonusLevelAcceleration = fullData.Extract<long>("bonusLevelAcceleration");
			BonusLevelProfits = fullData.Extract<long>("bonusLevelProfits");
		}

		public override Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> dictionary = base.Serialize();
			dictionary["bonusLevelAcceleration"] = BonusLevelAcceleration;
			dictionary["bonusLevelProfits"] = BonusLevelProfits;
			return dictionary;
		}

		private DataResource Gold
		{
			get
			{
				// Looked up once on first access and cached in the field afterwards.
				if (gold == null) gold = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gold");
				return gold;
			}
		}

		protected override void Init()
		{
			base.Init();

			DataResources dataResources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources);
			dataResources.OnChangedCollection += ResourcesChanged;

			DataSlotsFarm dataSlotsFarm = ExtensionsBase.GetDatas<DataSlotsFarm>(ReferenceType.Slots);
			for(int i = 0; i < dataSlotsFarm.Items.Count; i++)
			{
				DataSlotFarm dataSlotFarm = dataSlotsFarm.Items[i] as DataSlotFarm;
				// Each slot gets its own handler, so any plant added anywhere rebuilds all grades
				// and the shop list with init false.
				dataSlotFarm.OnPlantAdded += delegate
				{
					GenerateGrades();
				};
			}

			ExtensionsBase.AddSubscriber(StaticType.UI, this);

			// The init flag forces the per-slot profit tables to be built even for slots that are
			// not filled yet.
			GenerateGrades(true);
		}

		public override void Send()
		{
			if(!ignoreSend)
			{
				// Grades and the shop list are refreshed before the base send.
				GenerateGrades();
				base.Send();
			}
		}

		private void GenerateGrades(bool init = false)
		{
			// The profits grades run from the bonus's current grade to ShopItemsCount grades above
			// it. Price is 0 at grade 0 and 5e10 at grade 1, rising by 10^6 per grade (5e16 at
			// grade 2). Earning is 2^i - 1, giving 0, 1, 3.
			DataBonusFarm dataBonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, "pBonus.profits");
			// One base dictionary is reused for a whole loop, with every per-grade key overwritten
			// before each CreateItem call.
			Dictionary<string, object> baseDict = GetBaseDict();
			List<IReference> grades = new List<IReference>();

			for(int i = (int) dataBonus.Grade; i < dataBonus.Grade + Reference.ShopItemsCount + 1; i++)
			{
				ReferencePriceResource price = new ReferencePriceResource()
				{
					ResourceType = ReferenceType.Resources,
					ResourceId = "resources.gold",
					Amount = i == 0 ? 0 : 50000d * Math.Pow(10, i * 6)
				};

				Settings settings = new Settings();
				float num = (float) Math.Pow(2, i) - 1;
				settings.Set(SettingName.Earning, new Clamper(num, num, num));

				baseDict["id"] = "pBonus.profits.grade." + i;
				baseDict["price"] = price.Serialize();
				baseDict["settings"] = settings.Serialize();
				baseDict["grade"] = (long) i;
				baseDict["draw"] = true;

				grades.Add(dataBonus.Reference.Grades.CreateItem(baseDict));
			}

			dataBonus.Reference.Grades.Save(grades);

			// The seeds bonus always gets exactly four grades, whatever its current grade. Weight
			// is 0, 1, 3, 5; Count is 0, 1, 2, 2; price is 0, then 5e19, 5e25, 5e31.
			dataBonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, "pBonus.seeds");
			baseDict = GetBaseDict();
			grades = new List<IReference>();

			for(int i = 0; i < 4; i++)
			{
				ReferencePriceResource price = new ReferencePriceResource()
				{
					ResourceType = ReferenceType.Resources,
					ResourceId = "resources.gold",
					Amount = i == 0 ? 0 : 50000000000000d * Math.Pow(10, i * 6)
				};

				Settings settings = new Settings();
				float num = i * 2 - ((i > 0) ? 1 : 0);
				settings.Set(SettingName.Weight, new Clamper(num, num, num));
				num = i == 0 ? 0 : (i == 1 ? 1 : 2);
				settings.Set(SettingName.Count, new Clamper(num, num, num));

				baseDict["id"] = "pBonus.seeds.grade." + i;
				baseDict["price"] = price.Serialize();
				baseDict["settings"] = settings.Serialize();
				baseDict["grade"] = (long) i;
				baseDict["draw"] = true;

				grades.Add(dataBonus.Reference.Grades.CreateItem(baseDict));
			}

			dataBonus.Reference.Grades.Save(grades);

			// The loop indexes the first nine slots directly, so the slot collection must hold at
			// least nine items.
			DataSlotsFarm dataSlotsFarm = ExtensionsBase.GetDatas<DataSlotsFarm>(ReferenceType.Slots);
			for(int i = 0; i < 9; i++)
			{
				// Outside Init only filled slots have their tables rebuilt; unfilled slots keep
				// their earlier tables.
				if(init || (dataSlotsFarm.Items[i] as DataSlotFarm).IsFilled)
				{
					dataBonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, "pBonus.slot.profits." + i);
					baseDict = GetBaseDict();
					grades = new List<IReference>();

					for(int j = (int) dataBonus.Grade; j < dataBonus.Grade + Reference.ShopItemsCount + 1; j++)
					{
						ReferencePriceResource price = new ReferencePriceResource()
						{
							ResourceType = ReferenceType.Resources,
							ResourceId = "resources.gold",
							Amount = j == 0 ? 0 : Reference.SlotProfitsStartValue[i] * (j == 1 ? 1 : Math.Pow(10, 10 + (j - 2) * 3))
						};

						Settings settings = new Settings();
						float num = (float) Math.Pow(3, j) - 1;
						settings.Set(SettingName.Earning, new Clamper(num, num, num));
						settings.Set(SettingName.Count, new Clamper(3, 3, 3));

						baseDict["id"] = "pBonus.slot.profits." + i + ".grade." + j;
						baseDict["price"] = price.Serialize();
						baseDict["settings"] = settings.Serialize();
						baseDict["grade"] = (long) j;
						baseDict["draw"] = true;

						grades.Add(dataBonus.Reference.Grades.CreateItem(baseDict));
					}

					dataBonus.Reference.Grades.Save(grades);
				}
			}

			// Paid in seeds. Price is 0, 100, 1000, 1e8 for grades 0 to 3; Weight is 2^i and Count
			// follows the 0, 1, 2, 2 pattern.
			dataBonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, "pBonus.seeds.percent");
			baseDict = GetBaseDict();
			grades = new List<IReference>();

			for(int i = (int) dataBonus.Grade; i < dataBonus.Grade + Reference.ShopItemsCount + 1; i++)
			{
				ReferencePriceResource price = new ReferencePriceResource()
				{
					ResourceType = ReferenceType.Resources,
					ResourceId = "resources.seeds",
					Amount = i == 0 ? 0 : (i == 1 ? 100 : 1000 * Math.Pow(10, (i - 2) * 5))
				};

				Settings settings = new Settings();
				float num = (float) Math.Pow(2, i);
				settings.Set(SettingName.Weight, new Clamper(num, num, num));
				num = i == 0 ? 0 : (i == 1 ? 1 : 2);
				settings.Set(SettingName.Count, new Clamper(num, num, num));

				baseDict["id"] = "pBonus.seeds.percent.grade." + i;
				baseDict["price"] = price.Serialize();
				baseDict["settings"] = settings.Serialize();
				baseDict["grade"] = (long) i;
				baseDict["draw"] = true;

				grades.Add(dataBonus.Reference.Grades.CreateItem(baseDict));
			}

			dataBonus.Reference.Grades.Save(grades);

			// Grades are built in blocks of five on i, with every i of the form 5k+1 above 1 (6,
			// 11, ...) skipped. Because current advances only on kept steps, the stored grade
			// numbers stay consecutive.
			dataBonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, "pBonus.seeds.profits");

			long current = dataBonus.Grade - 1;
			baseDict = GetBaseDict();
			grades = new List<IReference>();

			for(int i = (int) dataBonus.Grade; i < dataBonus.Grade + Reference.ShopItemsCount + 1; i++)
			{
				// In C#, (i-1)%5 is -1 for i=0 and (-1)/5 is 0, so grade 0 gets buyNum 1 and the
				// zero branches below.
				int mod = (i-1) % 5;
				if(mod == 0 && i > 1)
				{
					continue;
				}

				current++;
				int buyNum = (i-1) / 5 + 1;

				ReferencePriceResource price = new ReferencePriceResource()
				{
					ResourceType = ReferenceType.Resources,
					ResourceId = "resources.seeds",
					Amount = i == 0 ? 0 : (i == 1 ? 10 : Math.Pow(10, buyNum * 5 + mod - 2))
				};

				Settings settings = new Settings();
				// Traced from grade 0: i=1 costs 10 and earns 2 (Count 3). i=2..5 (mod 1..4,
				// buyNum 1) cost 1e4..1e7, earn 8, 35, 71, 359 and have Count 3, 4, 2, 5. i=7 (mod
				// 1, buyNum 2) costs 1e9, earns 1079 and is stored as grade 6.
				float num1 = i == 0 ? 0 : (i == 1 ? 2 : 3 * (float)Math.Pow(120, buyNum - 1) * (mod == 1 ? 3 : (mod == 2 ? 12 : (mod == 3 ? 24 : 120))) - 1);
				settings.Set(SettingName.Earning, new Clamper(num1, num1, num1));
				num1 = i == 0 ? 0 : (i == 1 ? 3 : (mod == 3 ? 2 : (mod == 2 ? 4 : (mod == 1 ? 3 : 5))));
				settings.Set(SettingName.Count, new Clamper(num1, num1, num1));

				baseDict["id"] = "pBonus.seeds.profits.grade." + current;
				baseDict["price"] = price.Serialize();
				baseDict["settings"] = settings.Serialize();
				baseDict["grade"] = current;
				baseDict["draw"] = true;

				grades.Add(dataBonus.Reference.Grades.CreateItem(baseDict));
			}

			dataBonus.Reference.Grades.Save(grades);

			// Only the current grade and the next one are built, paid in gems at 550 each. For
			// grades 1 and 2, Earning is 2 and 5, Count is 3 and Mass is 1 and 3.
			dataBonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, "pBonus.profits.permanent");
			baseDict = GetBaseDict();
			grades = new List<IReference>();

			for(int i = (int) dataBonus.Grade; i <= dataBonus.Grade + 1; i++)
			{
				ReferencePriceResource price = new ReferencePriceResource()
				{
					ResourceType = ReferenceType.Resources,
					ResourceId = "resources.gems",
					Amount = i == 0 ? 0 : 550
				};

				Settings settings = new Settings();
				float num = i == 0 ? 0 : 3 * i - 1;
				settings.Set(SettingName.Earning, new Clamper(num, num, num));
				num = i == 0 ? 1 : 3;
				settings.Set(SettingName.Count, new Clamper(num, num, num));
				num = i == 1 ? 1 : 3 * (i - 1);
				settings.Set(SettingName.Mass, new Clamper(num, num, num));

				baseDict["id"] = "pBonus.profits.permanent.grade." + i;
				baseDict["price"] = price.Serialize();
				baseDict["settings"] = settings.Serialize();
				baseDict["grade"] = (long) i;
				baseDict["draw"] = true;

				grades.Add(dataBonus.Reference.Grades.CreateItem(baseDict));
			}

			dataBonus.Reference.Grades.Save(grades);

			DataAction dataAction = ExtensionsBase.GetData<DataAction>(ReferenceType.Actions, "actions.quickseeds");
			// The quick-seeds action's reward is recalculated from the farm on every regeneration.
			dataAction.Reference.Reward.Amount = ExtensionsBase.GetDatas<DataFarm>(ReferenceType.Farm).CalculateSeeds();
			UnityEngine.Debug.LogFormat("Shop SEEDS CALCULATED {0}", dataAction.Reference.Reward.Amount);

			dataBonus = null;

			// The old list is copied before clearing so it can be compared with the new list
			// below.
			List<IShopItemData> previous = new List<IShopItemData>();
			previous.AddRange(shopList);

			shopList.Clear();

			for(int i = 0; i < Items.Count; i++)
			{
				dataBonus = Items[i] as DataBonusFarm;

				// A slot-attached bonus is offered only while its slot ("slot." plus SlotGroup) is
				// filled.
				if(!dataBonus.Reference.SlotAttachment || ExtensionsBase.GetData<DataSlotFarm>(ReferenceType.Slots, "slot." + dataBonus.Reference.SlotGroup).IsFilled)
				{
					// A non-dynamic bonus already at its last grade index is left out of the shop.
					if(dataBonus.Reference.Dynamic || dataBonus.Grade < dataBonus.Reference.Grades.Items.Count - 1)
					{
						ReferenceBonusGrade grade = null;

						// Grade 0 is skipped. Every higher grade whose Level exceeds the owned
						// grade is listed, not just the next one, so a bonus at grade 1 with
						// grades 0 to 3 adds two items.
						for(int j = 1; j < dataBonus.Reference.Grades.Items.Count; j++)
						{
							if(dataBonus.Grade < (dataBonus.Reference.Grades.Items[j] as ReferenceBonusGrade).Level)
							{
								grade = dataBonus.Reference.Grades.Items[j] as ReferenceBonusGrade;

								shopList.Add(new ShopItemData(dataBonus, grade));
							}
						}
					}
				}
			}

			// Sorting creates a new list, so any reference to the earlier ShopList object becomes
			// stale after each regeneration.
			shopList = shopList.OrderBy(x => x.Grade.Price.Amount).ToList();

			for(int i = 0; i < shopList.Count; i++)
			{
				// The scan stops at the first affordable item whose ID was absent from the
				// previous list, which raises the flag; if every affordable item was already
				// listed, no notification is sent.
				if(shopList[i].EnoughMoney)
				{
					bool changed = false;

					for(int j = 0; j < previous.Count; j++)
					{
						if(previous[j].ID == shopList[i].ID)
						{
							changed = true;
							break;
						}
					}

					if(!changed)
					{
						shopItemsChanged = true;
						break;
					}
				}
			}

			if(shopItemsChanged)
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.ShopNotification);
				shopItemsChanged = false;
			}
		}

		/// <summary>
		/// Runs whenever the resources collection changes. Every listed item is checked, yet at
		/// most one notification is sent per change.
		/// </summary>
		private void ResourcesChanged()
		{
			for(int i = 0; i < shopList.Count; i++)
			{
				if(shopList[i].JustGotMoney)
				{
					shopItemsChanged = true;
				}
			}

			if(shopItemsChanged)
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.ShopNotification);
				shopItemsChanged = false;
			}
		}

		private Dictionary<string, object> GetBaseDict()
		{
			// Each call returns a fresh dictionary with the shared fields of a farm bonus grade;
			// id, price, settings, grade and draw are added by the caller.
			return new Dictionary<string, object>()
			{
				["order"] = 0L,
				["type"] = (long) BonusType.Farm,
				["icon"] = "",
				["name"] = "",
				["prefab"] = "",
				["description"] = ""
			};
		}

		public void Reaction(Message message, params object[] parameters)
		{
			switch(message)
			{
				// Only NextSeason triggers a reset; every other message is ignored.
				case Message.NextSeason:
					ResetBonuses();
					break;

				default:
					break;
			}
		}

		private void ResetBonuses()
		{
			List<DataBonusFarm> bonuses = new List<DataBonusFarm>();
			
			DataBonusFarm bonus;

			DataSlotsFarm dataSlotsFarm = ExtensionsBase.GetDatas<DataSlotsFarm>(ReferenceType.Slots);
			for(int i = 0; i < dataSlotsFarm.Items.Count; i++)
			{
				DataSlotFarm dataSlotFarm = dataSlotsFarm.Items[i] as DataSlotFarm;
				string bonusId = dataSlotFarm.Reference.AutomationBonusID;
				bonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, bonusId);
				// A missing bonus skips the remaining IDs of that slot, so a null automation bonus
				// also leaves that slot's profit, seed-profit and price bonuses unreset.
				if(bonus == null)
				{
					continue;
				}
				bonus.Grade = 0;
				bonuses.Add(bonus);

				bonusId = dataSlotFarm.Reference.ProfitsBonusID;
				bonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, bonusId);
				if(bonus == null)
				{
					continue;
				}
				bonus.Grade = 0;
				bonuses.Add(bonus);

				bonusId = dataSlotFarm.Reference.ProfitsSeedsBonusID;
				bonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, bonusId);
				if(bonus == null)
				{
					continue;
				}
				bonus.Grade = 0;
				bonuses.Add(bonus);

				bonusId = dataSlotFarm.Reference.Prices20BonusID;
				bonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, bonusId);
				if(bonus == null)
				{
					continue;
				}
				bonus.Grade = 0;
				bonuses.Add(bonus);
			}

			bonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, "pBonus.acceleration");
			bonus.Grade = 0;
			bonuses.Add(bonus);

			bonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, "pBonus.profits");
			bonus.Grade = 0;
			bonuses.Add(bonus);

			bonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, "pBonus.seeds");
			bonus.Grade = 0;
			bonuses.Add(bonus);

			bonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, "pBonus.seeds.percent");
			bonus.Grade = 0;
			bonuses.Add(bonus);

			bonus = ExtensionsBase.GetData<DataBonusFarm>(ReferenceType.PermatentBonuses, "pBonus.seeds.profits");
			bonus.Grade = 0;
			bonuses.Add(bonus);

			// Regeneration runs after the grades are zeroed, so the tables and shop list restart
			// from grade 0.
			GenerateGrades();

			// Each bonus is sent while this collection's Send is suppressed; the final Send below
			// then regenerates and sends the collection once.
			ignoreSend = true;

			for(int i = 0; i < bonuses.Count; i++)
			{
				bonuses[i].Send();
			}

			ignoreSend = false;

			Send();
		}
	}
}
