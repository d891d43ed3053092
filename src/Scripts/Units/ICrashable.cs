using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Разрушаемый объект (машина и т.п.), о который ударяется отряд.
    /// </summary>
    public interface ICrashable
    {
        float HP { get; }

        /// <returns>true, если объект разрушен этим уроном</returns>
        bool GetDamage(int performerId, float damage, Vector3 point);
    }
}
