/*
 * Picking up this bonus runs the base pickup logic, then spawns count bots at the bonus's own
 * position.
 */
using UnityEngine;

namespace CyreLor.CROWD
{
    public class BonusPlus10 : BonusCrowd
    {
        [SerializeField]
        int count = 10;

        public override void Get(ColliderInfo player)
        {
        	base.Get(player);
            AIDispacther.SpawnBots(transform.position, count);
        }
    }
}
