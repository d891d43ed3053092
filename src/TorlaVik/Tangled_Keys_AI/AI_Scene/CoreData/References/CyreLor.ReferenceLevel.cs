/*
 * Definition of one level: time and move limits with defaults of 30 and 10, a money reward, and a
 * prefab path. Deserealize reads the limits and the reward from the dictionary. It then overwrites
 * the reward's id, resource and amount with values derived from the level's id and Order, and it
 * supplies a default prefab path built from Order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceLevel : Reference
    {
		[SerializeField] private ReferenceRewardUniversal reward;	
		
		public ReferenceRewardUniversal Reward
		{
			get { return this.reward;}
		}
		
		[SerializeField] private Int64 time = 30;

        [SerializeField] private Int64 moves = 10;

        #region Serialize Deserealize
        //=======================================================================
        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dict = base.Serialize();

            dict["time"] = this.time;
            dict["moves"] = this.moves;
            // The reward must be non-null here; Deserealize creates it when it is missing.
            dict["reward"] = this.reward.Serialize();

            return dict;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);

            this.time = dictionary.Extract<Int64>("time");
            this.moves = dictionary.Extract<Int64>("moves");

            if (this.reward == null)
            {
                // A missing reward is built from the "reward" sub-dictionary, and the next line
                // applies the same data to it once more.
                this.reward = new ReferenceRewardUniversal(dictionary.Extract<Dictionary<string, object>>("reward"));
            }
		 
            this.reward.Deserealize(dictionary.Extract<Dictionary<string, object>>("reward"));
            this.reward.Id = this.Id + ".reward";
            // The amount grows by 0.65% per level: Order 0 gives 100.65 and Order 99 gives about
            // 191.1, both before Round(-1). This replaces any amount stored in the data.
            this.reward.Amount = (System.Math.Pow(1.0065, this.Order + 1) * 100).Round(-1);
            this.reward.ResourceType = ReferenceType.Resources;
            // The resource type and id are fixed to resources.money, whatever the data holds.
            this.reward.ResourceId = "resources.money";

            if (this.Prefab.IsNullOrEmpty())
            {
                Int64 prefab = this.Order;
                
                // Example: Order 4 gives "Prefabs/Stages/stages.4". An explicit prefab in the data
                // is kept.
                this.Prefab = "Prefabs/Stages/stages." + prefab;
            }
        }

        public ReferenceLevel()
        {
        }

        public ReferenceLevel(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }

        #endregion //Serialize Deserealize
	}
}
