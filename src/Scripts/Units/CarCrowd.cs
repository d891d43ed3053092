/*
 * Breakable car that sums incoming damage. Once the total reaches hp, it plays the crash effect
 * and deactivates itself. It stays subscribed to UI messages while inactive, so the next Game
 * phase resets its damage and shows it again.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Машина на карте: отряд больше её HP разбивает её, каждый юнит отряда наносит свою долю урона.
    /// </summary>
    public class CarCrowd : MonoBehaviour, ICrashable, ISubscriber
    {
        [SerializeField] private float hp = 20;
        [SerializeField, CyreLor.ATTRIBUTES.EffectSelector] private int crashEffect = -1;

        private float damage;

        public float HP => hp;

        private void Start()
        {
            StaticType.UI.AddSubscriber(this);
        }

        private void OnDestroy()
        {
            StaticType.UI.RemoveSubscriber(this);
        }

        // Каждый раунд начинается с целыми машинами.
        public void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.GamePhase && parameters.Get<GamePhase>(0) == GamePhase.Game)
            {
                damage = 0;
                gameObject.SetActive(true);
            }
        }

        public bool GetDamage(int performerId, float damage, Vector3 point)
        {
            // A car that is already broken takes no more damage and reports false.
            if (this.damage >= hp)
                return false;
            this.damage += damage;
            // Only the hit that brings the total to hp reports true. With hp 20, hits of 8 and 8
            // return false, and a third hit of 8 returns true.
            if (this.damage < hp)
                return false;

            StaticType.Effects.Instance<IEffects>().Play(crashEffect, transform.position, transform.rotation);
            gameObject.SetActive(false);
            return true;
        }
    }
}
