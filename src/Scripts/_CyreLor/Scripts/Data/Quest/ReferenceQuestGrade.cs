/*
 * Holds one quest grade: its level, a target amount, a single reward, a reward set and an inactive
 * icon name, and converts them to and from dictionaries. Deserealize reuses the existing reward
 * object when there is one, derives the reward's id from the grade's id and always builds a new
 * reward set.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceQuestGrade : Reference
	{
		public ReferenceQuestGrade() { }

		[SerializeField]
		private ReferenceRewardUniversal reward;
		[SerializeField]
		private ReferenceRewardsUniversal rewards;
		[SerializeField]
		private long level = 1;
		public long Level => level;
		
		[SerializeField]
		private double amount = 1;
		
		public double Amount
		{
			get
			{
				return amount;
			}
			set
			{
				amount = value;
			}
		}
		public IPrice Reward => reward;
		public ReferenceRewardsUniversal Rewards => rewards;

		[SerializeField]
		private string iconUnactive = "";
		public string IconUnactive => iconUnactive;

		public ReferenceQuestGrade(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
		public override Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> dictionary = base.Serialize();
			dictionary["level"] = Level;
			dictionary["amount"] = Amount;
			dictionary["reward"] = reward.Serialize();
			dictionary["rewards"] = rewards.Serialize();
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			level = dictionary.Extract<long>("level");
			amount = dictionary.Extract<double>("amount");
			// The reward is loaded in place when it already exists, otherwise it is built from its
			// sub-dictionary.
			if (reward == null)
			{
				reward = new ReferenceRewardUniversal(dictionary.Extract<Dictionary<string, object>>("reward"));
			}
			else
			{
				reward.Deserealize(dictionary.Extract<Dictionary<string, object>>("reward"));
			}
			// Set after the reward is loaded, so the id becomes the grade id plus ".reward", for
			// example "g1" gives "g1.reward".
			reward.Id = Id + ".reward";
			rewards = new ReferenceRewardsUniversal();
			rewards.Deserealize(dictionary.Extract<Dictionary<string, object>>("rewards"));
			// A reward colour with alpha below 0.1, such as a default all-zero colour, is replaced
			// with opaque white.
			if (reward.Color.a < 0.1f)
			{
				Color color = Color.white;
				color.a = 1;
				reward.Color = color;
			}
		}
	}
}
