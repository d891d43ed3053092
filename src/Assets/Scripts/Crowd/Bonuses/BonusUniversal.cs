/*
 * Picking up this bonus runs the base pickup logic, then starts a timed bonus on the player with
 * no extra values.
 */
using UnityEngine;

namespace CyreLor.CROWD
{
    public class BonusUniversal : BonusCrowd
    {

        public override void Get(ColliderInfo player)
        {
        	base.Get(player);
            player.Player.StartBonus(type, duration, sprite, permanentEffect);
        }
		
		
    }
}
