using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Сервис звуков (StaticType.Sounds): проигрывает звуки по id.
    /// </summary>
    public interface ISounds
    {
        GameObject GameObject { get; }

        /// <summary>Проигрывает звук id; параметры: позиция (Vector3), свой AudioSource, bool — не отключать источник.</summary>
        AudioSource Play(int id, params object[] parameters);

        AudioClip GetClip(int id);
    }
}
