/*
 * Trigger handler on a recruiting collider: it looks up what was touched and either collects a
 * gift or bonus, damages a crashable, or recruits another unit. Recruitment waits 0.2 seconds
 * after DelayTime, and nothing happens until a Recruiter is set.
 */
using UnityEngine;
using CyreLor.BOTS;

namespace CyreLor
{
    public class Attacker : MonoBehaviour
    {
        float time = 0.2f;

        IColliderInfoContainer container;
        PController pController;
        ISoundSettings soundSettings;

        void Start()
        {
            soundSettings = GetComponentInParent<ISoundSettings>();
            pController = GetComponentInParent<PController>();
            container = StaticType.CollidersContainer.Instance<IColliderInfoContainer>();
        }

        public float DelayTime { get; set; }

        public Recruiter Recruiter { get; set; }

        public PController Owner { get; set; }

        void OnTriggerEnter(Collider other)
        {
            if (Time.time - DelayTime < time) return;
            if (Recruiter == null) return;
            ColliderInfo info = container.GetInfo(other);
            if (info == null) return;
            if (info.IsGift)
            {
                // Only a controller without AI, or whose AI is Main, collects; others ignore the
                // gift.
                if (pController.AI == null || pController.AI.Main)
                {
                    info.Gift.Get(pController.IsMine, Recruiter.Player);
                    Recruiter.Player.IncrementStat("gift", 1);
                }
                return;
            }
            if (info.IsBonus)
            {
                if (pController.AI == null || pController.AI.Main)
                {
                    info.Bonus.Get(Recruiter.Player.ColliderInfo);
                }
                return;
            }
            if (info.IsCrash)
            {
                // Damages only when the crashable's HP is below the player's count, dealing a
                // tenth of its HP; e.g. HP 30 against a count of 40 gives 3 damage. The car stat
                // rises only when GetDamage returns true and it is a car.
                if (info.Crashable.HP < Recruiter.Player.Count
                            && info.Crashable.GetDamage(-1, info.Crashable.HP / 10f, transform.position)
                            && info.IsCar)
                {
                    Recruiter.Player.IncrementStat("car", 1);
                }
                return;
            }

            var ctrl = info.PController;
            // Skips its own controller, AI units with the same Owner, and players with a count
            // above one; only then is the delay restarted and the unit recruited.
            if (Recruiter.PController == ctrl) return;
            var ai = info.AI;
            if (ai != null && ai.Owner == Owner) return;
            var player = info.Player;
            if (player != null && player.Count > 1)
            {
                return;
            }

            DelayTime = Time.time;

            Recruiter.SetMine(info, true);
        }
    }
}
