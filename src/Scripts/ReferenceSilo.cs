/*
 * Describes a silo reference with a delta, a period, a level-up flag and a resource price, all
 * round-tripped through a dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[System.Serializable]
	public class ReferenceSilo : Reference
	{
		[SerializeField] private long delta = 1;
		[SerializeField] private long period = 1;
		[SerializeField] private bool levelUp = false;

		[SerializeField] private ReferencePriceResource price = null;

		public long Delta { get { return delta; } }
		public long Period { get { return period; } }
		public bool LevelUp { get { return levelUp; } }

		public ReferencePriceResource Price { get { return price; } }

		public ReferenceSilo(Dictionary<string, object> dictionary) : base(dictionary)
		{
		}

		public override Dictionary<string, object> Serialize()
		{
			var data = base.Serialize();

			data["delta"] = delta;
			data["period"] = period;
			// The price is nested as its own dictionary under the key price, and Deserealize turns
			// it back into a ReferencePriceResource.
			data["price"] = price.Serialize();
			data["levelUp"] = levelUp;

			return data;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);

			// Keys mirror Serialize; the nested price dictionary is rebuilt as a new
			// ReferencePriceResource.
			delta = dictionary.Extract<long>("delta");
			period = dictionary.Extract<long>("period");
			price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
			levelUp = dictionary.Extract<bool>("levelUp");
		}
	}
}
