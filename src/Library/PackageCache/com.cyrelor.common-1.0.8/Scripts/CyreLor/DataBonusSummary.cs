/*
 * Combines the bonuses from a set of Inspector-assigned sources for one setting into a single
 * factor, and relays their change events. Init must run before changes are relayed. It initializes
 * each source and subscribes to its OnChanged, which then raises this summary's own OnChanged.
 */
using System;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class DataBonusSummary
    {
        [SerializeField]
        private DataBonusInfo[] bonuses;

        [SerializeField]
        private SettingName settingName = SettingName.Earning;

        [SerializeField]
        private float addition = 1;

        [SerializeField]
        private bool multiply = true;

        public Action OnChanged { get; set; }

        public SettingName SettingName
        {
            get
            {
                return this.settingName;
            }
        }

        public float Bonus
        {
            get
            {
                // The sum starts at 1. In multiply mode each source adds addition to its bonus and
                // multiplies the result in. For example, addition 1 with bonuses 0.2 and 0.5 gives
                // 1 × 1.2 × 1.5 = 1.8. With no sources the result stays 1.
                float summary = 1;
                foreach (DataBonusInfo bonus in this.bonuses)
                {
                    if (multiply)
                    {
                        summary *= this.addition + bonus.GetBonus(this.settingName);
                    }
                    else
                    {
                        summary += this.addition + bonus.GetBonus(this.settingName);
                    }
                }
                return summary;
            }
        }

        public void Init()
        {
            foreach (DataBonusInfo bonus in this.bonuses)
            {
                bonus.Init();
                bonus.OnChanged += this.OnChangedChild;
            }
        }

        private void OnChangedChild()
        {
            if (this.OnChanged != null)
            {
                this.OnChanged();
            }
        }
    }
}
