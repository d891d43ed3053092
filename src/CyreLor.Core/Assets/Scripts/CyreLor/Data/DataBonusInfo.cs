/*
 * Looks up a bonus data entry by the configured reference type and id, reads per-setting bonus
 * values from it, and relays its item-change event through OnChanged. GetBonus resolves the entry
 * on first call and caches it in the field. Init resolves the entry again only to subscribe, so
 * Init must run before OnChanged can fire.
 */
using System;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Связывает встроенный бонус с динамическим значением.
    /// </summary>
    [Serializable]
    public class DataBonusInfo
    {
        [SerializeField] private string id = "permanentBonuses.trackEarning";
        [SerializeField] private ReferenceType type = ReferenceType.PermatentBonuses;
        private Data data;
        public Action OnChanged { get; set; }

        public float GetBonus(SettingName settingName)
        {
            if (data == null)
            {
                data = ExtensionsBase.GetData<Data>(type, id);
            }
            return data.GetBonus(settingName);
        }
        public void Init()
        {
            // The entry goes into a local here, so the cached field stays empty until the first
            // GetBonus call.
            var data = ExtensionsBase.GetData<Data>(type, id);
            data.OnChangedItem += OnChangedData;
        }

        private void OnChangedData()
        {
            OnChanged?.Invoke();
        }
    }
}
