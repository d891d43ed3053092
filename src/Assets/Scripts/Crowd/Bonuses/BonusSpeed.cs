/*
 * Picking up this bonus runs the base pickup logic, then starts a timed bonus on the collecting
 * player, passing speed and defaultSpeed with the base class's type, duration, sprite and
 * permanent-effect values.
 */
using UnityEngine;

namespace CyreLor.CROWD
{
    public class BonusSpeed : BonusCrowd
    {
        [SerializeField]
        private float speed = 20;
        [SerializeField]
        private float defaultSpeed = 10;

        public override void Get(ColliderInfo player)
        {
        	base.Get(player);
            player.Player.StartBonus(type, duration, speed, defaultSpeed, sprite, permanentEffect);
        }
		
    }
}
