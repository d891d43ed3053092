/*
 * Holds a farm slot's configuration (map position, group, bonus IDs, income settings and two
 * prices) and converts it to and from a string-keyed dictionary. Deserealize reads the keys
 * Serialize writes. It then derives the automation bonus ID and the price's linking fields from
 * the slot's own group and Id instead of reading them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[System.Serializable]
	public class ReferenceSlotFarm : Reference
	{
		[SerializeField] private Vector2 position = Vector2.zero;
		[SerializeField] private int group;

		/// <summary>
		/// Never read from the data: Deserealize rebuilds it from group, which is why Serialize
		/// does not write it.
		/// </summary>
		[SerializeField] private string automationBonusID = "";
		[SerializeField] private string profitsBonusID = "";
		[SerializeField] private string profitsSeedsBonusID = "";
		[SerializeField] private string prices20BonusID = "";

		[SerializeField] private double incomeInterval = 0.0;
		[SerializeField] private double incomeValue = 0.0;

		[SerializeField] private ReferencePriceResource startPrice = null;
		[SerializeField] private ReferencePriceGeometryProgression price = null;

		public Vector2 Position { get { return position; } }
		public int Group { get { return group; } }
		public string AutomationBonusID { get { return automationBonusID; } }
		public string ProfitsBonusID { get { return profitsBonusID; } }
		public string ProfitsSeedsBonusID { get { return profitsSeedsBonusID; } }
		public string Prices20BonusID { get { return prices20BonusID; } }

		public double IncomeInterval { get { return incomeInterval; } }
		public double IncomeValue { get { return incomeValue; } }

		public IPrice StartPrice { get { return startPrice; } }
		public IPrice Price { get { return price; } }

		public ReferenceSlotFarm(Dictionary<string, object> dictionary) : base(dictionary)
		{
		}

		public override Dictionary<string, object> Serialize()
		{
			// The base fields go in first, and the slot's keys are added to the same dictionary.
			var data = base.Serialize();
			data["price"] = price.Serialize();
			// Position is nested under keys x and y as doubles, and group is widened to long,
			// matching the types Deserealize extracts.
			data["position"] = new Dictionary<string, object> { ["x"] = (double)position.x, ["y"] = (double)position.y };
			data["group"] = (long)group;
			data["profitsBonusID"] = profitsBonusID;
			data["profitsSeedsBonusID"] = profitsSeedsBonusID;
			data["prices20BonusID"] = prices20BonusID;
			data["incomeInterval"] = incomeInterval;
			data["incomeValue"] = incomeValue;
			data["startPrice"] = startPrice.Serialize();
			return data;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			// The base runs first so that Id is already set when the price's Id is built from it
			// below.
			base.Deserealize(dictionary);
			price = new ReferencePriceGeometryProgression(dictionary.Extract<Dictionary<string, object>>("price"));
			var positionData = dictionary.Extract<Dictionary<string, object>>("position");
			// The stored doubles are narrowed back to float for the Vector2.
			position = new Vector2((float)positionData.Extract<double>("x"), (float)positionData.Extract<double>("y"));
			group = (int)dictionary.Extract<long>("group");
			profitsBonusID = dictionary.Extract<string>("profitsBonusID");
			profitsSeedsBonusID = dictionary.Extract<string>("profitsSeedsBonusID");
			prices20BonusID = dictionary.Extract<string>("prices20BonusID");
			incomeInterval = dictionary.Extract<double>("incomeInterval");
			incomeValue = dictionary.Extract<double>("incomeValue");
			startPrice = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("startPrice"));
			// For example, group 3 gives "pBonus.automation.3".
			automationBonusID = "pBonus.automation." + group;
			// Set after construction, so these values come from this slot rather than from the
			// "price" data.
			price.Id = Id + ".price";
			price.DependenceReferenceType = ReferenceType.Slots;
			price.DependenceReferenceId = Id;
			price.Category = "buy_plants";
			price.ResourceId = "resources.gold";
		}
	}
}
