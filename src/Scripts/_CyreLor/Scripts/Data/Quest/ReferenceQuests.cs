/*
 * Stores quest references in one serialized list per quest kind and shows them to the base
 * collection as a single list. Items joins the lists in a fixed order, Save sorts a flat list back
 * into them by quest type, CreateItem builds the matching subclass from a dictionary's questType,
 * and NewItem turns the last item into a template for the next unit quest.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class ReferenceQuests : ReferenceCollection
    {
		/// <summary>
		/// Builds a new list on each read and skips null lists; the order is ads, merge, rating,
		/// unit, long, rank, resource, which decides which item NewItem copies.
		/// </summary>
		public override List<IReference> Items
		{
			get
			{
				var list = new List<IReference>();
				if (itemsAds != null)
				{
					list.AddRange(itemsAds.ToArray());
				}
					
				if (itemsMerge != null)
				{
					list.AddRange(itemsMerge.ToArray());
				}
				if (itemsRating != null)
				{
					list.AddRange(itemsRating.ToArray());
				}
				if (itemsUnit != null)
				{
					list.AddRange(itemsUnit.ToArray());
				}
				if (itemsLong != null)
				{
					list.AddRange(itemsLong.ToArray());
				}
				if (itemsRank != null)
				{
					list.AddRange(itemsRank.ToArray());
				}
				if (itemsResource != null)
				{
					list.AddRange(itemsResource.ToArray());
				}
				return list;
			}
		}

		[SerializeField]
		private List<ReferenceQuestUnit> itemsUnit;

		[SerializeField]
		private List<ReferenceQuestRating> itemsRating;

		[SerializeField]
		private List<ReferenceQuestAds> itemsAds;

		[SerializeField]
		private List<ReferenceQuestMerge> itemsMerge;
		[SerializeField]
		private List<ReferenceQuestLong> itemsLong;

		[SerializeField]
		private List<ReferenceQuestRank> itemsRank;

		[SerializeField]
		private List<ReferenceQuestResourceRandomized> itemsResource;

		public override void Save(List<IReference> list)
		{
			// All lists are cleared first, so Save replaces their contents instead of appending.
			itemsUnit.Clear();
			itemsAds.Clear();
			itemsMerge.Clear();
			itemsRating.Clear();
			itemsLong.Clear();
			itemsRank.Clear();
			itemsResource.Clear();
			foreach (ReferenceQuest item in list)
			{
				switch(item.QuestType)
				{
					case "quest.unit":
						itemsUnit.Add((ReferenceQuestUnit)item);
						break;
					case "quest.ads":
						itemsAds.Add((ReferenceQuestAds)item);
						break;
					case "quest.merge":
						itemsMerge.Add((ReferenceQuestMerge)item);
						break;
					case "quest.rating":
						itemsRating.Add((ReferenceQuestRating)item);
						break;
					case "quest.long":
						itemsLong.Add((ReferenceQuestLong)item);
						break;
					case "quest.rank":
						itemsRank.Add((ReferenceQuestRank)item);
						break;
					// Any other type, which is where "quest.resource" falls, is kept only if the
					// item is a randomized resource quest.
					default:
						if (item is ReferenceQuestResourceRandomized resource)
						{
							itemsResource.Add(resource);
						}
						break;
				}
			}
		}

		public override IReference CreateItem(Dictionary<string, object> dictionary)
		{
			Debug.Log("Create quest: " + dictionary["id"]);
			switch (dictionary.Extract<string>("questType"))
			{
				case "quest.unit":
					return new ReferenceQuestUnit(dictionary);
				case "quest.ads":
					return new ReferenceQuestAds(dictionary);
				case "quest.merge":
					return new ReferenceQuestMerge(dictionary);
				case "quest.rating":
					return new ReferenceQuestRating(dictionary);
				case "quest.long":
					return new ReferenceQuestLong(dictionary);
				case "quest.rank":
					return new ReferenceQuestRank(dictionary);
				case "quest.resource":
					return new ReferenceQuestResourceRandomized(dictionary);
			}
			// An unknown or missing questType yields null.
			return null;
		}

		public override Dictionary<string, object> NewItem()
		{
			var item = Items[Items.Count - 1];
			var data = item.Serialize();
			// The number grows by three per unit quest and is padded to two digits: 1 unit quest
			// gives 7, so the id is "quests.unit007"; 2 give 10, so the id is "quests.unit010".
			var number = (itemsUnit.Count + 1) * 3 + 1;
			var sb = number >= 10 ? "" + number : "0" + number;
			data["id"] = "quests.unit0" + sb;
			data["unitId"] = "units.ship0" + sb;
			data["name"] = data["id"] + ".name";
			return data;
		}
    }
}
