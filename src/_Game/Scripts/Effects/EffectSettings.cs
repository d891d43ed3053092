using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Эффекты юнита по целям (EffectTarget): какой эффект сервиса Effects играть для каждой цели.
    /// </summary>
    public class EffectSettings : MonoBehaviour, IEffectSettings
    {
        private readonly Dictionary<EffectTarget, int> effects = new Dictionary<EffectTarget, int>();

        public void SetEffect(EffectTarget target, int effectId)
        {
            effects[target] = effectId;
        }

        public void Play(EffectTarget target, Vector3 position, Quaternion rotation)
        {
            if (effects.TryGetValue(target, out var id))
                StaticType.Effects.Instance<IEffects>().Play(id, position, rotation);
        }
    }
}
