/*
 * A requirement tied to the player's rank level, with the threshold level saved in the dictionary.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class RequirementUserLevel : Requirement
	{
		[SerializeField]
		private long level = 1;

		public override string RequirementType => "requirement.userLevel";

		public override bool Check(IPayer payer)
		{
			// Returns true while the current rank level is below the configured level: level 5
			// with rank 3 gives true, rank 5 gives false.
			return StaticType.RankSystem.Instance<IRankSystem>().Current.Level < level;
		}
		
		public override Dictionary<string, object> Serialize()
		{
			var dictionary = base.Serialize();
			dictionary["level"] = level;
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			level = dictionary.Extract<long>("level");
		}

		public RequirementUserLevel(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
	}
}
