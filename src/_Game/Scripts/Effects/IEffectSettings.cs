using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Эффекты объекта по целям (EffectTarget): какой эффект (id сервиса Effects) играть и где.
    /// </summary>
    public interface IEffectSettings
    {
        void SetEffect(EffectTarget target, int effectId);

        void Play(EffectTarget target, Vector3 position, Quaternion rotation);
    }
}
