/*
 * Handles pickup bonuses in the crowd game. Picking one up removes it from the game manager,
 * destroys its object and plays its pickup sound and effect; the magnet variant then starts a
 * timed bonus on the player, passing its radii, sprite and lasting effect.
 */
namespace CyreLor.CROWD
{
    using UnityEngine;
    public class BonusCrowd : MonoBehaviour
    {
        [SerializeField] protected float duration = 10f;
        [SerializeField] protected string type = "x2";
        [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        [SerializeField] private int getSound = -1;
        [CyreLor.ATTRIBUTES.EffectSelector]
        [SerializeField] private int getEffect = -1;
        [CyreLor.ATTRIBUTES.EffectSelector]
        [SerializeField] protected int permanentEffect = -1;
        [SerializeField] protected Sprite sprite;
        [SerializeField] private Transform root;
        protected IAIDispacther aiDispacther;

        public Transform Root { get { return this.root; } }
        public Sprite Sprite { get { return this.sprite; } }

        /// <summary>
        /// Resolves the AI dispatcher on first use and caches it for later calls.
        /// </summary>
        protected IAIDispacther AIDispacther
        {
            get
            {
                if (aiDispacther == null)
                    aiDispacther = ExtensionsBase.Instance<IAIDispacther>(StaticType.AIDispatcher);
                return aiDispacther;
            }
        }

        /// <summary>
        /// Unity defers Destroy to the end of the frame, so transform.position is still valid for
        /// the effect below. The sound plays only for the local player's pickup, while the effect
        /// plays for every pickup.
        /// </summary>
        public virtual void Get(ColliderInfo player)
        {
            ExtensionsBase.Instance<IGameManager>(StaticType.GameManager).RemoveBonus(gameObject);
            Destroy(gameObject);
            if (player.Player.IsMine && getSound != -1)
                ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(getSound);
            if (getEffect != -1)
                ExtensionsBase.Instance<IEffects>(StaticType.Effects).Play(getEffect, transform.position, Quaternion.identity);
        }
    }

    public class BonusMagnet : BonusCrowd
    {
        [SerializeField] private float radius = 24f;
        [SerializeField] private float defaultRadius = 8f;

        /// <summary>
        /// Runs the shared pickup first, then starts the bonus on the player with the bonus type,
        /// duration, an active radius (24 by default) and a fallback radius (8 by default).
        /// </summary>
        public override void Get(ColliderInfo player)
        {
            base.Get(player);
            player.Player.StartBonus(type, duration, radius, defaultRadius, sprite, permanentEffect);
        }
    }
}
