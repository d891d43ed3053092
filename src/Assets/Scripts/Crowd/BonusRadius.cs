/*
 * Picking up this bonus runs the base pickup logic, then starts a timed bonus on the collecting
 * player, passing radius and defaultRadius with the base class's type, duration, sprite and
 * permanent-effect values.
 */
using UnityEngine;

namespace CyreLor.CROWD
{
    public class BonusRadius : BonusCrowd
    {
        [SerializeField]
        private float radius = 16;
        [SerializeField]
        private float defaultRadius = 8;

        public override void Get(ColliderInfo player)
        {
        	base.Get(player);
            player.Player.StartBonus(type, duration, radius, defaultRadius, sprite, permanentEffect);
        }
		
    }
}
