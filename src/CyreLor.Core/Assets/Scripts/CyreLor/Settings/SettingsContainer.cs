using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Параметры объекта (скорость, HP...), заданные на префабе.
    /// </summary>
    public class SettingsContainer : MonoBehaviour
    {
        [SerializeField] private Settings settings;

        public Clamper GetSetting(SettingName name)
        {
            return settings[name];
        }
    }
}
