/*
 * Picking up this bonus runs the base pickup logic, then pays the serialized reward into the
 * common profile, but only when the collecting player is the local one (IsMine).
 */
using UnityEngine;

namespace CyreLor.CROWD
{
    public class BonusReward : BonusCrowd
    {
        [SerializeField]
        private ReferenceRewardUniversal reward;

        public override void Get(ColliderInfo player)
        {
        	base.Get(player);

        	if(player.Player.IsMine)
            	reward.Pay(StaticType.ProfileCommon.Instance<IProfileCommon>());
        }
		
    }
}
